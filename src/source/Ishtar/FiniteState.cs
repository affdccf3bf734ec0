using System;

namespace Ishtar
{
	// Transit changes the state at once; the next Tick reports it as entering
	public class FiniteState<T>
	{
		bool m_transited;
		long m_enteredTime;

		public FiniteState(T initial)
		{
			current = initial;
			m_transited = true;
		}

		public T current { get; private set; }

		public bool entering { get; private set; }

		public long elapsed
		{
			get { return Environment.TickCount64 - m_enteredTime; }
		}

		public T Tick()
		{
			entering = m_transited;
			if (m_transited)
			{
				m_transited = false;
				m_enteredTime = Environment.TickCount64;
			}
			return current;
		}

		public void Transit(T state)
		{
			current = state;
			m_transited = true;
		}
	}
}
