/*
 * A nickname plus an AccountId, the nickname added first as a narrow string of length 32. The
 * parameterless constructor gives an empty nickname; the other stores both as given.
 */
using Bralefen.Serialization;
using Bralefen.Types;

namespace GtLegacy.Protocols
{
	public class UserName : GtSerializable
	{
		const int NICKNAME_LENGTH = 32;

		public UserName()
		{
			nickname = string.Empty;
		}

		public UserName(string nickname, AccountId accountId)
		{
			this.nickname = nickname;
			this.accountId = accountId;
		}

		public string nickname { get; set; }
		public AccountId accountId { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => nickname, StringType.NARROW, NICKNAME_LENGTH);
			info.AddValue(() => accountId);
		}
	}
}
