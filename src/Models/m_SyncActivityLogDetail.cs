/*
 * Records one row of a sync log: its TableName, a DataID held as a string rather than a Guid, and
 * a nullable Status, linked through SyncActivityLogID to m_SyncActivityLog.
 */
namespace WebsiteProject.Models
{
    using System;
    
    public partial class m_SyncActivityLogDetail
    {
        public System.Guid ID { get; set; }
        public Nullable<System.Guid> SyncActivityLogID { get; set; }
        public string TableName { get; set; }
        public string DataID { get; set; }
        public Nullable<bool> Status { get; set; }
        public Nullable<bool> IsDelete { get; set; }
    
        public virtual m_SyncActivityLog m_SyncActivityLog { get; set; }
    }
}
