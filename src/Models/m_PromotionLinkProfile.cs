/*
 * One profile attached to a promotion link through the nullable Guids PromotionLinkID and
 * ProfileID, with flags and created/updated stamps. It holds no reference objects, so callers
 * resolve both Guids themselves.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_PromotionLinkProfile
    {
        public System.Guid ID { get; set; }
        public Nullable<System.Guid> PromotionLinkID { get; set; }
        public Nullable<System.Guid> ProfileID { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public Nullable<bool> IsDelete { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
    }
}
