namespace WebsiteProject.Models
{
    using System;

    /// <summary>
    /// One zone of a service allocation: ID is the zone's ID.
    /// </summary>
    public class ezServiceAllocatedDetail
    {
        public System.Guid ID { get; set; }
        public Nullable<decimal> Rate { get; set; }
        public string Zone { get; set; }
    }
}
