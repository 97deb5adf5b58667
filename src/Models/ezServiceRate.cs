namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    using WebsiteProject.Models.Editors;

    /// <summary>
    /// A service rate in the grid, the export and the create/edit forms. Names and types follow
    /// m_ServiceRate so ForceType copies between them.
    /// </summary>
    public class ezServiceRate
    {
        /// <summary>
        /// Edit posts iterate both lists, so a form without rows still binds empty lists.
        /// </summary>
        public ezServiceRate()
        {
            this.ServiceRateLang = new List<ezServiceRate_i18n>();
            this.Details = new List<ServicePackageModel>();
        }

        public System.Guid ID { get; set; }
        public string Title { get; set; }
        public Nullable<bool> IndexingRequire { get; set; }
        public decimal PriceFrom { get; set; }
        public string CurrencyCode { get; set; }
        public Nullable<decimal> PublicWeekendNetPrice { get; set; }
        public decimal PublicNetPrice { get; set; }
        public Nullable<bool> IncludedTaxes { get; set; }
        public Nullable<int> SortIndex { get; set; }
        public string NotifyQueryDR { get; set; }
        public string PoolUnit { get; set; }
        public string DisplayObject { get; set; }
        public string DayOfWeek { get; set; }
        public System.DateTime EndDate { get; set; }
        public System.DateTime StartDate { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public List<ezServiceRate_i18n> ServiceRateLang { get; set; }
        public List<ServicePackageModel> Details { get; set; }
    }
}
