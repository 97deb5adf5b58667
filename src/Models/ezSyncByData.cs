namespace WebsiteProject.Models
{
    /// <summary>
    /// One row of a sync table's stored TableSelect query, offered for a detail sync; the query's
    /// column names are the property names. ID is the row key sent back as SyncData; Name is what the
    /// page shows of the row.
    /// </summary>
    public class ezSyncByData
    {
        public System.Guid ID { get; set; }
        public string Name { get; set; }
    }
}
