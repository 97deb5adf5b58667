/*
 * Carries one voucher for display: its name, issue and expiry dates, quantity, discount rate and
 * amount, description and audit fields.
 */
namespace WebsiteProject.Models
{
    using System;

    /// <summary>
    /// A voucher in the grid. Names and types follow m_Voucher.
    /// </summary>
    public class ezVoucher
    {
        public System.Guid ID { get; set; }
        public string Name { get; set; }
        public Nullable<System.DateTime> IssuedDate { get; set; }
        public Nullable<System.DateTime> ExpirationDate { get; set; }
        public Nullable<int> Quantity { get; set; }
        /// <summary>
        /// DiscountRate and DiscountAmount are both stored and both nullable. Nothing here chooses
        /// between them or checks that ExpirationDate comes after IssuedDate.
        /// </summary>
        public Nullable<decimal> DiscountRate { get; set; }
        public Nullable<decimal> DiscountAmount { get; set; }
        public string Description { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
    }
}
