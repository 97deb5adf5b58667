/*
 * Holds one service's quantity figures for one ApplyDate, with the same POS, B2C, B2B and
 * DailyQuantity fields as m_Service but no TotalQuantity. ApplyDate is a nullable DateTime that
 * can carry a time part, so matching it to a calendar day needs a comparison on .Date.
 */
namespace WebsiteProject.Models
{
    using System;
    
    public partial class m_ServiceQuantityDaily
    {
        public System.Guid ID { get; set; }
        public Nullable<System.Guid> ServiceID { get; set; }
        public Nullable<System.DateTime> ApplyDate { get; set; }
        public Nullable<int> SaleQuantityPOS { get; set; }
        public Nullable<int> SaleQuantityB2C { get; set; }
        public Nullable<int> SaleQuantityB2B { get; set; }
        public Nullable<int> DailyQuantity { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<bool> IsDelete { get; set; }
    
        public virtual m_Service m_Service { get; set; }
    }
}
