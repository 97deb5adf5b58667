/*
 * Holds a site's text for one LangCode: Address, City, Country, Location, Title and Description.
 * City here is free text and separate from the CityID key on m_Site.
 */
namespace WebsiteProject.Models
{
    using System;
    
    public partial class m_Site_i18n
    {
        public System.Guid ID { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string Country { get; set; }

        public string Description { get; set; }

        public string LangCode { get; set; }

        public string Location { get; set; }

        public string Title { get; set; }
        public Nullable<System.Guid> SiteID { get; set; }
        public Nullable<bool> IsDelete { get; set; }

        public virtual m_Site m_Site { get; set; }
    }
}
