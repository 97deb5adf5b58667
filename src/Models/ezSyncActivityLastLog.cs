namespace WebsiteProject.Models
{
    using System;

    /// <summary>
    /// One sync run per site in the history grid, read by SqlQuery: the property names are the
    /// query's column names. TableList holds the run's table names joined by ", ".
    /// </summary>
    public class ezSyncActivityLastLog
    {
        public Nullable<System.Guid> ActivityGroup { get; set; }
        public Nullable<System.DateTime> ActivityDate { get; set; }
        public string SiteCode { get; set; }
        public Nullable<System.Guid> SiteID { get; set; }
        public string TableList { get; set; }
    }
}
