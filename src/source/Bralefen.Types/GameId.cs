/*
 * Wraps a ushort game number with value equality. It has no serialization, and it keeps the
 * default ToString, which gives the type name rather than the number.
 */
namespace Bralefen.Types
{
	public struct GameId
	{
		ushort m_value;

		public GameId(ushort value)
		{
			m_value = value;
		}

		public static bool operator ==(GameId a, GameId b)
		{
			return a.m_value == b.m_value;
		}

		public static bool operator !=(GameId a, GameId b)
		{
			return a.m_value != b.m_value;
		}

		public override bool Equals(object obj)
		{
			return obj is GameId && this == (GameId)obj;
		}

		public override int GetHashCode()
		{
			return m_value.GetHashCode();
		}
	}
}
