/*
 * Money and currency held as public fields, which SerializationInfo sets directly.
 */
using Bralefen.Serialization;

namespace Bralefen.Types
{
	public class UserCredit : Serializable
	{
		public int money;
		public CurrencyType currencyType;

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => money);
			info.AddValue(() => currencyType);
		}
	}
}
