/*
 * Links a promotion to a profile level, a service rate and a service. Each of these is held twice,
 * once as a nullable Guid and once as a reference object, and the record also owns a set of
 * m_PromotionLinkProfile rows. No Guid is kept in step with its reference, so setting m_Promotion
 * leaves PromotionID unchanged.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_PromotionLink
    {
        public m_PromotionLink()
        {
            // Starts the profile set empty so callers can add to it without a null check.
            this.m_PromotionLinkProfile = new HashSet<m_PromotionLinkProfile>();
        }

        public System.Guid ID { get; set; }
        public Nullable<System.Guid> ProfileLevelID { get; set; }
        public Nullable<System.Guid> ServiceRateID { get; set; }
        public Nullable<System.Guid> PromotionID { get; set; }
        public Nullable<System.Guid> ServiceID { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public Nullable<bool> IsDelete { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }

        public virtual m_ProfileLevel m_ProfileLevel { get; set; }
        public virtual m_ServiceRate m_ServiceRate { get; set; }
        public virtual m_Promotion m_Promotion { get; set; }
        public virtual m_Service m_Service { get; set; }
        public virtual ICollection<m_PromotionLinkProfile> m_PromotionLinkProfile { get; set; }
    }
}
