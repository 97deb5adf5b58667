namespace WebsiteProject.Models
{
    using System;

    /// <summary>
    /// One language's name and description of a city; ID is null for a language not stored yet.
    /// </summary>
    public class ezCity_i18n
    {
        public Nullable<System.Guid> ID { get; set; }
        public Nullable<System.Guid> CityID { get; set; }
        public string LangCode { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
