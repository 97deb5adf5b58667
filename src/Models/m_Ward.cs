/*
 * Record of a ward with a code, flags and per-language names (m_Ward_i18n, which starts empty). It
 * points to a district both through DistrictID and through the m_District reference.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_Ward
    {
        public m_Ward()
        {
            this.m_Ward_i18n = new HashSet<m_Ward_i18n>();
        }

        public System.Guid ID { get; set; }
        public string Code { get; set; }
        public Nullable<System.Guid> DistrictID { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public Nullable<bool> IsDelete { get; set; }

        public virtual m_District m_District { get; set; }
        public virtual ICollection<m_Ward_i18n> m_Ward_i18n { get; set; }
    }
}
