namespace Bralefen.Types
{
	/// <summary>
	/// Byte-sized country codes, from UNKNOWN at 0 to Korea at 3.
	/// </summary>
	public enum CountryId : byte
	{
		UNKNOWN,
		COUNTRY_ID_TW,
		JAPAN,
		Korea
	}
}
