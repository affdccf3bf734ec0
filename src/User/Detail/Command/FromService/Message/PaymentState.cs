/*
 * Payment plan codes that use only the even values 0, 2 and 4.
 */
namespace GtLegacy.Protocols
{
	public enum PaymentState : int
	{
		PAYS_POINT_HOUR			= 0,
		PAYS_POINT_SEMIDIURNAL	= 2,
		PAYS_MONTHLY			= 4
	}
}
