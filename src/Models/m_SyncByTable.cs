/*
 * Describes one table for syncing through its TableName, TableFK, TableSelect, GroupBy,
 * Description and IsHaveSiteID flag. It holds a set of m_SyncByTableRef rows, which the
 * constructor starts empty.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_SyncByTable
    {

        public m_SyncByTable()
        {
            this.m_SyncByTableRef = new HashSet<m_SyncByTableRef>();
        }

        public System.Guid ID { get; set; }
        /// <summary>
        /// Seq is nullable, and Comparer&lt;int?&gt;.Default treats null as smallest, so an
        /// ascending sort on Seq puts rows without a value first.
        /// </summary>
        public Nullable<int> Seq { get; set; }
        public string TableName { get; set; }
        public string TableFK { get; set; }
        public string TableSelect { get; set; }
        public string Description { get; set; }
        public Nullable<bool> IsHaveSiteID { get; set; }
        public string GroupBy { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<bool> IsDelete { get; set; }

        public virtual ICollection<m_SyncByTableRef> m_SyncByTableRef { get; set; }
    }
}
