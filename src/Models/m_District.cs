/*
 * Holds a district by code within a city, linked by CityID, and owns its per-language names
 * through m_District_i18n.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_District
    {
        /// <summary>
        /// Starts the translation collection empty, so it is never null on a new district.
        /// </summary>
        public m_District()
        {
            this.m_District_i18n = new HashSet<m_District_i18n>();
        }

        public System.Guid ID { get; set; }
        public string Code { get; set; }
        public Nullable<System.Guid> CityID { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public Nullable<bool> IsDelete { get; set; }

        public virtual m_City m_City { get; set; }
        public virtual ICollection<m_District_i18n> m_District_i18n { get; set; }
    }
}
