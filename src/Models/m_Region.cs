/*
 * Record of a region with a code, flags and its per-language names (m_Region_i18n). The name set
 * starts empty so callers can add to it at once.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_Region
    {
        public m_Region()
        {
            this.m_Region_i18n = new HashSet<m_Region_i18n>();
        }

        public System.Guid ID { get; set; }
        public string Code { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public Nullable<bool> IsDelete { get; set; }

        public virtual ICollection<m_Region_i18n> m_Region_i18n { get; set; }
    }
}
