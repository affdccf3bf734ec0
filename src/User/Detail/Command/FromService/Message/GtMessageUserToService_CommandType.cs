/*
 * Byte command codes the user sends to the message service: login, friends, groups, whispers, GM
 * calls and mail.
 */
namespace GtLegacy.Protocols
{
	/// <summary>
	/// "user向message命令类型"
	/// </summary>
	public enum GtMessageUserToServiceCommandType : byte
	{
		PLAYER_LOGIN		= 200,
		PLAYER_LOGOUT		= 201,
		ADD_FRIEND			= 202,
		REPLY_ADD_FRIEND	= 203,
		CREATE_GROUP		= 204,
		DELETE_GROUP		= 205,
		RENAME_GROUP		= 206,
		MAINTAIN_GROUP_MEMBER		= 207,
		CHANGE_RELATION		= 208,
		WHISPER				= 209,
		MULTI_WHISPER		= 210,
		/// <summary>
		/// Values skip 211-213 and 215-217, and later 219-220; those bytes have no named member.
		/// </summary>
		GET_FRIEND_SCORE	= 214,
		/**
		 * GMへの問い合わせ。
		 * 送るのはサーバ宛。
		 */
		CALL_GM				= 218,
		GET_MAIL_LIST		= 221,
		GET_MAIL_CONTENT	= 222,
		GET_MAIL_COUNT		= 223,
		SEND_MAIL_READED	= 224,
		SEND_MAIL_DELETE	= 225,
		SEND_MAIL_NEW		= 226,
	}
}
