namespace Bralefen.Types
{
	/// <summary>
	/// Has no named values; only the zero default exists.
	/// </summary>
	public enum CurrencyType : byte
	{
	}
}
