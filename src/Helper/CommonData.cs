using System;
using System.Collections.Generic;

namespace WebsiteProject.Helper
{
    /// <summary>
    /// Fixed lists for the drop-downs. Every list holds System.Tuple items: Item1 is the stored
    /// value, Item2 the text shown (SelectList reads both as properties).
    /// </summary>
    public static class CommonData
    {
        /// <summary>
        /// Day codes as stored, joined by ", ", in m_ServiceRate.DayOfWeek and m_SiteSetting.Weekend.
        /// </summary>
        public static readonly List<Tuple<string, string>> DAY_OF_WEEK = new List<Tuple<string, string>>
        {
            Tuple.Create("MON", "Thứ Hai"),
            Tuple.Create("TUE", "Thứ Ba"),
            Tuple.Create("WED", "Thứ Tư"),
            Tuple.Create("THU", "Thứ Năm"),
            Tuple.Create("FRI", "Thứ Sáu"),
            Tuple.Create("SAT", "Thứ Bảy"),
            Tuple.Create("SUN", "Chủ Nhật")
        };

        /// <summary>
        /// The DAY_OF_WEEK code of each System.DayOfWeek.
        /// </summary>
        public static readonly Dictionary<System.DayOfWeek, string> DAY_OF_WEEK_DICTIONARY = new Dictionary<System.DayOfWeek, string>
        {
            { System.DayOfWeek.Monday, "MON" },
            { System.DayOfWeek.Tuesday, "TUE" },
            { System.DayOfWeek.Wednesday, "WED" },
            { System.DayOfWeek.Thursday, "THU" },
            { System.DayOfWeek.Friday, "FRI" },
            { System.DayOfWeek.Saturday, "SAT" },
            { System.DayOfWeek.Sunday, "SUN" }
        };

        /// <summary>
        /// m_ServiceGenerate.RateOrder (int).
        /// </summary>
        public static readonly List<Tuple<int, string>> RATE_ORDER = new List<Tuple<int, string>>
        {
            Tuple.Create(1, "1"),
            Tuple.Create(2, "2"),
            Tuple.Create(3, "3"),
            Tuple.Create(4, "4"),
            Tuple.Create(5, "5")
        };

        /// <summary>
        /// m_ServiceGenerate.Type: PERCENT and AMOUNT use Rate, UDF uses UDFFunction.
        /// </summary>
        public static readonly List<Tuple<string, string>> SERVICE_GENERATE_TYPE = new List<Tuple<string, string>>
        {
            Tuple.Create("PERCENT", "Phần trăm"),
            Tuple.Create("AMOUNT", "Số tiền"),
            Tuple.Create("UDF", "Hàm tự định nghĩa")
        };

        /// <summary>
        /// m_ServiceGenerate.CalculationType.
        /// </summary>
        public static readonly List<Tuple<string, string>> SERVICE_GENERATE_CALCULATIONTYPE = new List<Tuple<string, string>>
        {
            Tuple.Create("INCLUDED", "Đã bao gồm trong giá"),
            Tuple.Create("EXCLUDED", "Cộng thêm vào giá")
        };

        /// <summary>
        /// m_FreeOfCharge.Type (int): Item1 equals the item's index, so the list can be indexed by
        /// the stored code.
        /// </summary>
        public static readonly List<Tuple<int, string>> FREEOFCHARGE_TYPE = new List<Tuple<int, string>>
        {
            Tuple.Create(0, "Nhân viên"),
            Tuple.Create(1, "Khách mời"),
            Tuple.Create(2, "Đối tác")
        };

        /// <summary>
        /// Sales channel codes passed to the revenue reports.
        /// </summary>
        public static readonly List<Tuple<string, string>> CHANEL = new List<Tuple<string, string>>
        {
            Tuple.Create("POS", "POS"),
            Tuple.Create("B2C", "B2C"),
            Tuple.Create("B2B", "B2B")
        };

        /// <summary>
        /// Booking.BookingStatus codes passed to the B2B booking report.
        /// </summary>
        public static readonly List<Tuple<string, string>> BOOKING_STATUS = new List<Tuple<string, string>>
        {
            Tuple.Create("NEW", "Mới"),
            Tuple.Create("CONFIRMED", "Đã xác nhận"),
            Tuple.Create("PAID", "Đã thanh toán"),
            Tuple.Create("CANCELLED", "Đã hủy")
        };
    }
}
