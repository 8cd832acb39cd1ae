using System.Collections.Generic;
using System.IO;
using System.Threading;
using ExitGames.Client.Photon;
using Xunit;

// The rules of the Photon replacement that every request rests on.
public class PhotonPeerTests
{
    class Listener : IPhotonPeerListener
    {
        public List<StatusCode> status = new List<StatusCode>();
        public List<OperationResponse> responses = new List<OperationResponse>();
        public void DebugReturn(DebugLevel level, string message) { }
        public void OnEvent(EventData eventData) { }
        public void OnOperationResponse(OperationResponse operationResponse) { responses.Add(operationResponse); }
        public void OnStatusChanged(StatusCode statusCode) { status.Add(statusCode); }
    }

    [Fact]
    public void FrameKeepsEachParameterType()
    {
        MemoryStream stream = new MemoryStream();
        Dictionary<byte, object> parameters = new Dictionary<byte, object> { { 1, new byte[] { 7, 8 } }, { 2, 42 }, { 3, "名字" }, { 4, true } };
        FrameCodec.Write(stream, new Frame { Kind = FrameCodec.Request, Code = 9, Parameters = parameters });
        stream.Position = 0;
        Frame frame = FrameCodec.Read(stream);
        Assert.Equal(9, frame.Code);
        Assert.Equal(new byte[] { 7, 8 }, frame.Parameters[1]);
        Assert.Equal(42, frame.Parameters[2]);
        Assert.Equal("名字", frame.Parameters[3]);
        Assert.Equal(true, frame.Parameters[4]);
    }

    [Fact]
    public void ReplyWaitsForServiceAndARefusedConnectReportsIt()
    {
        GameServerStandIn.Server server = new GameServerStandIn.Server();
        int port = server.Start(0);
        try
        {
            Listener listener = new Listener();
            PhotonPeer peer = new PhotonPeer(listener, ConnectionProtocol.Udp);
            peer.Connect("127.0.0.1:" + port, "GameServer");
            Thread.Sleep(300);
            Assert.Empty(listener.status);
            peer.Service();
            Assert.Equal(StatusCode.Connect, listener.status[0]);
            peer.OpCustom(Operations.GetServerList().OperationCode, Operations.GetServerList().Parameters, true, 1, true);
            peer.SendOutgoingCommands();
            Thread.Sleep(300);
            Assert.Empty(listener.responses);
            for (int i = 0; i < 50 && listener.responses.Count == 0; i++)
            {
                peer.Service();
                Thread.Sleep(50);
            }
            Assert.Single(listener.responses);
            peer.Disconnect();

            Listener refused = new Listener();
            PhotonPeer none = new PhotonPeer(refused, ConnectionProtocol.Udp);
            none.Connect("127.0.0.1:1", "GameServer");
            Thread.Sleep(300);
            none.Service();
            Assert.Equal(new[] { StatusCode.ExceptionOnConnect, StatusCode.Disconnect }, refused.status);
            Assert.Equal(PeerStateValue.Disconnected, none.PeerState);
        }
        finally
        {
            server.Stop();
        }
    }
}
