/*
 * Record of one language option: a LangCode, a currency string, a title and an image URL, with
 * flags and created/updated stamps.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_Language
    {
        public System.Guid ID { get; set; }
        /// <summary>
        /// This is the same kind of string that the _i18n records keep in their own LangCode
        /// fields.
        /// </summary>
        public string LangCode { get; set; }
        public string Currency { get; set; }
        public string Title { get; set; }
        public string ImgURL { get; set; }
        public string CreatedBy { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<bool> IsDelete { get; set; }
    }
}
