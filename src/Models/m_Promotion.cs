/*
 * Record of a promotion that holds only flags and its per-language m_Promotion_i18n set; the set
 * starts empty so callers can add to it at once.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_Promotion
    {
        public m_Promotion()
        {
            this.m_Promotion_i18n = new HashSet<m_Promotion_i18n>();
        }

        public System.Guid ID { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public Nullable<bool> IsDelete { get; set; }

        public virtual ICollection<m_Promotion_i18n> m_Promotion_i18n { get; set; }
    }
}
