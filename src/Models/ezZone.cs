namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A zone in the grid and the details/create/edit forms. Names and types follow m_Zone so
    /// ForceType copies between them; ZoneType is the zone type's name for the grid.
    /// </summary>
    public class ezZone
    {
        /// <summary>
        /// Create and Edit posts iterate the translations, so a form without rows still binds an
        /// empty list.
        /// </summary>
        public ezZone()
        {
            this.ZoneLang = new List<ezZone_i18n>();
        }

        public System.Guid ID { get; set; }
        public string ZoneCode { get; set; }
        public string ZoneService { get; set; }
        public string ZoneType { get; set; }
        public Nullable<System.Guid> ZoneTypeID { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdateDate { get; set; }
        public List<ezZone_i18n> ZoneLang { get; set; }
    }
}
