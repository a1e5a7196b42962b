/*
 * Plain record carrying one invoice's e-invoice details for a member at a property, including
 * acknowledgement, signed content and QR data; it has auto-properties only and no validation.
 */
using System;

namespace WebClub.CORE.Others
{
    public class EInvoiceSaveData
    {
        public string property_id { get; set; }
        public string member_id { get; set; }
        public string invoice_no { get; set; }
        public string ack_no { get; set; }
        public DateTime ack_dt { get; set; }
        public string irn_no { get; set; }
        public string signed_invoice { get; set; }
        public string signed_QR_code { get; set; }
        public DateTime invoice_date { get; set; }
        public string qr_code_image { get; set; }
    }
}
