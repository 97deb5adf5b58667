namespace WebsiteProject.Models
{
    using System;

    /// <summary>
    /// One row of the card reader grid; TypeStr is the display name of the reader's Type code.
    /// </summary>
    public class ezCardReader
    {
        public System.Guid ID { get; set; }
        public string CardReader { get; set; }
        public string TypeStr { get; set; }
        public Nullable<int> Length { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
    }
}
