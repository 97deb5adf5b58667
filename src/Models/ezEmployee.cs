/*
 * Mirrors m_Employee field for field as a flat row. It carries text where m_Employee carries keys,
 * and it leaves out the avatar bytes, the image type and the Inactive and IsDelete flags.
 */
namespace WebsiteProject.Models
{
    using System;

    /// <summary>
    /// One row of the employee grid: Department, Position, Ward, District, City, EmployeeType and
    /// EmployeeGroup hold display text instead of the keys.
    /// </summary>
    public class ezEmployee
    {
        public System.Guid ID { get; set; }
        public string MasterCode { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public Nullable<System.DateTime> DateOfBirth { get; set; }
        /// <summary>
        /// Sex is a nullable bool, so null is a third state beside true and false.
        /// </summary>
        public Nullable<bool> Sex { get; set; }
        public string Department { get; set; }
        public string Position { get; set; }
        public string Ward { get; set; }
        public string District { get; set; }
        public string City { get; set; }
        public string Address { get; set; }
        public string Telephone { get; set; }
        public string IdentityNo { get; set; }
        public Nullable<System.DateTime> IdentityDate { get; set; }
        public string IdentityPlace { get; set; }
        public Nullable<System.DateTime> WorkingDate { get; set; }
        public string EmployeeType { get; set; }
        public string EmployeeGroup { get; set; }
        public Nullable<int> MaxdayZone { get; set; }
        /// <summary>
        /// The two licence plates are kept in separate string slots, so there is no place for a
        /// third.
        /// </summary>
        public string LicensePlate1 { get; set; }
        public string LicensePlate2 { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// CreatedBy and UpdatedBy are strings, not keys, and both audit dates may be null.
        /// </summary>
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
    }
}
