namespace Bralefen.User.Finance
{
	/// <summary>
	/// Both values are cast from AutoGetFlag bits so they stay equal to them. VITEM has no mode
	/// here.
	/// </summary>
	public enum AutoGetMode : byte
	{
		/// <summary>
		/// IMPORT ONLY ICOINS(0x02)
		/// </summary>
		ICOIN = (byte)AutoGetFlag.ICOIN,	
		
		/// <summary>
		/// IMPORT ICOIN AND GOLD CURRENCY ITEMS(0x02 | 0x04)
		/// </summary>
		ICOIN_AND_GOLD = (byte)(AutoGetFlag.ICOIN | AutoGetFlag.GOLD),
		
	}
}
