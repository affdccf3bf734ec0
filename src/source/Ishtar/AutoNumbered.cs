using System.Threading;

namespace Ishtar
{
	// each new object of T takes the next number of T, from 1
	public class AutoNumbered<T>
	{
		static int s_lastNumber;
		uint m_number;

		public AutoNumbered()
		{
			m_number = (uint)Interlocked.Increment(ref s_lastNumber);
		}

		public uint GetObjectNumber()
		{
			return m_number;
		}
	}
}
