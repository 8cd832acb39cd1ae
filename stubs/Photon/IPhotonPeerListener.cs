// Stand-in for the Photon client library (ExitGames.Client.Photon): the callbacks PhotonPeer.Service()
// hands status changes, replies and events to.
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
