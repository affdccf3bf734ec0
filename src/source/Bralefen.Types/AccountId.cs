/*
 * A uint account number with value equality and its own binary form: Serialize and Deserialize
 * move only m_value.
 */
using System.IO;
using Bralefen.Serialization;

namespace Bralefen.Types
{
	public struct AccountId : CustomizeSerializable
	{
		/// <summary>
		/// The default instance holds 0, so new AccountId(0) compares equal to it.
		/// </summary>
		public static readonly AccountId INVALID = new AccountId();

		uint m_value;

		public AccountId(uint value)
		{
			m_value = value;
		}

		public void Serialize(Stream stream)
		{
			Serializer.Serialize(stream, m_value);
		}

		public void Deserialize(Stream stream)
		{
			Serializer.Deserialize(stream, ref m_value);
		}

		public static bool operator ==(AccountId a, AccountId b)
		{
			return a.m_value == b.m_value;
		}

		public static bool operator !=(AccountId a, AccountId b)
		{
			return a.m_value != b.m_value;
		}

		public override bool Equals(object obj)
		{
			// Null and boxed values of any other type are never equal.
			return obj is AccountId && this == (AccountId)obj;
		}

		public override int GetHashCode()
		{
			return m_value.GetHashCode();
		}

		public override string ToString()
		{
			return m_value.ToString();
		}
	}
}
