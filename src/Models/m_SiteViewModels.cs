namespace WebsiteProject.Models
{
    /// <summary>
    /// Model of the second site list page (m_SiteController.m_SiteList); the grid data comes
    /// from DTm_SiteList.
    /// </summary>
    public class m_SiteViewModels
    {
        /// <summary>
        /// Fills the form's lists before the page is shown; the page needs none yet.
        /// </summary>
        public void UpdateFormModel()
        {
        }
    }
}
