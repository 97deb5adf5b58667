/*
 * Ties a profile to a service through the nullable ProfileID and ServiceID, and also holds both as
 * reference objects, which the class does not keep in step with the Guids.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_ProfilePaymentMethod
    {
        public System.Guid ID { get; set; }
        public Nullable<System.Guid> ServiceID { get; set; }
        public Nullable<System.Guid> ProfileID { get; set; }
        public Nullable<bool> IsDelete { get; set; }

        public virtual m_Service m_Service { get; set; }
        public virtual m_Profile m_Profile { get; set; }
    }
}
