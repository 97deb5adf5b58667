/*
 * Holds one session by ID, with nullable start and end times, the site code and the user who
 * created it.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class Session
    {
        public System.Guid ID { get; set; }
        public Nullable<System.DateTime> StartTime { get; set; }
        public Nullable<System.DateTime> EndTime { get; set; }
        public string SiteCode { get; set; }
        public string CreatedBy { get; set; }
    }
}
