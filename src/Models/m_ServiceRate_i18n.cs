/*
 * Holds the Title and Description of one service rate for one LangCode, linked through the
 * nullable ServiceRateID to m_ServiceRate.
 */
namespace WebsiteProject.Models
{
    using System;
    
    public partial class m_ServiceRate_i18n
    {
        public System.Guid ID { get; set; }
        public string Description { get; set; }
        public string LangCode { get; set; }
        public string Title { get; set; }
        public Nullable<System.Guid> ServiceRateID { get; set; }
        public Nullable<bool> IsDelete { get; set; }

        public virtual m_ServiceRate m_ServiceRate { get; set; }
    }
}
