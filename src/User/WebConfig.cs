using System.Net;

namespace Bralefen.User
{
	// the web settings of the platform: where the GT1 login server is
	public class WebConfig
	{
		public static readonly WebConfig instance = new WebConfig();

		public EndPoint loginIpEndpoint { get; set; }
	}
}
