/*
 * Holds one service record as a class of settable properties: scalar columns, nullable Guid keys
 * for its site, group and sub-group, and navigation properties that link it to bookings, cards,
 * packages, allocations, daily quantities, promotion links and per-language texts. The constructor
 * starts every collection as an empty HashSet, so callers can add related rows at once. The single
 * references m_Site, m_ServiceGroup and m_ServiceSubGroup are not set by the constructor and stay
 * null until assigned. The class is partial, so it may have more members declared in another part.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_Service
    {

        /// <summary>
        /// Starts each of the fifteen collections as an empty HashSet, so Add and enumeration work
        /// on a new instance without null checks. HashSet.Add returns false and keeps a single copy
        /// when an element equal to one already in the set is added again.
        /// </summary>
        public m_Service()
        {
            this.BookingDetails = new HashSet<BookingDetail>();
            this.FreeOfChargeUsings = new HashSet<FreeOfChargeUsing>();
            this.m_AppSettings = new HashSet<m_AppSettings>();
            this.m_Card = new HashSet<m_Card>();
            this.m_ConfigServiceCamera = new HashSet<m_ConfigServiceCamera>();
            this.m_ConfigServiceZone = new HashSet<m_ConfigServiceZone>();
            this.m_FreeOfChargeService = new HashSet<m_FreeOfChargeService>();
            this.m_ProfilePaymentMethod = new HashSet<m_ProfilePaymentMethod>();
            this.m_PromotionLink = new HashSet<m_PromotionLink>();
            this.m_ServiceAllocated = new HashSet<m_ServiceAllocated>();
            this.m_ServiceGenerate = new HashSet<m_ServiceGenerate>();
            // This is a second set of the same element type. m_ServiceGenerate holds two m_Service
            // references, m_Service and m_Service1, so a service can be linked from either side,
            // and the two kinds of link are kept in separate sets.
            this.m_ServiceGenerate1 = new HashSet<m_ServiceGenerate>();
            this.m_ServicePackage = new HashSet<m_ServicePackage>();
            this.m_ServiceQuantityDaily = new HashSet<m_ServiceQuantityDaily>();
            this.m_Service_i18n = new HashSet<m_Service_i18n>();
        }

        public string TempName { get; set; }
        public System.Guid ID { get; set; }
        public string ServiceCode { get; set; }
        public string AdjustServiceCode { get; set; }
        /// <summary>
        /// SiteID, ServiceGroupID and ServiceSubGroupID are nullable, so a service may have no
        /// site, group or sub-group; read the matching navigation properties below with a null
        /// check.
        /// </summary>
        public Nullable<System.Guid> SiteID { get; set; }
        public Nullable<System.Guid> ServiceGroupID { get; set; }
        public Nullable<System.Guid> ServiceSubGroupID { get; set; }
        public string Type { get; set; }
        public string CardType { get; set; }
        public string ServiceType { get; set; }
        public Nullable<bool> IsGroup { get; set; }
        public Nullable<bool> IsCaptured { get; set; }
        public Nullable<bool> IsShownImage { get; set; }
        public Nullable<bool> IsDeposit { get; set; }
        public Nullable<bool> IsAR { get; set; }
        public string ARAccountNo { get; set; }
        /// <summary>
        /// These are per-channel quantity fields, with DailyQuantity and TotalQuantity after them.
        /// All are nullable, so null must be handled apart from 0 in sums: with lifted int
        /// arithmetic, 5 + null gives null, not 5.
        /// </summary>
        public Nullable<int> SaleQuantityPOS { get; set; }
        public Nullable<int> SaleQuantityB2C { get; set; }
        public Nullable<int> SaleQuantityB2B { get; set; }
        public Nullable<int> DailyQuantity { get; set; }
        public Nullable<int> TotalQuantity { get; set; }
        public Nullable<int> NumberOfExpirationDay { get; set; }
        public Nullable<bool> OnlineSale { get; set; }
        public Nullable<bool> OfflineSale { get; set; }
        public string ServiceFilter { get; set; }
        public Nullable<bool> SelectedSeat { get; set; }
        public Nullable<bool> IsSym { get; set; }
        public byte[] Image { get; set; }

        /// <summary>
        /// Inactive and IsDelete are separate nullable flags. A test such as IsDelete == false is
        /// false when the value is null, so rows never given a value drop out of that filter, while
        /// IsDelete != true keeps them.
        /// </summary>
        public Nullable<bool> Inactive { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<bool> IsDelete { get; set; }
        public string ZenvovanCode { get; set; }
    
        public virtual ICollection<BookingDetail> BookingDetails { get; set; }
        public virtual ICollection<FreeOfChargeUsing> FreeOfChargeUsings { get; set; }
        public virtual ICollection<m_AppSettings> m_AppSettings { get; set; }
        public virtual ICollection<m_Card> m_Card { get; set; }
        public virtual ICollection<m_ConfigServiceCamera> m_ConfigServiceCamera { get; set; }
        public virtual ICollection<m_ConfigServiceZone> m_ConfigServiceZone { get; set; }
        public virtual ICollection<m_FreeOfChargeService> m_FreeOfChargeService { get; set; }
        public virtual ICollection<m_ProfilePaymentMethod> m_ProfilePaymentMethod { get; set; }
        public virtual ICollection<m_PromotionLink> m_PromotionLink { get; set; }
        public virtual m_ServiceGroup m_ServiceGroup { get; set; }
        public virtual m_ServiceSubGroup m_ServiceSubGroup { get; set; }
        public virtual m_Site m_Site { get; set; }
        public virtual ICollection<m_ServiceAllocated> m_ServiceAllocated { get; set; }
        public virtual ICollection<m_ServiceGenerate> m_ServiceGenerate { get; set; }
        public virtual ICollection<m_ServiceGenerate> m_ServiceGenerate1 { get; set; }
        public virtual ICollection<m_ServicePackage> m_ServicePackage { get; set; }
        public virtual ICollection<m_ServiceQuantityDaily> m_ServiceQuantityDaily { get; set; }
        public virtual ICollection<m_Service_i18n> m_Service_i18n { get; set; }
    }
}
