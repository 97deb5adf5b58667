/*
 * Plain record of a rate between two currencies, which are held both as the nullable Guids
 * FromCode and ToCode and as two m_Currency references. Nothing here keeps the Guids and the
 * references in step.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_ExchangeRate
    {
        public System.Guid ID { get; set; }
        public Nullable<System.Guid> FromCode { get; set; }
        public Nullable<System.Guid> ToCode { get; set; }
        /// <summary>
        /// A null rate means none is set; decimal? arithmetic with null gives null, so callers that
        /// multiply by Rate must check HasValue first.
        /// </summary>
        public Nullable<decimal> Rate { get; set; }
        public Nullable<bool> IsDelete { get; set; }

        /// <summary>
        /// m_Currency is the from-currency (FromCode), m_Currency1 the to-currency (ToCode).
        /// </summary>
        public virtual m_Currency m_Currency { get; set; }
        public virtual m_Currency m_Currency1 { get; set; }
    }
}
