/*
 * Holds the Title and Description of one service group for one LangCode, linked through the
 * nullable ServiceGroupID to m_ServiceGroup.
 */
namespace WebsiteProject.Models
{
    using System;
    
    public partial class m_ServiceGroup_i18n
    {

        public System.Guid ID { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string LangCode { get; set; }
        public Nullable<System.Guid> ServiceGroupID { get; set; }
        public Nullable<bool> IsDelete { get; set; }

        public virtual m_ServiceGroup m_ServiceGroup { get; set; }
    }
}
