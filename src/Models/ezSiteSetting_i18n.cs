namespace WebsiteProject.Models
{
    using System;

    /// <summary>
    /// One language's site and payment policies of a site setting (stored as SitePolicy and
    /// PaymentPolicy).
    /// </summary>
    public class ezSiteSetting_i18n
    {
        public System.Guid ID { get; set; }
        public Nullable<System.Guid> SiteSettingID { get; set; }
        public string LangCode { get; set; }
        public string SitePolicyHtml { get; set; }
        public string PaymentPolicyHtml { get; set; }
    }
}
