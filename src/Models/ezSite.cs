namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A site in the grid and the create/edit/details forms. Names and types follow m_Site so
    /// ForceType copies between them; Ward, District and City are the "/"-joined display names.
    /// </summary>
    public class ezSite
    {
        /// <summary>
        /// Create iterates SiteLang after binding, so a form without language rows binds an empty list.
        /// </summary>
        public ezSite()
        {
            this.SiteLang = new List<ezSite_i18n>();
        }

        public System.Guid ID { get; set; }
        public string SiteCode { get; set; }
        public string Email { get; set; }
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
        public string Ward { get; set; }
        public string District { get; set; }
        public string City { get; set; }
        public string ServerName { get; set; }
        public string DatabaseName { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<System.Guid> WardID { get; set; }
        public Nullable<System.Guid> DistrictID { get; set; }
        public Nullable<System.Guid> CityID { get; set; }
        public List<ezSite_i18n> SiteLang { get; set; }
    }
}
