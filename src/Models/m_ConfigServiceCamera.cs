/*
 * Links one service to one camera by ServiceID and CameraID, with matching navigation properties,
 * Inactive and IsDelete flags, and audit fields.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_ConfigServiceCamera
    {
        public System.Guid ID { get; set; }
        public Nullable<System.Guid> ServiceID { get; set; }
        public Nullable<System.Guid> CameraID { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public Nullable<bool> IsDelete { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }

        /// <summary>
        /// Both navigation properties are virtual and sit beside the key fields rather than
        /// replacing them.
        /// </summary>
        public virtual m_Service m_Service { get; set; }
        public virtual m_Camera m_Camera { get; set; }
    }
}
