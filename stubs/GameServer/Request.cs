// Part of the game server stand-in (stubs/GameServer): one request as a handler sees it.
using System.Collections.Generic;
using Components.Enumerations;

namespace GameServerStandIn
{
    public sealed class Request
    {
        public Request(byte code, Dictionary<byte, object> parameters)
        {
            Code = code;
            Parameters = parameters;
        }

        public byte Code { get; private set; }

        public GameCmdEnums Command
        {
            get { return (GameCmdEnums)Code; }
        }

        public Dictionary<byte, object> Parameters { get; private set; }

        // The payload the client's Operations builder put under the key equal to the op code,
        // decoded with the client's own Operations.Deserialize; default(T) when absent.
        public T Payload<T>()
        {
            object value;
            Parameters.TryGetValue(Code, out value);
            return Operations.Deserialize<T>(value as byte[]);
        }

        // An extra int parameter (e.g. ParameterKeyEnum.UserID); 0 when absent.
        public int Int(byte key)
        {
            object value;
            if (Parameters.TryGetValue(key, out value) && value is int)
            {
                return (int)value;
            }
            return 0;
        }
    }
}
