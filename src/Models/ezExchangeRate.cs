namespace WebsiteProject.Models
{
    using System;

    /// <summary>
    /// An exchange rate in the grid and the export (every property is a sheet column):
    /// CurCode is the from-currency code, CurCode1 the to-currency code.
    /// </summary>
    public class ezExchangeRate
    {
        public System.Guid ID { get; set; }
        public string CurCode { get; set; }
        public string CurCode1 { get; set; }
        public Nullable<decimal> Rate { get; set; }
    }
}
