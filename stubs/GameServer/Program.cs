// A plain stand-in for the game's server: the console start of GameServer.Server.
using System;

namespace GameServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 0;
			Server server = Server.Start(port);
			Console.WriteLine("GameServer listening on " + server.BaseUrl);
			// Runs until killed or until standard input is closed.
			while (Console.In.ReadLine() != null)
			{
			}
			server.Stop();
		}
	}
}
