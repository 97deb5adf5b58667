/*
 * Gives a payment gateway's title and description in one language; the record is tied to the
 * gateway by the nullable PaymentGatewayID and picked by LangCode.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_PaymentGateway_i18n
    {
        public System.Guid ID { get; set; }
        public Nullable<System.Guid> PaymentGatewayID { get; set; }
        public string LangCode { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public Nullable<bool> IsDelete { get; set; }
    }
}
