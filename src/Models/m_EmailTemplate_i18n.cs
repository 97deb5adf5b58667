/*
 * Holds a template's title, description and body in one language, tied to the template by
 * EmailTemplateID and to the language by LangCode.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_EmailTemplate_i18n
    {
        public System.Guid ID { get; set; }
        public Nullable<System.Guid> EmailTemplateID { get; set; }
        public string LangCode { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Body { get; set; }
        public Nullable<bool> IsDelete { get; set; }
    }
}
