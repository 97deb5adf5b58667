namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A city in the grid and the create/edit forms. Names and types follow m_City so ForceType
    /// copies between them; RegionCode is the region's code for the grid.
    /// </summary>
    public class ezCity
    {
        /// <summary>
        /// Create and Edit posts iterate the translations, so a form without rows still binds an
        /// empty list.
        /// </summary>
        public ezCity()
        {
            this.CityLang = new List<ezCity_i18n>();
        }

        public System.Guid ID { get; set; }
        public string Code { get; set; }
        public string RegionCode { get; set; }
        public Nullable<System.Guid> RegionID { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public List<ezCity_i18n> CityLang { get; set; }
    }
}
