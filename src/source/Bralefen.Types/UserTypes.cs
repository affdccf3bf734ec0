using System;

namespace Bralefen.Types
{
	public static class UserTypes
	{
		public static WebDomainType GetWebDomainType(string name)
		{
			WebDomainType type;
			return Enum.TryParse(name, true, out type) ? type : WebDomainType.UNDEFINED;
		}
	}
}
