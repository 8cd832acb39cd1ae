/*
 * Protobuf-net pair of a character name and its Settings string.
 */
using ProtoBuf;
namespace Components.Entities
{
    [ProtoContract]
    public class ItemClearSettings
    {
        public ItemClearSettings() { }

        [ProtoMember(1)]
        public string  Settings{ get; set; }
        [ProtoMember(2)]
        public string sChrName { get; set; }

    }
}
