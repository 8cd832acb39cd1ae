// Stand-in for the Photon Chat client library (ExitGames.Client.Photon.Chat). The game never creates
// a chat client: it names the listener interface (whose members it implements none of), the type of
// its never-assigned chatClient field, and an alias of AuthenticationValues. So these are empty.
namespace ExitGames.Client.Photon.Chat
{
    public interface IChatClientListener
    {
    }

    public class ChatClient
    {
        public void Service()
        {
        }

        public void Disconnect()
        {
        }
    }

    public class AuthenticationValues
    {
    }
}
