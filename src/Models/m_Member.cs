/*
 * Record of a member, holding personal and contact details, a login name and password, an optional
 * profile and created/updated stamps. ProfileID and the m_Profile reference are set separately,
 * and the class never keeps them in step.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_Member
    {
        public System.Guid ID { get; set; }
        public string Fullname { get; set; }
        public string Gender { get; set; }
        public string Address { get; set; }
        public Nullable<System.DateTime> BirthDay { get; set; }
        public string Email { get; set; }
        public string AlternativeEmail { get; set; }
        public string CellPhone { get; set; }
        /// <summary>
        /// This is a nullable count, and null is not zero: applying ++ to a null int? leaves it
        /// null, so give it a value before counting.
        /// </summary>
        public Nullable<int> CardIssueCount { get; set; }
        public string PhoneNumber { get; set; }
        public string PostalCode { get; set; }
        /// <summary>
        /// Guid.Empty (not null) stands for "no ward"; there is no ward navigation.
        /// </summary>
        public System.Guid WardID { get; set; }
        public string IdentityCard { get; set; }
        /// <summary>
        /// This is free text, with no fixed set of allowed values in this class.
        /// </summary>
        public string MemberType { get; set; }
        public Nullable<System.Guid> ProfileID { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Avatar { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<bool> IsDelete { get; set; }

        public virtual m_Profile m_Profile { get; set; }
    }
}
