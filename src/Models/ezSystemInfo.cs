/*
 * Carries one key–value setting for display, with its description, two nullable flags and its
 * audit fields.
 */
namespace WebsiteProject.Models
{
    using System;

    /// <summary>
    /// One row of the system-info grid.
    /// </summary>
    public class ezSystemInfo
    {
        public System.Guid ID { get; set; }
        public string KeyName { get; set; }
        public string KeyValue { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Status and IsAllowEdit are nullable bools, so each can be unset as well as true or
        /// false.
        /// </summary>
        public Nullable<bool> Status { get; set; }
        public Nullable<bool> IsAllowEdit { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
    }
}
