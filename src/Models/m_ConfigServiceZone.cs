/*
 * Links a service to a zone by ServiceID and ZoneID, with Inactive and IsDelete flags. Only the
 * zone side has a navigation property.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_ConfigServiceZone
    {
        public System.Guid ID { get; set; }
        public Nullable<System.Guid> ServiceID { get; set; }
        public Nullable<System.Guid> ZoneID { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public Nullable<bool> IsDelete { get; set; }

        public virtual m_Zone m_Zone { get; set; }
    }
}
