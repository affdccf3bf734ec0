// Stand-in for the login and base servers: the console program; operator lines on standard input push to a logged-in user.
using System;
using System.Threading;

static class Program
{
	static void Main(string[] args)
	{
		GameServer server = new GameServer(0 < args.Length ? int.Parse(args[0]) : GameServer.DEFAULT_L1_PORT);
		server.Start();
		Console.WriteLine(string.Format("GameServer: L1 127.0.0.1:{0}, login :{1}, base :{2}", server.l1Port, server.loginPort, server.basePort));
		Console.WriteLine(GameServer.USAGE);
		string line;
		while (null != (line = Console.ReadLine()))
		{
			server.Operate(line);
		}
		Thread.Sleep(Timeout.Infinite);
	}
}
