/*
 * Holds a city's name and description in one language, tied to the city by CityID and to the
 * language by LangCode.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_City_i18n
    {
        public System.Guid ID { get; set; }
        public Nullable<System.Guid> CityID { get; set; }
        public string LangCode { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public Nullable<bool> IsDelete { get; set; }
    }
}
