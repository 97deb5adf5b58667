/*
 * Gives a promotion's title in one language; the record is tied to the promotion by the nullable
 * PromotionID and picked by LangCode.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_Promotion_i18n
    {
        public System.Guid ID { get; set; }
        public Nullable<System.Guid> PromotionID { get; set; }
        public string LangCode { get; set; }
        public string Title { get; set; }
    }
}
