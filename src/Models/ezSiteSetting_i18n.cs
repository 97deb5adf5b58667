namespace WebsiteProject.Models
{
    using System;

    /// <summary>
    /// One language's site and payment policies of a site setting (stored as SitePolicy and
    /// PaymentPolicy). The policies are HTML, so the form may post markup for them.
    /// </summary>
    public class ezSiteSetting_i18n
    {
        public System.Guid ID { get; set; }
        public Nullable<System.Guid> SiteSettingID { get; set; }
        public string LangCode { get; set; }
        [System.Web.Mvc.AllowHtml]
        public string SitePolicyHtml { get; set; }
        [System.Web.Mvc.AllowHtml]
        public string PaymentPolicyHtml { get; set; }
    }
}
