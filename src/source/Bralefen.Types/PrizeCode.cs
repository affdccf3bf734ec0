/*
 * Tests a prize code string against fixed spellings.
 */
namespace Bralefen.Types
{
	// the prize's code as the protocol writes it: "icoin", "diamond", "gold" or "vitem..."
	public class PrizeCode
	{
		string m_code;

		public PrizeCode(string code)
		{
			m_code = code;
		}

		public static PrizeCode Icoin()
		{
			return new PrizeCode("icoin");
		}

		public bool isMoney { get { return "icoin" == m_code; } }
		public bool isDiamond { get { return "diamond" == m_code; } }
		public bool isGold { get { return "gold" == m_code; } }
		/// <summary>
		/// StartsWith here is culture-sensitive, and a null code passed to the constructor makes
		/// this throw.
		/// </summary>
		public bool isVitem { get { return m_code.StartsWith("vitem"); } }

		public bool TryParse(string code)
		{
			// Null or empty input returns false and keeps the earlier code.
			if (string.IsNullOrEmpty(code))
			{
				return false;
			}
			m_code = code;
			return true;
		}

		public override string ToString()
		{
			return m_code;
		}
	}
}
