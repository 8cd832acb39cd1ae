/*
 * Protobuf-net pair of nIdx and sChrName; tags 1 and 2 match HumData's, so HumData bytes also
 * decode into it.
 */
using ProtoBuf;

namespace Components.Entities
{
    //用户角色数据
    [ProtoContract]
    public  class HumDataIndex
    {
        #region 构造函数
        public HumDataIndex() { }
        #endregion

        [ProtoMember(1)]
        public int nIdx { get; set; }

        [ProtoMember(2)]
        public string sChrName { get; set; }
   }
}
