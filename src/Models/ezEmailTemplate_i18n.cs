namespace WebsiteProject.Models
{
    using System;

    /// <summary>
    /// One language's title, description and body of an e-mail template; ID is null for a
    /// language not stored yet.
    /// </summary>
    public class ezEmailTemplate_i18n
    {
        public Nullable<System.Guid> ID { get; set; }
        public Nullable<System.Guid> EmailTemplateID { get; set; }
        public string LangCode { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Body { get; set; }
    }
}
