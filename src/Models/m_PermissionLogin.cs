/*
 * Login account record that has no Guid ID, so UserName is its only identifying field. It holds a
 * password, a display name, cashier and admin flags, a must-change-password flag and the last
 * login time, and every flag is nullable.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_PermissionLogin
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Fullname { get; set; }
        public Nullable<bool> IsCashier { get; set; }
        public Nullable<bool> IsAdmin { get; set; }
        public Nullable<bool> NeedChangePassword { get; set; }
        public string Img { get; set; }
        public Nullable<System.DateTime> LastLogin { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public Nullable<bool> IsDelete { get; set; }
    }
}
