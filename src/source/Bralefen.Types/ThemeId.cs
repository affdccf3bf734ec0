/*
 * A uint theme number with value equality and its own binary form, which is just m_value.
 */
using System.IO;
using Bralefen.Serialization;

namespace Bralefen.Types
{
	public struct ThemeId : CustomizeSerializable
	{
		/// <summary>
		/// Holds 0, so new ThemeId(0) equals it.
		/// </summary>
		public static readonly ThemeId INVALID = new ThemeId();

		uint m_value;

		public ThemeId(uint value)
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

		public static bool operator ==(ThemeId a, ThemeId b)
		{
			return a.m_value == b.m_value;
		}

		public static bool operator !=(ThemeId a, ThemeId b)
		{
			return a.m_value != b.m_value;
		}

		public override bool Equals(object obj)
		{
			// Null and any other type compare unequal.
			return obj is ThemeId && this == (ThemeId)obj;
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
