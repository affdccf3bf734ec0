/*
 * Routes messages to DebugConsole by level; info and verbose both go to DebugConsole.Log, so the
 * output does not tell them apart.
 */
namespace Ishtar
{
	public static class Tracer
	{
		public static void WriteError(string message)
		{
			DebugConsole.LogError(message);
		}

		public static void WriteWarn(string message)
		{
			DebugConsole.LogWarning(message);
		}

		public static void WriteInfo(string message)
		{
			DebugConsole.Log(message);
		}

		public static void WriteVerbose(string message)
		{
			DebugConsole.Log(message);
		}
	}
}
