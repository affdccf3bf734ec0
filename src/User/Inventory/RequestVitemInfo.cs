/*
 * Requests item data for an account between two slot indexes, serialized as account, begin and
 * end.
 */
using Bralefen.Serialization;
using Bralefen.Types;

namespace Bralefen.User.Inventory
{
	public class RequestVitemInfo : Serializable
	{
		/// <summary>
		/// The parameterless constructor leaves every field at its default value.
		/// </summary>
		public RequestVitemInfo()
		{
		}

		public RequestVitemInfo(AccountId accountId, uint beginSlotIndex, uint endSlotIndex)
		{
			this.accountId = accountId;
			this.beginSlotIndex = beginSlotIndex;
			this.endSlotIndex = endSlotIndex;
		}

		public AccountId accountId { get; set; }
		public uint beginSlotIndex { get; set; }
		public uint endSlotIndex { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => accountId);
			info.AddValue(() => beginSlotIndex);
			info.AddValue(() => endSlotIndex);
		}
	}
}
