// Stand-in for the Photon client library (ExitGames.Client.Photon): the enums the game names.
// Values are plain distinct numbers; only the names matter to the code.
namespace ExitGames.Client.Photon
{
    public enum ConnectionProtocol : byte
    {
        Udp
    }

    public enum DebugLevel : byte
    {
        ERROR
    }

    public enum PeerStateValue : byte
    {
        Disconnected,
        Connecting,
        Connected
    }

    public enum StatusCode
    {
        Connect,
        Disconnect,
        Exception,
        ExceptionOnConnect,
        SecurityExceptionOnConnect,
        TimeoutDisconnect,
        DisconnectByServer,
        DisconnectByServerLogic,
        DisconnectByServerUserLimit,
        EncryptionEstablished,
        EncryptionFailedToEstablish
    }
}
