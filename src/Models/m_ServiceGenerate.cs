/*
 * Ties a service to another service with a Type, a nullable decimal Rate, a UDFFunction string and
 * a CalculationType. Unlike most fields in the class, RateOrder is a non-nullable int.
 */
namespace WebsiteProject.Models
{
    using System;
    
    public partial class m_ServiceGenerate
    {
        public System.Guid ID { get; set; }
        public Nullable<System.Guid> ServiceID { get; set; }
        public string Type { get; set; }
        public Nullable<decimal> Rate { get; set; }
        public string UDFFunction { get; set; }
        public Nullable<System.Guid> OriginServiceID { get; set; }
        public int RateOrder { get; set; }
        public string CalculationType { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<bool> IsDelete { get; set; }
    
        public virtual m_Service m_Service { get; set; }
        /// <summary>
        /// This is the second m_Service reference, beside m_Service. The class has two keys,
        /// ServiceID and OriginServiceID, and m_Service keeps its back-links in two sets,
        /// m_ServiceGenerate and m_ServiceGenerate1.
        /// </summary>
        public virtual m_Service m_Service1 { get; set; }
    }
}
