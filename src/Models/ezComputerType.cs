/*
 * Carries a computer type's name and description, with who created and last updated it and when;
 * unlike m_ComputerType, it has no Inactive or IsDelete flags.
 */
namespace WebsiteProject.Models
{
    using System;

    /// <summary>
    /// One row of the computer type grid.
    /// </summary>
    public class ezComputerType
    {
        public System.Guid ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
    }
}
