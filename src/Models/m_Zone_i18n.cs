/*
 * Gives a zone's title and description in one language; the record is tied to the zone by the
 * nullable ZoneID and picked by LangCode.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_Zone_i18n
    {
        public System.Guid ID { get; set; }
        public string Title { get; set; }
        public string LangCode { get; set; }
        public Nullable<System.Guid> ZoneID { get; set; }
        public string Description { get; set; }
        public Nullable<bool> IsDelete { get; set; }
    }
}
