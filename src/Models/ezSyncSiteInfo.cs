namespace WebsiteProject.Models
{
    /// <summary>
    /// Named by m_SyncController.SyncFull, which builds an empty list of it and never reads it.
    /// </summary>
    public class ezSyncSiteInfo
    {
    }
}
