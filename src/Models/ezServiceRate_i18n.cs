namespace WebsiteProject.Models
{
    using System;

    /// <summary>
    /// One language row of a service rate in the create/edit forms.
    /// </summary>
    public class ezServiceRate_i18n
    {
        public Nullable<System.Guid> ID { get; set; }
        public string Description { get; set; }
        public string LangCode { get; set; }
        public string Title { get; set; }
        public Nullable<System.Guid> ServiceRateID { get; set; }
    }
}
