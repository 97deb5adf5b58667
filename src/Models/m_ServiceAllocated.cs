/*
 * Links one service to one zone with a decimal Rate, through the nullable ServiceID and ZoneID
 * keys and their m_Service and m_Zone references, plus the same Inactive, IsDelete and audit
 * fields as the other models.
 */
namespace WebsiteProject.Models
{
    using System;
    
    public partial class m_ServiceAllocated
    {
        public System.Guid ID { get; set; }
        public Nullable<System.Guid> ServiceID { get; set; }
        public Nullable<System.Guid> ZoneID { get; set; }
        public Nullable<decimal> Rate { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<bool> IsDelete { get; set; }
    
        public virtual m_Service m_Service { get; set; }
        public virtual m_Zone m_Zone { get; set; }
    }
}
