namespace WebsiteProject.Models
{
    using System;

    /// <summary>
    /// One queued sync item and its status, as polled by the sync page; SiteName holds the
    /// site code.
    /// </summary>
    public class ezSyncActivityLog
    {
        public Nullable<System.Guid> TableID { get; set; }
        public string TableName { get; set; }
        public string Status { get; set; }
        public string SiteName { get; set; }
    }
}
