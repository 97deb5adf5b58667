namespace WebsiteProject.Models
{
    using System;

    /// <summary>
    /// A daily rate in the grid and the export; ServiceRateTitile (sic) is the rate's "vi" title.
    /// </summary>
    public class ezServiceRateDaily
    {
        public System.Guid ID { get; set; }
        public string ServiceRateTitile { get; set; }
        public Nullable<System.DateTime> ApplyDate { get; set; }
        public bool IncludeTaxes { get; set; }
        public decimal NetPrice { get; set; }
        public int RateType { get; set; }
        public decimal SellPrice { get; set; }
        public byte IndexingRequire { get; set; }
        public Nullable<bool> StopSell { get; set; }
        public Nullable<bool> StopPromotion { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
    }
}
