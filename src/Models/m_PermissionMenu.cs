/*
 * One menu entry with a name, URL, controller and sort order, tied to a role through the nullable
 * RoleID.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_PermissionMenu
    {
        public System.Guid ID { get; set; }
        /// <summary>
        /// ParentID refers to another entry by Guid, so entries can nest; a null value leaves the
        /// entry without a parent.
        /// </summary>
        public Nullable<System.Guid> ParentID { get; set; }
        public Nullable<System.Guid> RoleID { get; set; }
        public string Name { get; set; }
        public string Url { get; set; }
        public string Controller { get; set; }
        public Nullable<int> Sort { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public Nullable<bool> IsDelete { get; set; }
    }
}
