/*
 * Holds one rule's display values for the grid; per CommonData.SERVICE_GENERATE_TYPE, Type decides
 * whether Rate or UDFFunction applies.
 */
namespace WebsiteProject.Models
{
    using System;

    /// <summary>
    /// A service-generation rule in the grid; Service and OriginService are the joined titles.
    /// </summary>
    public class ezServiceGenerate
    {
        public System.Guid ID { get; set; }
        public string Service { get; set; }
        public string OriginService { get; set; }
        public string Type { get; set; }
        public Nullable<decimal> Rate { get; set; }
        public string UDFFunction { get; set; }
        /// <summary>
        /// Not nullable, so an unset RateOrder reads 0, outside CommonData.RATE_ORDER's values 1 to
        /// 5.
        /// </summary>
        public int RateOrder { get; set; }
        public string CalculationType { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
    }
}
