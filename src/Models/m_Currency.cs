namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_Currency
    {
        public System.Guid ID { get; set; }
        public string CurrencyCode { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public Nullable<bool> IsDelete { get; set; }
        /// <summary>
        /// Read only by CommonAction.CheckDeleteData ("ExchangeRateID = @0" when an exchange rate
        /// is deleted).
        /// </summary>
        public Nullable<System.Guid> ExchangeRateID { get; set; }
    }
}
