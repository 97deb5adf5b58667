namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    using WebsiteProject.Models.Editors;

    /// <summary>
    /// A payment gateway in the grid and the create/edit forms, with its translations and
    /// parameter keys. Names and types follow m_PaymentGateway so ForceType copies between them.
    /// </summary>
    public class ezPaymentGateway
    {
        /// <summary>
        /// Create and Edit posts iterate both lists, so a form without rows still binds empty
        /// lists.
        /// </summary>
        public ezPaymentGateway()
        {
            this.PaymentGatewayLang = new List<ezPaymentGateway_i18n>();
            this.Details = new List<ParameterViewModel>();
        }

        public System.Guid ID { get; set; }
        public string PaymentCode { get; set; }
        public string LogoURL { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public List<ezPaymentGateway_i18n> PaymentGatewayLang { get; set; }
        public IEnumerable<ParameterViewModel> Details { get; set; }
    }
}
