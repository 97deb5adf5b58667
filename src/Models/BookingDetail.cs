/*
 * Holds one booking line: the booking, invoice, service and rate it points to by key, with sale
 * date, quantity, price and amount, plus channel, site code and creator.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class BookingDetail
    {
        public System.Guid ID { get; set; }
        public Nullable<System.Guid> BookingID { get; set; }
        public Nullable<System.Guid> InvoiceID { get; set; }
        public Nullable<System.Guid> ServiceID { get; set; }
        public Nullable<System.Guid> ServiceRateID { get; set; }
        public Nullable<System.DateTime> SaleDate { get; set; }
        public Nullable<int> Quantity { get; set; }
        public Nullable<decimal> Price { get; set; }
        /// <summary>
        /// Amount is a stored value; it is not computed here from Quantity and Price.
        /// </summary>
        public Nullable<decimal> Amount { get; set; }
        public string Channel { get; set; }
        public string SiteCode { get; set; }
        public string CreatedBy { get; set; }
    }
}
