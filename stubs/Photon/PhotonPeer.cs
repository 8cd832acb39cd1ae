// Stand-in for the Photon client library's PhotonPeer (ExitGames.Client.Photon): a client link to the
// game server stand-in over TCP on loopback, using the frame format in FrameCodec.
// Connecting and reading run on background threads; every status change and reply is queued and
// handed to the listener on the caller's thread inside Service(), as Photon does.
// EstablishEncryption is a request the server answers; there is no cipher, frames travel as they are.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace ExitGames.Client.Photon
{
    public class PhotonPeer
    {
        const int DefaultPort = 5055;

        readonly IPhotonPeerListener listener;
        readonly object sync = new object();
        readonly ConcurrentQueue<Action<IPhotonPeerListener>> incoming = new ConcurrentQueue<Action<IPhotonPeerListener>>();
        readonly List<Frame> outgoing = new List<Frame>();

        // Each Connect starts a new link; reports of a link that Disconnect has left behind are dropped.
        int link;
        TcpClient client;
        NetworkStream stream;
        PeerStateValue state = PeerStateValue.Disconnected;

        public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType)
        {
            this.listener = listener;
        }

        public PeerStateValue PeerState
        {
            get
            {
                lock (sync)
                {
                    return state;
                }
            }
        }

        public string ServerAddress { get; private set; }

        // Starts connecting to "host[:port]" and returns at once; the result comes as StatusCode.Connect,
        // or ExceptionOnConnect then Disconnect, in a later Service(). False when not disconnected.
        public bool Connect(string serverAddress, string applicationName)
        {
            int myLink;
            lock (sync)
            {
                if (state != PeerStateValue.Disconnected)
                {
                    return false;
                }
                state = PeerStateValue.Connecting;
                myLink = ++link;
                outgoing.Clear();
            }
            ServerAddress = serverAddress;

            string host = serverAddress ?? string.Empty;
            int port = DefaultPort;
            int colon = host.LastIndexOf(':');
            if (colon >= 0)
            {
                int parsed;
                if (int.TryParse(host.Substring(colon + 1), out parsed))
                {
                    port = parsed;
                }
                host = host.Substring(0, colon);
            }

            Thread connector = new Thread(() => ConnectAndRead(myLink, host, port));
            connector.IsBackground = true;
            connector.Name = "PhotonPeer link " + myLink;
            connector.Start();
            return true;
        }

        void ConnectAndRead(int myLink, string host, int port)
        {
            TcpClient tcp = new TcpClient();
            tcp.NoDelay = true;
            try
            {
                tcp.Connect(host, port);
            }
            catch (Exception e)
            {
                tcp.Dispose();
                lock (sync)
                {
                    if (myLink != link)
                    {
                        return;
                    }
                    state = PeerStateValue.Disconnected;
                    string message = "Connect to " + host + ":" + port + " failed: " + e.Message;
                    incoming.Enqueue(l => l.DebugReturn(DebugLevel.ERROR, message));
                    incoming.Enqueue(l => l.OnStatusChanged(StatusCode.ExceptionOnConnect));
                    incoming.Enqueue(l => l.OnStatusChanged(StatusCode.Disconnect));
                }
                return;
            }

            NetworkStream ns = tcp.GetStream();
            lock (sync)
            {
                if (myLink != link)
                {
                    tcp.Dispose();
                    return;
                }
                client = tcp;
                stream = ns;
                state = PeerStateValue.Connected;
                incoming.Enqueue(l => l.OnStatusChanged(StatusCode.Connect));
            }

            try
            {
                Frame frame;
                while ((frame = FrameCodec.Read(ns)) != null)
                {
                    Frame f = frame;
                    lock (sync)
                    {
                        // After Disconnect() the replies are read and dropped until the server closes
                        // its side, so that closing this socket leaves nothing unread to reset the link.
                        if (myLink != link)
                        {
                            continue;
                        }
                        switch (f.Kind)
                        {
                            case FrameCodec.Response:
                                incoming.Enqueue(l => l.OnOperationResponse(new OperationResponse
                                {
                                    OperationCode = f.Code,
                                    Parameters = f.Parameters
                                }));
                                break;
                            case FrameCodec.EncryptionAnswer:
                                incoming.Enqueue(l => l.OnStatusChanged(StatusCode.EncryptionEstablished));
                                break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // A broken link ends like a closed one.
            }
            Dropped(myLink);
            tcp.Dispose();
        }

        // The link ended without Disconnect(): report it and go back to Disconnected.
        void Dropped(int myLink)
        {
            lock (sync)
            {
                if (myLink != link)
                {
                    return;
                }
                CloseLink();
                incoming.Enqueue(l => l.OnStatusChanged(StatusCode.Disconnect));
            }
        }

        // Caller holds sync.
        void CloseLink()
        {
            link++;
            if (client != null)
            {
                // A graceful close: what was sent still reaches the server, and the reader disposes
                // the socket once the server has closed its side.
                try
                {
                    client.Client.Shutdown(SocketShutdown.Send);
                }
                catch (SocketException)
                {
                    client.Dispose();
                }
            }
            client = null;
            stream = null;
            outgoing.Clear();
            state = PeerStateValue.Disconnected;
        }

        // Closes the link (or stops a connect under way) and reports Disconnect in the next Service().
        public void Disconnect()
        {
            // What is already queued leaves before the link closes.
            SendOutgoingCommands();
            lock (sync)
            {
                if (state == PeerStateValue.Disconnected)
                {
                    return;
                }
                CloseLink();
                incoming.Enqueue(l => l.OnStatusChanged(StatusCode.Disconnect));
            }
        }

        // Queues the encryption request; the server's answer is reported as EncryptionEstablished.
        public bool EstablishEncryption()
        {
            return Queue(new Frame { Kind = FrameCodec.EncryptionRequest });
        }

        // Queues a request; Service() or SendOutgoingCommands() sends it. Reliability, channel and
        // encryption make no difference over this link.
        public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable, byte channelId, bool encrypt)
        {
            Frame frame = new Frame { Kind = FrameCodec.Request, Code = customOpCode };
            if (customOpParameters != null)
            {
                frame.Parameters = new Dictionary<byte, object>(customOpParameters);
            }
            return Queue(frame);
        }

        bool Queue(Frame frame)
        {
            lock (sync)
            {
                if (state != PeerStateValue.Connected)
                {
                    return false;
                }
                outgoing.Add(frame);
                return true;
            }
        }

        // Sends every queued request. A write that fails is a dropped link.
        public bool SendOutgoingCommands()
        {
            Frame[] frames;
            NetworkStream ns;
            int myLink;
            lock (sync)
            {
                if (state != PeerStateValue.Connected || outgoing.Count == 0)
                {
                    return false;
                }
                frames = outgoing.ToArray();
                outgoing.Clear();
                ns = stream;
                myLink = link;
            }
            try
            {
                foreach (Frame frame in frames)
                {
                    FrameCodec.Write(ns, frame);
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is SocketException)
            {
                Dropped(myLink);
                return false;
            }
            return true;
        }

        // Sends what is queued, then hands every queued status change and reply to the listener on
        // this thread.
        public void Service()
        {
            SendOutgoingCommands();
            Action<IPhotonPeerListener> report;
            while (incoming.TryDequeue(out report))
            {
                report(listener);
            }
        }
    }
}
