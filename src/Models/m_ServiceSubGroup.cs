/*
 * Holds a sub-group of services with a SubGroupCode and a nullable Sequence. The constructor
 * starts the sets of services and per-language texts empty, so related rows can be added at once.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_ServiceSubGroup
    {

        public m_ServiceSubGroup()
        {
            this.m_Service = new HashSet<m_Service>();
            this.m_ServiceSubGroup_i18n = new HashSet<m_ServiceSubGroup_i18n>();
        }

        public System.Guid ID { get; set; }
        /// <summary>
        /// ServiceGroupID and SiteID are both nullable, so a sub-group may exist without a group;
        /// read m_ServiceGroup with a null check.
        /// </summary>
        public Nullable<System.Guid> ServiceGroupID { get; set; }
        public string SubGroupCode { get; set; }
        public Nullable<int> Sequence { get; set; }
        public Nullable<System.Guid> SiteID { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<bool> IsDelete { get; set; }
    
        public virtual ICollection<m_Service> m_Service { get; set; }
        public virtual m_ServiceGroup m_ServiceGroup { get; set; }
        public virtual ICollection<m_ServiceSubGroup_i18n> m_ServiceSubGroup_i18n { get; set; }
    }
}
