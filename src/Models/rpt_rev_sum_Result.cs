/*
 * One row of a revenue summary for a service, with its group, code, name, price, quantity and
 * amount; every numeric field is nullable.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class rpt_rev_sum_Result
    {
        public string ServiceSubGroupName { get; set; }
        public string ServiceCode { get; set; }
        public string ServiceName { get; set; }
        public Nullable<decimal> Price { get; set; }
        public Nullable<int> Quantity { get; set; }
        public Nullable<decimal> Amount { get; set; }
    }
}
