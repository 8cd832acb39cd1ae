/*
 * Plain class, not a protobuf contract, for one in-app purchase entry read from JSON; its
 * lowercase names match the JSON keys so LitJson's mapper can fill them.
 */
using UnityEngine;
using LitJson;

namespace Components.Entities
{
    public class in_app
    {
        public in_app() { }

        /// <summary>
        /// Every member is a string, including quantity and the millisecond and trial fields, so
        /// callers parse numbers themselves.
        /// </summary>
        public  string  quantity { get; set; }
        public  string  product_id { get; set; }
        public  string  transaction_id { get; set; }
        public  string  purchase_date { get; set; }
        public  string  purchase_date_ms { get; set; }
        public  string  purchase_date_pst { get; set; }
        public  string  original_purchase_date { get; set; }
        public  string  original_purchase_date_ms { get; set; }
        public  string  original_purchase_date_pst { get; set; }
        public  string  is_trial_period { get; set; }
    }
}
