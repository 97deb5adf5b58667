/*
 * Links a user name to a site through SiteID and an inactive flag; m_Site is set apart from
 * SiteID.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_PermissionLoginSite
    {
        public string Username { get; set; }
        public System.Guid SiteID { get; set; }
        public Nullable<bool> Inactive { get; set; }

        public virtual m_Site m_Site { get; set; }
    }
}
