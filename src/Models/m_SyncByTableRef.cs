/*
 * Adds a related table to one m_SyncByTable entry through SyncByTableID, with WherePart and
 * JoinPart text and its own nullable Seq. The text parts are plain strings, and this class checks
 * none of their formats.
 */
namespace WebsiteProject.Models
{
    using System;
    
    public partial class m_SyncByTableRef
    {
        public System.Guid ID { get; set; }
        public Nullable<System.Guid> SyncByTableID { get; set; }
        public string TableName { get; set; }
        public string WherePart { get; set; }
        public string JoinPart { get; set; }
        public Nullable<int> Seq { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<bool> IsDelete { get; set; }

        public virtual m_SyncByTable m_SyncByTable { get; set; }
    }
}
