namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    using WebsiteProject.Models.Editors;

    /// <summary>
    /// A promotion link in the grid and the create/edit forms. The keys follow m_PromotionLink
    /// so ForceType copies between them; ProfileLevel, ServiceRate, Promotion and Service are the
    /// grid's display texts. Details stays null when the form posts no profile rows.
    /// </summary>
    public class ezPromotionLink
    {
        public System.Guid ID { get; set; }
        public Nullable<System.Guid> ProfileLevelID { get; set; }
        public Nullable<System.Guid> ServiceRateID { get; set; }
        public Nullable<System.Guid> PromotionID { get; set; }
        public Nullable<System.Guid> ServiceID { get; set; }
        public string ProfileLevel { get; set; }
        public string ServiceRate { get; set; }
        public string Promotion { get; set; }
        public string Service { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public List<PromotionLinkProfileModel> Details { get; set; }
    }
}
