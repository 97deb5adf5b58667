/*
 * Record of a profile holding a code, a name, an identity card number, a tax number and two
 * nullable flags; m_Member and m_ProfilePaymentMethod both reference it.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_Profile
    {
        public System.Guid ID { get; set; }
        public string ProfileCode { get; set; }
        public string Name { get; set; }
        public string IdentityCard { get; set; }
        public string TaxNo { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public Nullable<bool> IsDelete { get; set; }
    }
}
