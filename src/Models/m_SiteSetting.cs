/*
 * Holds settings that any number of sites can share through m_Site.SiteSettingID: opening time,
 * notification e-mails, distances and minutes to the airport and centre, a currency and a Weekend
 * string. The constructor starts the site and translation sets empty. The class has IsDelete but
 * no Inactive or audit fields.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_SiteSetting
    {

        public m_SiteSetting()
        {
            this.m_Site = new HashSet<m_Site>();
            this.m_SiteSetting_i18n = new HashSet<m_SiteSetting_i18n>();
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
        public Nullable<bool> IsDelete { get; set; }
    
        public virtual ICollection<m_Site> m_Site { get; set; }
        public virtual ICollection<m_SiteSetting_i18n> m_SiteSetting_i18n { get; set; }
    }
}
