namespace WebsiteProject.Models
{
    using System;

    /// <summary>
    /// One language's texts of a site; ID is Guid.Empty for a language not stored yet.
    /// </summary>
    public class ezSite_i18n
    {
        public System.Guid ID { get; set; }
        public Nullable<System.Guid> SiteID { get; set; }
        public string LangCode { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public string Location { get; set; }
    }
}
