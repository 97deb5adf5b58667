/*
 * Record of a payment gateway: a code, a logo URL, flags and created/updated stamps. It also holds
 * two child sets, one of per-language texts (m_PaymentGateway_i18n) and one of named parameters
 * (m_PaymentParameter).
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_PaymentGateway
    {
        public m_PaymentGateway()
        {
            // Both child sets start empty so callers can add to them at once without a null check.
            this.m_PaymentGateway_i18n = new HashSet<m_PaymentGateway_i18n>();
            this.m_PaymentParameter = new HashSet<m_PaymentParameter>();
        }

        public System.Guid ID { get; set; }
        public string PaymentCode { get; set; }
        public string LogoURL { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public Nullable<bool> IsDelete { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }

        public virtual ICollection<m_PaymentGateway_i18n> m_PaymentGateway_i18n { get; set; }
        public virtual ICollection<m_PaymentParameter> m_PaymentParameter { get; set; }
    }
}
