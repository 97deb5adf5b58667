namespace WebsiteProject.Models
{
    using System;

    /// <summary>
    /// A service in a drop-down: ServiceCode holds "code - title".
    /// </summary>
    public class ezService
    {
        public System.Guid ID { get; set; }
        public string ServiceCode { get; set; }
    }
}
