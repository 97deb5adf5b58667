namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A service allocation in the grid and the forms; Detail holds one row per zone.
    /// </summary>
    public class ezServiceAllocated
    {
        public System.Guid ID { get; set; }
        public string Zone { get; set; }
        public string Service { get; set; }
        public Nullable<decimal> Rate { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<System.Guid> ServiceID { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public List<ezServiceAllocatedDetail> Detail { get; set; }
    }
}
