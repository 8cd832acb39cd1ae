/*
 * Shapes a receipt-verification response: AppleResult holds the numeric status, the environment
 * and a nested receipt, which holds app, purchase-date and in_app entries. The lowercase,
 * underscored names match the JSON keys of Apple's verifyReceipt response, so a by-name JSON
 * mapper fills them only while the names stay as written. All dates stay strings.
 */
using ProtoBuf;

namespace Components.Entities
{
    public class AppleResult
    {
        public AppleResult()
        { }

        public int status { get; set; }

        public string environment { get; set; }

        public receipt receipt { get; set; }
    }

    public class receipt
    {
        public receipt() { }

        public string receipt_type { get; set; }

        public int adam_id { get; set; }

        public string bundle_id { get; set; }

        public string application_version { get; set; }

        public string download_id { get; set; }

        public int version_external_identifier { get; set; }

        public string receipt_creation_date { get; set; }

        public string receipt_creation_date_ms { get; set; }

        public string receipt_creation_date_pst { get; set; }

        public string request_date { get; set; }

        public string request_date_ms { get; set; }

        public string request_date_pst { get; set; }

        public string original_purchase_date { get; set; }

        public string original_purchase_date_ms { get; set; }

        public string original_purchase_date_pst { get; set; }

        public string original_application_version { get; set; }

        public in_app[] in_app { get; set; }
    }
}
