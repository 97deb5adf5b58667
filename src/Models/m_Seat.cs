/*
 * Record of a seat, with its code, number, status and type kept as free strings. It points to a
 * zone both through ZoneID and through the m_Zone reference, and carries flags and created/updated
 * stamps.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_Seat
    {
        public System.Guid ID { get; set; }
        public string SeatCode { get; set; }
        public string SeatNumber { get; set; }
        public string Status { get; set; }
        public string SeatType { get; set; }
        public Nullable<System.Guid> ZoneID { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public Nullable<bool> IsDelete { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        /// <summary>
        /// These are spelled UpdateBy and UpdateDate here, not UpdatedBy and UpdatedDate as in most
        /// records, so shared code must name them separately.
        /// </summary>
        public string UpdateBy { get; set; }
        public Nullable<System.DateTime> UpdateDate { get; set; }

        public virtual m_Zone m_Zone { get; set; }
    }
}
