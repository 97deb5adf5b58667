/*
 * Record of one service line under a free-of-charge offer, linked through the nullable
 * FreeOfChargeID and ServiceID Guids, with an optional discount rate and quantity.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_FreeOfChargeService
    {
        public System.Guid ID { get; set; }
        public Nullable<System.Guid> FreeOfChargeID { get; set; }
        public Nullable<System.Guid> ServiceID { get; set; }
        public Nullable<decimal> DiscountRate { get; set; }
        public Nullable<int> Quantity { get; set; }
        public string Description { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public Nullable<bool> IsDelete { get; set; }
        public string CreatedBy { get; set; }
        /// <summary>
        /// Only creation is stamped here; unlike m_FreeOfCharge, this record has no updated fields.
        /// </summary>
        public Nullable<System.DateTime> CreatedDate { get; set; }
    }
}
