/*
 * Pairs a user name with a group Guid; the record has no key field of its own.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_PermissionLoginGroup
    {
        public string UserName { get; set; }
        public System.Guid GroupID { get; set; }
    }
}
