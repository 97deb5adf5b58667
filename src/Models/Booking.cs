/*
 * Holds one booking: its code, status, channel, check-in date, site and profile keys, and total
 * amount. ID is the only member that can never be null.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class Booking
    {
        public System.Guid ID { get; set; }
        public string BookingCode { get; set; }
        public string BookingStatus { get; set; }
        public string Channel { get; set; }
        public Nullable<System.DateTime> CheckinDate { get; set; }
        public Nullable<System.Guid> SiteID { get; set; }
        public Nullable<System.Guid> ProfileID { get; set; }
        public Nullable<decimal> TotalAmount { get; set; }
    }
}
