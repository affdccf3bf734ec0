/*
 * Answers an encode request with a result, the page kind, and a URL written as a narrow string.
 * The constructor starts the URL empty rather than null.
 */
using Bralefen.Serialization;
using Bralefen.Types;

namespace Bralefen.Protocols
{
	public class EncodeResult : Serializable
	{
		public EncodeResult()
		{
			webPageUrl = string.Empty;
		}

		public EncodeResultType result { get; set; }
		public WebPageKind kind { get; set; }
		public string webPageUrl { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => result);
			info.AddValue(() => kind);
			info.AddValue(() => webPageUrl, StringType.NARROW);
		}
	}
}
