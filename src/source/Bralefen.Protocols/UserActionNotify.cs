/*
 * Reports a user's action: a wide-string nickname, the account id written by its own Serialize,
 * and a result byte, in that order. nickname starts empty, never null.
 */
using Bralefen.Serialization;
using Bralefen.Types;

namespace Bralefen.Protocols
{
	public class UserActionNotify : Serializable
	{
		public UserActionNotify()
		{
			nickname = string.Empty;
		}

		public UserActionNotify(string nickname, AccountId accountId, byte result)
		{
			this.nickname = nickname;
			this.accountId = accountId;
			this.result = result;
		}

		public string nickname { get; set; }
		public AccountId accountId { get; set; }
		public byte result { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => nickname, StringType.WIDE);
			info.AddValue(() => accountId);
			info.AddValue(() => result);
		}
	}
}
