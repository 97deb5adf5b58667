/*
 * Holds one district name in one language, tied to its district by DistrictID and to the language
 * by LangCode.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_District_i18n
    {
        public System.Guid ID { get; set; }
        public Nullable<System.Guid> DistrictID { get; set; }
        public string LangCode { get; set; }
        public string Name { get; set; }
    }
}
