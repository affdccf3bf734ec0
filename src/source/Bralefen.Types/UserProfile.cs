/*
 * A user's name, nickname and account id. userName is written as a narrow string and nickname as a
 * wide one.
 */
using Bralefen.Serialization;

namespace Bralefen.Types
{
	public class UserProfile : Serializable
	{
		public UserProfile()
		{
			userName = string.Empty;
			nickname = string.Empty;
		}

		/// <summary>
		/// Copies all three members from another profile; passing null throws.
		/// </summary>
		public UserProfile(UserProfile profile)
		{
			userName = profile.userName;
			nickname = profile.nickname;
			accountId = profile.accountId;
		}

		public string userName { get; private set; }
		public string nickname { get; private set; }
		public AccountId accountId { get; private set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => userName, StringType.NARROW);
			info.AddValue(() => nickname, StringType.WIDE);
			info.AddValue(() => accountId);
		}
	}
}
