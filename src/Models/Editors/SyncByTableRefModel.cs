namespace WebsiteProject.Models.Editors
{
    using System;

    /// <summary>
    /// One related-table row (table, join, where, order) of a sync table definition in the
    /// create/edit forms.
    /// </summary>
    public class SyncByTableRefModel
    {
        public Nullable<System.Guid> ID { get; set; }
        public Nullable<System.Guid> SyncByTableID { get; set; }
        public string TableName { get; set; }
        public string JoinPart { get; set; }
        public string WherePart { get; set; }
        public int Seq { get; set; }
    }
}
