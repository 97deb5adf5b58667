/*
 * Holds one employee: identity and contact details; keys to department, position, ward, district,
 * city, type and group; an avatar as bytes with its image type; and audit and status flags.
 * Navigation properties exist for department, position, ward, type and group but not for district
 * or city, and two collections link the employee to zones and meal shifts.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_Employee
    {
        /// <summary>
        /// Starts both link collections empty so zones and meal shifts can be added at once. Each
        /// HashSet keeps only one copy of items that compare equal.
        /// </summary>
        public m_Employee()
        {
            this.m_EmployeeZone = new HashSet<m_EmployeeZone>();
            this.m_EmployeeMealShift = new HashSet<m_EmployeeMealShift>();
        }

        public System.Guid ID { get; set; }
        public string MasterCode { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public Nullable<System.DateTime> DateOfBirth { get; set; }
        public Nullable<bool> Sex { get; set; }
        public Nullable<System.Guid> DepartmentID { get; set; }
        public Nullable<System.Guid> PositionID { get; set; }
        public Nullable<System.Guid> WardID { get; set; }
        public Nullable<System.Guid> DistrictID { get; set; }
        public Nullable<System.Guid> CityID { get; set; }
        public string Address { get; set; }
        public string Telephone { get; set; }
        public string IdentityNo { get; set; }
        public Nullable<System.DateTime> IdentityDate { get; set; }
        public string IdentityPlace { get; set; }
        public Nullable<System.DateTime> WorkingDate { get; set; }
        public Nullable<System.Guid> EmployeeTypeID { get; set; }
        public Nullable<System.Guid> EmployeeGroupID { get; set; }
        /// <summary>
        /// MaxdayZone is a nullable int with no range check here.
        /// </summary>
        public Nullable<int> MaxdayZone { get; set; }
        public string LicensePlate1 { get; set; }
        public string LicensePlate2 { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Avatar holds raw image bytes and ImageType describes them. They are stored together, and
        /// neither is checked against the other here.
        /// </summary>
        public byte[] Avatar { get; set; }
        public string ImageType { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<bool> IsDelete { get; set; }

        public virtual m_Department m_Department { get; set; }
        public virtual m_Position m_Position { get; set; }
        public virtual m_Ward m_Ward { get; set; }
        public virtual m_EmployeeType m_EmployeeType { get; set; }
        public virtual m_EmployeeGroup m_EmployeeGroup { get; set; }
        public virtual ICollection<m_EmployeeZone> m_EmployeeZone { get; set; }
        public virtual ICollection<m_EmployeeMealShift> m_EmployeeMealShift { get; set; }
    }
}
