namespace WebsiteProject.Models
{
    using System;

    /// <summary>
    /// One language's title and description of a zone; ID is null for a language not stored yet.
    /// </summary>
    public class ezZone_i18n
    {
        public Nullable<System.Guid> ID { get; set; }
        public Nullable<System.Guid> ZoneID { get; set; }
        public string LangCode { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
    }
}
