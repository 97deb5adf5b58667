namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    using WebsiteProject.Models.Editors;

    /// <summary>
    /// A sync table definition in the grid and the create/edit forms, with its related-table rows
    /// in Details. Names and types follow m_SyncByTable so ForceType copies between them.
    /// </summary>
    public class ezSyncByTable
    {
        public System.Guid ID { get; set; }
        public string TableName { get; set; }
        public string Description { get; set; }
        public Nullable<bool> IsHaveSiteID { get; set; }
        public string GroupBy { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public string TableFK { get; set; }
        public string TableSelect { get; set; }
        public Nullable<int> Seq { get; set; }
        public IEnumerable<SyncByTableRefModel> Details { get; set; }
    }
}
