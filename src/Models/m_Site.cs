/*
 * Holds one site: contact details, coordinates, ranking, counters, price-from and currency,
 * location keys, server and database login strings, and company names. It has collections of
 * bookings, bank accounts, cancellation and deposit rules, e-mail templates, login permissions,
 * services, translations and gateway settings. The constructor starts all nine collections empty
 * so they can be filled at once. The single references m_SiteSetting and m_Ward stay null until
 * assigned. Shared settings come through SiteSettingID and m_SiteSetting, and one m_SiteSetting
 * can hold many sites.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_Site
    {

        public m_Site()
        {
            this.Bookings = new HashSet<Booking>();
            this.m_BankAccount = new HashSet<m_BankAccount>();
            this.m_CancellationRule = new HashSet<m_CancellationRule>();
            this.m_DepositRule = new HashSet<m_DepositRule>();
            this.m_EmailTemplate = new HashSet<m_EmailTemplate>();
            this.m_PermissionLoginSite = new HashSet<m_PermissionLoginSite>();
            this.m_Service = new HashSet<m_Service>();
            this.m_Site_i18n = new HashSet<m_Site_i18n>();
            this.m_SiteSettingGateway = new HashSet<m_SiteSettingGateway>();
        }

        public System.Guid ID { get; set; }
        public string SiteCode { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// FeaturedBoosts, Lat, Lng, StarRanking and PriceFrom are non-nullable, so an unset value
        /// reads as 0. BookingCount and ViewCount are nullable, so an increment must treat null as
        /// 0 first, because null + 1 stays null.
        /// </summary>
        public int FeaturedBoosts { get; set; }
        public string Hotline { get; set; }
        public decimal Lat { get; set; }
        public decimal Lng { get; set; }
        public string LogoUrl { get; set; }
        public string PhoneNum { get; set; }
        public decimal StarRanking { get; set; }
        public Nullable<System.Guid> SiteSettingID { get; set; }
        public Nullable<int> BookingCount { get; set; }
        public Nullable<int> ViewCount { get; set; }
        public Nullable<System.DateTime> LastBookingCreated { get; set; }
        public decimal PriceFrom { get; set; }
        public string CurrencyCode { get; set; }
        public string OtherRefLink1 { get; set; }
        public string OtherRefLink2 { get; set; }
        public string SaleContacts { get; set; }
        public string SalePhoneNums { get; set; }
        /// <summary>
        /// WardID, DistrictID and CityID are three separate keys, but only the ward has a
        /// navigation property here; a district or city has to be looked up by its Guid.
        /// </summary>
        public Nullable<System.Guid> WardID { get; set; }
        public Nullable<System.Guid> DistrictID { get; set; }
        public Nullable<System.Guid> CityID { get; set; }
        public string ServerName { get; set; }
        public string DatabaseName { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<bool> IsDelete { get; set; }

        public string ShortName { get; set; }
        public string CompanyName { get; set; }
        public string BusinessType { get; set; }
        public string GroupStar { get; set; }
    
        public virtual ICollection<Booking> Bookings { get; set; }
        public virtual ICollection<m_BankAccount> m_BankAccount { get; set; }
        public virtual ICollection<m_CancellationRule> m_CancellationRule { get; set; }
        public virtual ICollection<m_DepositRule> m_DepositRule { get; set; }
        public virtual ICollection<m_EmailTemplate> m_EmailTemplate { get; set; }
        public virtual ICollection<m_PermissionLoginSite> m_PermissionLoginSite { get; set; }
        public virtual ICollection<m_Service> m_Service { get; set; }
        public virtual ICollection<m_Site_i18n> m_Site_i18n { get; set; }
        public virtual m_SiteSetting m_SiteSetting { get; set; }
        public virtual m_Ward m_Ward { get; set; }
        /// <summary>
        /// Each m_SiteSettingGateway row refers back to its site through its own m_Site property
        /// and carries a PaymentGatewayID.
        /// </summary>
        public virtual ICollection<m_SiteSettingGateway> m_SiteSettingGateway { get; set; }
    }
}
