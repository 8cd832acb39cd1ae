// Part of the game server stand-in (stubs/GameServer): the console start.
// Listens on 127.0.0.1, port from GAMESERVER_PORT (default 5055), until the process is stopped.
using System;
using System.Threading;

namespace GameServerStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 5055;
            string setting = Environment.GetEnvironmentVariable("GAMESERVER_PORT");
            if (!string.IsNullOrEmpty(setting))
            {
                port = int.Parse(setting);
            }
            Server server = new Server();
            port = server.Start(port);
            Console.WriteLine("game server stand-in listening on 127.0.0.1:" + port + ", client version " + server.Version);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
