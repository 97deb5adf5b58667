namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// An e-mail template in the grid and the create/edit forms. Names and types follow
    /// m_EmailTemplate so ForceType copies between them.
    /// </summary>
    public class ezEmailTemplate
    {
        /// <summary>
        /// Create and Edit posts iterate the translations, so a form without rows still binds an
        /// empty list.
        /// </summary>
        public ezEmailTemplate()
        {
            this.EmailTemplateLang = new List<ezEmailTemplate_i18n>();
        }

        public System.Guid ID { get; set; }
        public string KeyName { get; set; }
        public Nullable<int> Type { get; set; }
        public string SiteCode { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public List<ezEmailTemplate_i18n> EmailTemplateLang { get; set; }
    }
}
