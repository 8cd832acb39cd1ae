// Part of the game server stand-in (stubs/GameServer): one client connection. It reads frames on its
// own thread, answers the encryption request, runs each request's handler under the World lock, and
// sends replies and pushes (from any thread) one frame at a time.
// A partial class: other handler files may add per-connection state of their own.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using Components.Entities;
using Components.Enumerations;
using ExitGames.Client.Photon;

namespace GameServerStandIn
{
    public sealed partial class Session
    {
        readonly TcpClient client;
        readonly NetworkStream stream;
        readonly object writeLock = new object();
        bool closed;

        public Session(Server server, int id, TcpClient client)
        {
            Server = server;
            Id = id;
            this.client = client;
            stream = client.GetStream();
        }

        public Server Server { get; private set; }

        public World World
        {
            get { return Server.World; }
        }

        public int Id { get; private set; }

        // The account that logged in on this connection, if any.
        public Users Account;

        // The character this connection plays (set by GetUserLoginHumData), if any.
        public Hum Hum;

        public void Run()
        {
            Thread reader = new Thread(ReadLoop);
            reader.IsBackground = true;
            reader.Name = "GameServer session " + Id;
            reader.Start();
        }

        void ReadLoop()
        {
            Console.Error.WriteLine("[server] connection " + Id + " opened");
            try
            {
                Frame frame;
                while ((frame = FrameCodec.Read(stream)) != null)
                {
                    if (frame.Kind == FrameCodec.EncryptionRequest)
                    {
                        Write(new Frame { Kind = FrameCodec.EncryptionAnswer });
                    }
                    else if (frame.Kind == FrameCodec.Request)
                    {
                        Dispatcher.Handle(this, new Request(frame.Code, frame.Parameters));
                    }
                }
            }
            catch (Exception)
            {
                // A broken link ends the session like a closed one.
            }
            Close();
        }

        // Closes the connection; the character it played goes offline.
        public void Close()
        {
            lock (writeLock)
            {
                if (closed)
                {
                    return;
                }
                closed = true;
                client.Dispose();
            }
            lock (World)
            {
                World.Sessions.Remove(this);
                if (Hum != null)
                {
                    Hum.Data.IsOnline = false;
                    Hum.Info.LastLogOutTime = DateTime.Now;
                    Hum = null;
                }
            }
            Console.Error.WriteLine("[server] connection " + Id + " closed");
        }

        // A reply or push with no payload.
        public void Send(GameCmdResult code)
        {
            SendParameters(code, new Dictionary<byte, object>());
        }

        // A reply or push with its payload under the key equal to the code, as Game.ExcuteGameCmd reads it.
        public void Send<T>(GameCmdResult code, T payload)
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            parameters[(byte)code] = Operations.Serialize<T>(payload);
            SendParameters(code, parameters);
        }

        // A reply or push with parameters made by the caller (the tower pushes carry keys 90 and 75 too).
        public void SendParameters(GameCmdResult code, Dictionary<byte, object> parameters)
        {
            Write(new Frame { Kind = FrameCodec.Response, Code = (byte)code, Parameters = parameters });
        }

        void Write(Frame frame)
        {
            lock (writeLock)
            {
                if (closed)
                {
                    return;
                }
                try
                {
                    FrameCodec.Write(stream, frame);
                    return;
                }
                catch (Exception)
                {
                    // Closed below, outside the write lock.
                }
            }
            Close();
        }
    }
}
