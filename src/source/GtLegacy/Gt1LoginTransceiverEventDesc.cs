/*
 * Holds a username, password, check key, a CentralServerStatus and a permit message; the
 * constructor sets every reference-typed property to a non-null value.
 */
using GtLegacy.Protocols;

namespace GtLegacy
{
	public class Gt1LoginTransceiverEventDesc
	{
		public Gt1LoginTransceiverEventDesc()
		{
			username = string.Empty;
			password = string.Empty;
			centralStatus = new CentralServerStatus();
			permitMessage = string.Empty;
		}

		public string username { get; set; }
		public string password { get; set; }
		public uint checkKey { get; set; }
		public CentralServerStatus centralStatus { get; set; }
		public string permitMessage { get; set; }
	}
}
