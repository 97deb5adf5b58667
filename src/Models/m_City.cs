/*
 * Holds a city by code within a region and owns its per-language names through m_City_i18n;
 * m_District points back to a city through CityID.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_City
    {
        /// <summary>
        /// Starts the translation collection empty so code can add to it without a null check. A
        /// HashSet ignores an item equal to one it already holds.
        /// </summary>
        public m_City()
        {
            this.m_City_i18n = new HashSet<m_City_i18n>();
        }

        public System.Guid ID { get; set; }
        public string Code { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public Nullable<bool> IsDelete { get; set; }
        public Nullable<System.Guid> RegionID { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }

        public virtual ICollection<m_City_i18n> m_City_i18n { get; set; }
        public virtual m_Region m_Region { get; set; }
    }
}
