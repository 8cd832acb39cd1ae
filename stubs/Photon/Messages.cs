// Stand-in for the Photon client library (ExitGames.Client.Photon): request, reply and event records.
using System.Collections.Generic;
using System.Text;

namespace ExitGames.Client.Photon
{
    public class OperationRequest
    {
        public byte OperationCode;
        public Dictionary<byte, object> Parameters;
    }

    public class OperationResponse
    {
        public byte OperationCode;
        public Dictionary<byte, object> Parameters;
    }

    public class EventData
    {
        public byte Code;
        public Dictionary<byte, object> Parameters;

        // Code and every parameter as "key=value"; a byte[] is shown by its length.
        public string ToStringFull()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Event ").Append(Code).Append(':');
            if (Parameters != null)
            {
                foreach (KeyValuePair<byte, object> p in Parameters)
                {
                    object v = p.Value;
                    byte[] bytes = v as byte[];
                    sb.Append(' ').Append(p.Key).Append('=');
                    sb.Append(bytes != null ? "byte[" + bytes.Length + "]" : (v == null ? "null" : v.ToString()));
                }
            }
            return sb.ToString();
        }
    }

    // Only named as a field type by the game.
    public class Hashtable
    {
    }
}
