// Stand-in for the Photon client library (ExitGames.Client.Photon): the callbacks PhotonPeer.Service()
// hands status changes and replies to. The game server stand-in sends no events, so OnEvent is
// never called.
namespace ExitGames.Client.Photon
{
    public interface IPhotonPeerListener
    {
        void DebugReturn(DebugLevel level, string message);

        void OnOperationResponse(OperationResponse operationResponse);

        void OnStatusChanged(StatusCode statusCode);

        void OnEvent(EventData eventData);
    }
}
