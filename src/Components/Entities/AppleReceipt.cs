/*
 * Serializable holder of three public string fields describing one store purchase receipt.
 */
using System;

namespace Components.Entities
{
    [Serializable]
    public class AppleReceipt
    {
        public AppleReceipt() { }


        /// <summary>
        /// iOS用户信息
        /// </summary>
        public string Store;
        public string TransactionID;
        public string Payload;

    }
}
