namespace WebsiteProject.Models
{
    using System;

    /// <summary>
    /// One row of the computer show-image grid. The export writes these properties as its
    /// columns, in this order.
    /// </summary>
    public class ezComputerShowImage
    {
        public System.Guid ID { get; set; }
        public string OriginComputer { get; set; }
        public string Computer { get; set; }
        public string ComputerName { get; set; }
        public Nullable<int> PictureIndex { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
    }
}
