namespace WebsiteProject.Models
{
    using System;

    /// <summary>
    /// A profile in a drop-down: ProfileCode holds "code # name # identity card".
    /// </summary>
    public class ezProfile
    {
        public System.Guid ID { get; set; }
        public string ProfileCode { get; set; }
    }
}
