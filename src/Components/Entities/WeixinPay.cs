/*
 * Serializable container for four string fields returned after a prepay order is created; nothing
 * here validates or computes them.
 */
using System;

namespace Components.Entities
{
    [Serializable]
    public class WeixinPay
    {
        public WeixinPay()
        {
             
        }

        //统一下单之预付单号返回
        public string prepayid;
        //签名随机字符串
        public string noncestr;

        //时间戳 秒级
        public string timestamp;

        //生成签名字符串
        public string  sign;
    }
}
