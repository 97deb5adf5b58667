/*
 * Holds a group of services with a GroupCode, Type, nullable Sequence and optional SiteID. The
 * constructor starts the sets of services, per-language texts and sub-groups empty, so related
 * rows can be added straight away.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_ServiceGroup
    {

        public m_ServiceGroup()
        {
            this.m_Service = new HashSet<m_Service>();
            this.m_ServiceGroup_i18n = new HashSet<m_ServiceGroup_i18n>();
            this.m_ServiceSubGroup = new HashSet<m_ServiceSubGroup>();
        }

        public System.Guid ID { get; set; }
        public string GroupCode { get; set; }
        public string Type { get; set; }
        public Nullable<int> Sequence { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public Nullable<System.Guid> SiteID { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<bool> IsDelete { get; set; }
    
        public virtual ICollection<m_Service> m_Service { get; set; }
        public virtual ICollection<m_ServiceGroup_i18n> m_ServiceGroup_i18n { get; set; }
        /// <summary>
        /// m_ServiceSubGroup carries a ServiceGroupID and an m_ServiceGroup reference back to this
        /// class. A service carries its own ServiceGroupID and ServiceSubGroupID, so it can link to
        /// a group and to a sub-group at once.
        /// </summary>
        public virtual ICollection<m_ServiceSubGroup> m_ServiceSubGroup { get; set; }
    }
}
