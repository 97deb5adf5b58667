/*
 * Records one payment amount against a booking, which it refers to through the nullable BookingID.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class BookingPayment
    {
        public System.Guid ID { get; set; }
        public Nullable<System.Guid> BookingID { get; set; }
        public Nullable<decimal> Amount { get; set; }
    }
}
