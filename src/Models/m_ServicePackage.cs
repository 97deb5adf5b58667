/*
 * Joins a service to a service rate with a UnitQuantity and a UnitPrice. m_ServiceRate has no
 * ServiceID property, so rows of this class are what link rates to services. Both numbers are
 * nullable, so UnitQuantity * UnitPrice is null when either one is null.
 */
namespace WebsiteProject.Models
{
    using System;
    
    public partial class m_ServicePackage
    {
        public System.Guid ID { get; set; }
        public Nullable<System.Guid> ServiceID { get; set; }
        public Nullable<System.Guid> ServiceRateID { get; set; }
        public Nullable<int> UnitQuantity { get; set; }
        public Nullable<decimal> UnitPrice { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<bool> IsDelete { get; set; }
    
        public virtual m_Service m_Service { get; set; }
        public virtual m_ServiceRate m_ServiceRate { get; set; }
    }
}
