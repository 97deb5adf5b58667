namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A site setting in the grid and the create/edit forms. Names and types follow m_SiteSetting
    /// so ForceType copies between them.
    /// </summary>
    public class ezSiteSetting
    {
        /// <summary>
        /// Create and Edit iterate SiteSettingLang after binding, so a form without language rows
        /// binds an empty list.
        /// </summary>
        public ezSiteSetting()
        {
            this.SiteSettingLang = new List<ezSiteSetting_i18n>();
        }

        public System.Guid ID { get; set; }
        public string OpenTime { get; set; }
        public string InfoEmail { get; set; }
        public string NotifyBCCEmail { get; set; }
        public string NotifyCCEmail { get; set; }
        public Nullable<decimal> DistanceToAirport { get; set; }
        public Nullable<decimal> DistanceToCenter { get; set; }
        public Nullable<decimal> MinuteToAirPort { get; set; }
        public Nullable<decimal> MinuteToCenter { get; set; }
        public string CurrencyCode { get; set; }
        public string Weekend { get; set; }
        public List<ezSiteSetting_i18n> SiteSettingLang { get; set; }
    }
}
