/*
 * One voucher code under a voucher, linked by the nullable VoucherID, with flags and creation
 * stamps only. Nothing in this class makes VoucherCode unique.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_VoucherDetail
    {
        public System.Guid ID { get; set; }
        public Nullable<System.Guid> VoucherID { get; set; }
        public string VoucherCode { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public Nullable<bool> IsDelete { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
    }
}
