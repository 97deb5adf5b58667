/*
 * Record of a voucher: a name, issue and expiry dates, a quantity, a discount given as a rate and
 * as an amount, a description, flags and created/updated stamps.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_Voucher
    {
        public System.Guid ID { get; set; }
        public string Name { get; set; }
        public Nullable<System.DateTime> IssuedDate { get; set; }
        public Nullable<System.DateTime> ExpirationDate { get; set; }
        /// <summary>
        /// Create makes one m_VoucherDetail row per unit.
        /// </summary>
        public Nullable<int> Quantity { get; set; }
        /// <summary>
        /// DiscountRate and DiscountAmount are separate nullable fields, and nothing here makes
        /// them exclusive; readers must decide which one applies when both are set.
        /// </summary>
        public Nullable<decimal> DiscountRate { get; set; }
        public Nullable<decimal> DiscountAmount { get; set; }
        public string Description { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public Nullable<bool> IsDelete { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
    }
}
