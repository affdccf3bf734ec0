/*
 * Asks for a web page kind to be encoded in a given mode, serialized as mode then kind. The empty
 * constructor leaves both at their zero values.
 */
using Bralefen.Serialization;
using Bralefen.Types;

namespace Bralefen.Protocols
{
	public class EncodeRequest : Serializable
	{
		public EncodeRequest()
		{
		}

		public EncodeRequest(EncodeMode mode, WebPageKind kind)
		{
			this.mode = mode;
			this.kind = kind;
		}

		public EncodeMode mode { get; set; }
		public WebPageKind kind { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => mode);
			info.AddValue(() => kind);
		}
	}
}
