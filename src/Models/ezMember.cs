/*
 * Carries one member for display: personal and contact details, the card issue count, member type,
 * username and avatar, plus creation and update audit fields.
 */
namespace WebsiteProject.Models
{
    using System;

    /// <summary>
    /// One row of the member grid: Ward holds the Vietnamese ward name and Profile the profile
    /// code.
    /// </summary>
    public class ezMember
    {
        public System.Guid ID { get; set; }
        public string Fullname { get; set; }
        /// <summary>
        /// Gender is a string here, unlike the nullable bool Sex on ezEmployee.
        /// </summary>
        public string Gender { get; set; }
        public string Address { get; set; }
        public Nullable<System.DateTime> BirthDay { get; set; }
        /// <summary>
        /// Email and AlternativeEmail are separate string slots, as are CellPhone and PhoneNumber.
        /// </summary>
        public string Email { get; set; }
        public string AlternativeEmail { get; set; }
        public string CellPhone { get; set; }
        /// <summary>
        /// CardIssueCount is nullable, so null and zero are different states.
        /// </summary>
        public Nullable<int> CardIssueCount { get; set; }
        public string PhoneNumber { get; set; }
        public string PostalCode { get; set; }
        public string Ward { get; set; }
        public string IdentityCard { get; set; }
        public string MemberType { get; set; }
        public string Profile { get; set; }
        public string Username { get; set; }
        /// <summary>
        /// Avatar is a string here, while m_Employee keeps its avatar as bytes.
        /// </summary>
        public string Avatar { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
    }
}
