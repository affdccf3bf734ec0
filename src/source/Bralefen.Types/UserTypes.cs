/*
 * Maps domain names and login-server permissions onto this layer's enums.
 */
using System;
using GtLegacy.Network;

namespace Bralefen.Types
{
	public static class UserTypes
	{
		public static WebDomainType GetWebDomainType(string name)
		{
			WebDomainType type;
			// The match ignores case. Null or unknown names give UNDEFINED, but a numeric string
			// such as "7" parses even if 7 names no member.
			return Enum.TryParse(name, true, out type) ? type : WebDomainType.UNDEFINED;
		}

		// a login server's denial in AccessDenyReason's (GameErrorCode's) numbering
		public static AccessDenyReason GetAccessDenyReason(PERMISSION_TYPE permission)
		{
			// The nine listed permissions map one to one; any other value becomes UNKNOWN.
			switch (permission)
			{
			case PERMISSION_TYPE.UNKNOWN_USER: return AccessDenyReason.USER_NAME_NOT_FOUND;
			case PERMISSION_TYPE.DUPLICATE: return AccessDenyReason.DUPLICATE_LOGIN;
			case PERMISSION_TYPE.INVALID_ACCOUNT: return AccessDenyReason.PASSWORD_INCORRECT;
			case PERMISSION_TYPE.USER_NSME_IS_EMPTY: return AccessDenyReason.USER_NAME_IS_EMPTY;
			case PERMISSION_TYPE.VERSION_FAILED: return AccessDenyReason.INVALID_PROTOCOL_VERSION;
			case PERMISSION_TYPE.NO_BASE: return AccessDenyReason.NO_BASE;
			case PERMISSION_TYPE.ACCOUNT_DISABLE: return AccessDenyReason.ACCOUNT_BANNED;
			case PERMISSION_TYPE.RELOGIN_TOO_FAST: return AccessDenyReason.RELOGIN_TOO_FAST;
			case PERMISSION_TYPE.ACCOUNT_HK: return AccessDenyReason.ACCOUNT_HK;
			default: return AccessDenyReason.UNKNOWN;
			}
		}
	}
}
