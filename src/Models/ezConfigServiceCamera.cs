namespace WebsiteProject.Models
{
    using System;

    /// <summary>
    /// One row of the service-camera grid: the service code and the camera URL. The export
    /// writes these properties as its columns, in this order.
    /// </summary>
    public class ezConfigServiceCamera
    {
        public System.Guid ID { get; set; }
        public string Service { get; set; }
        public string Camera { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
    }
}
