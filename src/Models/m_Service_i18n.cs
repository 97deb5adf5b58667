/*
 * Holds the Title and Description of one service for one LangCode, linked through the nullable
 * ServiceID to m_Service.
 */
namespace WebsiteProject.Models
{
    using System;
    
    public partial class m_Service_i18n
    {
        public System.Guid ID { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string LangCode { get; set; }
        public Nullable<System.Guid> ServiceID { get; set; }
        public Nullable<bool> IsDelete { get; set; }

        public virtual m_Service m_Service { get; set; }
    }
}
