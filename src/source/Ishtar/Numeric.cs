namespace Ishtar
{
	public static class Numeric
	{
		// serial numbers that wrap around: a comes before b
		public static bool IsCyclicLessThan(uint a, uint b)
		{
			return (int)(a - b) < 0;
		}
	}
}
