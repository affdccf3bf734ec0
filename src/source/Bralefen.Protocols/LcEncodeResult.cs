/*
 * Like EncodeResult, but returns a narrow-string code with a web-frame flag written last. The
 * default constructor starts code as empty, never null.
 */
using Bralefen.Serialization;
using Bralefen.Types;

namespace Bralefen.Protocols
{
	public class LcEncodeResult : Serializable
	{
		public LcEncodeResult()
		{
			code = string.Empty;
		}

		public EncodeResultType result { get; set; }
		public WebPageKind kind { get; set; }
		public string code { get; set; }
		public bool isWebFrame { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => result);
			info.AddValue(() => kind);
			info.AddValue(() => code, StringType.NARROW);
			info.AddValue(() => isWebFrame);
		}
	}
}
