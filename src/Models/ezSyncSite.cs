namespace WebsiteProject.Models
{
    /// <summary>
    /// An active site on the sync page; SiteName is its "vi" title.
    /// </summary>
    public class ezSyncSite
    {
        public System.Guid SiteID { get; set; }
        public string SiteName { get; set; }
        public bool IsSelected { get; set; }
    }
}
