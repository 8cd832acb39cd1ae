// Part of the game server stand-in (stubs/GameServer): the listener on 127.0.0.1, one thread per
// connection, and the heartbeat (a CheckAlive push to every connection every few seconds, which the
// client answers with AswerAlive).
// Tests can run it in process: new Server().Start(0) listens on a free port and returns it.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Components.Enumerations;

namespace GameServerStandIn
{
    public sealed class Server
    {
        const int AliveIntervalMs = 5000;

        TcpListener listener;
        Timer heartbeat;
        int nextSessionId;

        public Server()
        {
            World = new World();
        }

        public World World { get; private set; }

        // The port it listens on, once started.
        public int Port { get; private set; }

        // The client version it accepts: GAMESERVER_VERSION, else the client's own AppConst.Version.
        public string Version { get; private set; }

        // Listens on 127.0.0.1:port (0 picks a free port) and returns the port.
        public int Start(int port)
        {
            Version = Environment.GetEnvironmentVariable("GAMESERVER_VERSION") ?? AppConst.Version;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;

            Thread accept = new Thread(AcceptLoop);
            accept.IsBackground = true;
            accept.Name = "GameServer accept";
            accept.Start();

            heartbeat = new Timer(_ => CheckAlive(), null, AliveIntervalMs, AliveIntervalMs);
            return Port;
        }

        void AcceptLoop()
        {
            TcpListener l = listener;
            while (true)
            {
                TcpClient client;
                try
                {
                    client = l.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                client.NoDelay = true;
                Session session = new Session(this, Interlocked.Increment(ref nextSessionId), client);
                lock (World)
                {
                    World.Sessions.Add(session);
                }
                session.Run();
            }
        }

        void CheckAlive()
        {
            foreach (Session session in SessionsNow())
            {
                session.Send(GameCmdResult.CheckAlive);
            }
        }

        List<Session> SessionsNow()
        {
            lock (World)
            {
                return new List<Session>(World.Sessions);
            }
        }
    }
}
