/*
 * One row of a revenue report by cashier session: the cashier and their name, start and end times,
 * an invoice count, and total, discount and paid amounts, all nullable.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class rpt_rev_by_session_Result
    {
        public string Cashier { get; set; }
        public string CashierName { get; set; }
        public Nullable<System.DateTime> StartTime { get; set; }
        public Nullable<System.DateTime> EndTime { get; set; }
        public Nullable<int> InvoiceCount { get; set; }
        public Nullable<decimal> TotalAmount { get; set; }
        public Nullable<decimal> DiscountAmount { get; set; }
        public Nullable<decimal> PaidAmount { get; set; }
    }
}
