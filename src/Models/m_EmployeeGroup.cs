/*
 * Holds an employee group's name with Inactive and IsDelete flags; m_Employee refers to it by
 * EmployeeGroupID.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_EmployeeGroup
    {
        public System.Guid ID { get; set; }
        public string Name { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public Nullable<bool> IsDelete { get; set; }
    }
}
