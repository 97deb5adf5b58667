/*
 * Holds one invoice: its code and date, the session it belongs to by key, total money, discount
 * and paid amounts, and site code. Every member but ID may be null.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class Invoice
    {
        public System.Guid ID { get; set; }
        public string InvoiceCode { get; set; }
        public Nullable<System.DateTime> InvoiceDate { get; set; }
        public Nullable<System.Guid> SessionID { get; set; }
        public Nullable<decimal> TotalMoney { get; set; }
        public Nullable<decimal> DiscountAmount { get; set; }
        public Nullable<decimal> PaidAmount { get; set; }
        public string SiteCode { get; set; }
    }
}
