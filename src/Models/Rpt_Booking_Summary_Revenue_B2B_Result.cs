/*
 * Holds one row of the B2B booking revenue summary: the profile's code, name and tax number, with
 * its booking count and its total, paid and remaining amounts.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class Rpt_Booking_Summary_Revenue_B2B_Result
    {
        public string ProfileCode { get; set; }
        public string ProfileName { get; set; }
        public string TaxNo { get; set; }
        public Nullable<int> BookingCount { get; set; }
        public Nullable<decimal> TotalAmount { get; set; }
        public Nullable<decimal> PaidAmount { get; set; }
        public Nullable<decimal> RemainAmount { get; set; }
    }
}
