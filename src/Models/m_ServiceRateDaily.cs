/*
 * Holds one rate's prices for one ApplyDate. NetPrice, SellPrice, RateType and IncludeTaxes are
 * non-nullable, while StopSell and StopPromotion are nullable flags.
 */
namespace WebsiteProject.Models
{
    using System;
    
    public partial class m_ServiceRateDaily
    {
        public System.Guid ID { get; set; }
        public Nullable<System.Guid> ServiceRateID { get; set; }
        public Nullable<System.DateTime> ApplyDate { get; set; }
        public bool IncludeTaxes { get; set; }
        public decimal NetPrice { get; set; }
        public int RateType { get; set; }
        public decimal SellPrice { get; set; }
        /// <summary>
        /// IndexingRequire is a byte here but a nullable bool on m_ServiceRate, and this class has
        /// IncludeTaxes where that one has IncludedTaxes, so copying values between the two needs
        /// explicit conversion.
        /// </summary>
        public byte IndexingRequire { get; set; }
        public Nullable<bool> StopSell { get; set; }
        public Nullable<bool> StopPromotion { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<bool> IsDelete { get; set; }
    
        public virtual m_ServiceRate m_ServiceRate { get; set; }
    }
}
