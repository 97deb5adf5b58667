/*
 * Carries one language entry: its LangCode, the currency shown with it, a title and an image URL,
 * plus its creation and update audit fields.
 */
namespace WebsiteProject.Models
{
    using System;

    /// <summary>
    /// One row of the language grid.
    /// </summary>
    public class ezLanguage
    {
        public System.Guid ID { get; set; }
        public string LangCode { get; set; }
        public string Currency { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// ImgURL is a plain string, and its format is not checked here.
        /// </summary>
        public string ImgURL { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
    }
}
