/*
 * Record of a free-of-charge offer with a quantity, an optional date range, a description, flags,
 * created/updated stamps and its child m_FreeOfChargeService rows.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_FreeOfCharge
    {
        public m_FreeOfCharge()
        {
            // Starts the child set empty so callers can add rows at once without a null check; the
            // public setter can still replace it, even with null.
            this.m_FreeOfChargeService = new HashSet<m_FreeOfChargeService>();
        }

        public System.Guid ID { get; set; }
        /// <summary>
        /// Index into CommonData.FREEOFCHARGE_TYPE.
        /// </summary>
        public Nullable<int> Type { get; set; }
        public Nullable<int> Quantity { get; set; }
        /// <summary>
        /// FromDate and ToDate are each optional, and nothing here checks that FromDate comes
        /// before ToDate.
        /// </summary>
        public Nullable<System.DateTime> FromDate { get; set; }
        public Nullable<System.DateTime> ToDate { get; set; }
        public string Description { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public Nullable<bool> IsDelete { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }

        public virtual ICollection<m_FreeOfChargeService> m_FreeOfChargeService { get; set; }
    }
}
