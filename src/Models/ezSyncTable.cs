namespace WebsiteProject.Models
{
    using System;

    /// <summary>
    /// A sync table definition offered on the sync page.
    /// </summary>
    public class ezSyncTable
    {
        public System.Guid ID { get; set; }
        public string TableName { get; set; }
        public string Description { get; set; }
        public Nullable<int> Seq { get; set; }
        public bool IsSelected { get; set; }
    }
}
