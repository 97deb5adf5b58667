/*
 * Holds an email template by KeyName and integer Type, which may be tied to a site. It owns its
 * per-language title, description and body through m_EmailTemplate_i18n.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_EmailTemplate
    {
        /// <summary>
        /// Starts the translation collection empty so a new template can take translations without
        /// a null check.
        /// </summary>
        public m_EmailTemplate()
        {
            this.m_EmailTemplate_i18n = new HashSet<m_EmailTemplate_i18n>();
        }

        public System.Guid ID { get; set; }
        public string KeyName { get; set; }
        public Nullable<int> Type { get; set; }
        public Nullable<System.Guid> SiteID { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public Nullable<bool> IsDelete { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }

        public virtual m_Site m_Site { get; set; }
        public virtual ICollection<m_EmailTemplate_i18n> m_EmailTemplate_i18n { get; set; }
    }
}
