/*
 * Plain holder of a code, a type byte and a result string that starts empty.
 */
namespace GtLegacy.Protocols
{
	public class HsEncodeResult
	{
		public HsEncodeResult()
		{
			result = string.Empty;
		}

		public uint code { get; set; }
		public byte type { get; set; }
		public string result { get; set; }
	}
}
