/*
 * Holds the Title and Description of one service sub-group for one LangCode, linked through the
 * nullable ServiceSubGroupID to m_ServiceSubGroup.
 */
namespace WebsiteProject.Models
{
    using System;
    
    public partial class m_ServiceSubGroup_i18n
    {
        public System.Guid ID { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string LangCode { get; set; }
        public Nullable<System.Guid> ServiceSubGroupID { get; set; }
        public Nullable<bool> IsDelete { get; set; }
    
        public virtual m_ServiceSubGroup m_ServiceSubGroup { get; set; }
    }
}
