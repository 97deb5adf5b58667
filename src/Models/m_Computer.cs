/*
 * Holds one computer: its name, the zone and computer type it belongs to by key, an IsACM flag,
 * and Inactive and IsDelete flags.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_Computer
    {
        public System.Guid ID { get; set; }
        public string Name { get; set; }
        public Nullable<System.Guid> ZoneID { get; set; }
        public Nullable<System.Guid> ComputerTypeID { get; set; }
        public Nullable<bool> IsACM { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public Nullable<bool> IsDelete { get; set; }
    }
}
