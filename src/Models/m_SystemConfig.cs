/*
 * Stores one setting as a ConfigKey and ConfigValue string pair, with Inactive, IsDelete and audit
 * fields. Nothing in the class keeps keys unique, and readers must parse ConfigValue into any
 * other type themselves.
 */
namespace WebsiteProject.Models
{
    using System;
    
    public partial class m_SystemConfig
    {
        public System.Guid ID { get; set; }
        public string ConfigKey { get; set; }
        public string ConfigValue { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<bool> IsDelete { get; set; }
    }
}
