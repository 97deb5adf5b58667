namespace WebsiteProject.Models
{
    using System;

    /// <summary>
    /// One row of the seat grid. The audit names follow m_Seat (UpdateBy, UpdateDate).
    /// </summary>
    public class ezSeat
    {
        public System.Guid ID { get; set; }
        public string SeatCode { get; set; }
        public string SeatNumber { get; set; }
        public string Status { get; set; }
        public string SeatType { get; set; }
        public string ZoneCode { get; set; }
        public string SiteCode { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdateBy { get; set; }
        public Nullable<System.DateTime> UpdateDate { get; set; }
    }
}
