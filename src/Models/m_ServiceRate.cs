/*
 * Holds one rate with its prices, currency, date window, weekday text, sort index and image. It
 * links to promotion links, packages, per-day rates, booking locks and translations, and the
 * constructor starts all five of those collections empty. The class has no service key, so
 * services reach a rate through m_ServicePackage rows.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_ServiceRate
    {

        public m_ServiceRate()
        {
            this.m_PromotionLink = new HashSet<m_PromotionLink>();
            this.m_ServicePackage = new HashSet<m_ServicePackage>();
            this.m_ServiceRateDaily = new HashSet<m_ServiceRateDaily>();
            this.BookingLocks = new HashSet<BookingLock>();
            this.m_ServiceRate_i18n = new HashSet<m_ServiceRate_i18n>();
        }

        public System.Guid ID { get; set; }
        public Nullable<bool> IndexingRequire { get; set; }
        /// <summary>
        /// PriceFrom and PublicNetPrice are non-nullable decimals and read as 0 until set.
        /// PublicWeekendNetPrice is nullable, so a null there is distinct from a weekend price of
        /// 0.
        /// </summary>
        public decimal PriceFrom { get; set; }
        public string CurrencyCode { get; set; }

        public Nullable<decimal> PublicWeekendNetPrice { get; set; }
        public decimal PublicNetPrice { get; set; }

        public Nullable<bool> IncludedTaxes { get; set; }
        public Nullable<int> SortIndex { get; set; }
        public string NotifyQueryDR { get; set; }
        public string PoolUnit { get; set; }

        public string DisplayObject { get; set; }

        /// <summary>
        /// DayOfWeek is a free string, not the System.DayOfWeek enum, so its format is whatever
        /// writers store. StartDate and EndDate are non-nullable and read as DateTime.MinValue when
        /// never assigned.
        /// </summary>
        public string DayOfWeek { get; set; }

        public System.DateTime EndDate { get; set; }

        public System.DateTime StartDate { get; set; }
        public Nullable<System.Guid> SiteID { get; set; }
        /// <summary>
        /// Image holds raw bytes, and ImageType is a separate string beside it; either one can be
        /// null.
        /// </summary>
        public byte[] Image { get; set; }
        public string ImageType { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<bool> IsDelete { get; set; }

        public virtual ICollection<m_PromotionLink> m_PromotionLink { get; set; }
        public virtual ICollection<m_ServicePackage> m_ServicePackage { get; set; }
        public virtual ICollection<m_ServiceRateDaily> m_ServiceRateDaily { get; set; }
        public virtual ICollection<BookingLock> BookingLocks { get; set; }
        public virtual ICollection<m_ServiceRate_i18n> m_ServiceRate_i18n { get; set; }
    }
}
