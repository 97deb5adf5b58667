/*
 * Binds a payment gateway, through PaymentGatewayID and m_PaymentGateway, to a site setting, and
 * holds a set of m_PaymentSetting rows that the constructor starts empty. It carries a
 * SiteSettingID key and a reference typed m_Site, which pairs with the m_Site.m_SiteSettingGateway
 * set.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_SiteSettingGateway
    {

        public m_SiteSettingGateway()
        {
            this.m_PaymentSetting = new HashSet<m_PaymentSetting>();
        }

        public System.Guid ID { get; set; }
        public Nullable<System.Guid> SiteSettingID { get; set; }
        public Nullable<System.Guid> PaymentGatewayID { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public Nullable<bool> IsDelete { get; set; }
    
        public virtual m_PaymentGateway m_PaymentGateway { get; set; }
        public virtual ICollection<m_PaymentSetting> m_PaymentSetting { get; set; }
        public virtual m_Site m_Site { get; set; }
    }
}
