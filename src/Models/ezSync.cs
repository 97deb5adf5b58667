namespace WebsiteProject.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// Model of the sync page: the active sites to pick from.
    /// </summary>
    public class ezSync
    {
        public ezSync()
        {
            this.SiteList = new List<ezSyncSite>();
        }

        public List<ezSyncSite> SiteList { get; set; }
    }
}
