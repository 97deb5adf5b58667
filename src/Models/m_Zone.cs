/*
 * Record of a zone with a code, a ZoneService string and created/updated stamps. Its site and zone
 * type are each held both as a nullable Guid and as a reference, and its per-language texts
 * (m_Zone_i18n) start empty. m_Seat refers to it.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_Zone
    {
        public m_Zone()
        {
            this.m_Zone_i18n = new HashSet<m_Zone_i18n>();
        }

        public System.Guid ID { get; set; }
        public string ZoneCode { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public Nullable<bool> IsDelete { get; set; }
        public Nullable<System.Guid> SiteID { get; set; }
        public string ZoneService { get; set; }
        public Nullable<System.Guid> ZoneTypeID { get; set; }
        public string CreatedBy { get; set; }
        /// <summary>
        /// Unlike the other stamps, this one is not nullable, so an unset value reads as
        /// DateTime.MinValue instead of null.
        /// </summary>
        public System.DateTime CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdateDate { get; set; }

        public virtual ICollection<m_Zone_i18n> m_Zone_i18n { get; set; }
        public virtual m_ZoneType m_ZoneType { get; set; }
        public virtual m_Site m_Site { get; set; }
    }
}
