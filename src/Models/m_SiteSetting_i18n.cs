/*
 * Holds the SitePolicy and PaymentPolicy text of one site setting for one LangCode, linked through
 * the nullable SiteSettingID to m_SiteSetting.
 */
namespace WebsiteProject.Models
{
    using System;
    
    public partial class m_SiteSetting_i18n
    {
        public System.Guid ID { get; set; }
        public string LangCode { get; set; }
        public string SitePolicy { get; set; }
        public string PaymentPolicy { get; set; }
        public Nullable<System.Guid> SiteSettingID { get; set; }
        public Nullable<bool> IsDelete { get; set; }

        public virtual m_SiteSetting m_SiteSetting { get; set; }
    }
}
