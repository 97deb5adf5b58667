/*
 * Pairs a group Guid with a role Guid; neither is nullable, so an unset one reads as Guid.Empty.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_PermissionGroupRole
    {
        public System.Guid GroupID { get; set; }
        public System.Guid RoleID { get; set; }
    }
}
