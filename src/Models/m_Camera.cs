/*
 * Holds a camera's URL with nullable Inactive and IsDelete flags; m_ConfigServiceCamera links
 * cameras to services.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_Camera
    {
        public System.Guid ID { get; set; }
        public string URL { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public Nullable<bool> IsDelete { get; set; }
    }
}
