/*
 * Records an activity for one TableName and TableID at a site, with an ActivityDate and an
 * ActivityGroup Guid. It owns a set of m_SyncActivityLog rows, which the constructor starts empty
 * so entries can be added at once.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_SyncActivityLastLog
    {

        public m_SyncActivityLastLog()
        {
            this.m_SyncActivityLog = new HashSet<m_SyncActivityLog>();
        }

        public System.Guid ID { get; set; }
        public string TableName { get; set; }
        public Nullable<System.Guid> TableID { get; set; }
        public Nullable<System.Guid> SiteID { get; set; }
        public Nullable<System.DateTime> ActivityDate { get; set; }
        public Nullable<System.Guid> ActivityGroup { get; set; }
        public Nullable<bool> IsDelete { get; set; }
    
        public virtual ICollection<m_SyncActivityLog> m_SyncActivityLog { get; set; }
    }
}
