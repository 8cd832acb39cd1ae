/*
 * Protobuf-net contract that describes one server entry: Id, name, IP, port and an integer State
 * under tags 1 to 5.
 */
using ProtoBuf;

namespace Components.Entities
{
    [ProtoContract]
    public class ServerList
    {
        public ServerList()
        {
        }

        [ProtoMember(1)]
        public int Id
        {
            get;
            set;
        }
        [ProtoMember(2)]
        public string ServerName
        {
            get;
            set;
        }
        [ProtoMember(3)]
        public string ServerIP
        {
            get;
            set;
        }
        /// <summary>
        /// The port is kept as a string, so a caller must parse it before using it as a number. A
        /// non-numeric value is stored without complaint.
        /// </summary>
        [ProtoMember(4)]
        public string ServerPort
        {
            get;
            set;
        }
        [ProtoMember(5)]
        public int State
        {
            get;
            set;
        }
    }
}
