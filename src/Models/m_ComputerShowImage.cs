/*
 * Pairs two m_Computer rows, each by key and by navigation property, and gives the pair a
 * PictureIndex, Inactive and IsDelete flags, and audit fields.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class m_ComputerShowImage
    {
        public System.Guid ID { get; set; }
        public Nullable<System.Guid> OriginComputerID { get; set; }
        public Nullable<System.Guid> ComputerID { get; set; }
        /// <summary>
        /// ComputerName is stored beside ComputerID, so it is kept apart from the linked computer's
        /// own Name.
        /// </summary>
        public string ComputerName { get; set; }
        /// <summary>
        /// PictureIndex is a nullable int with no range check here.
        /// </summary>
        public Nullable<int> PictureIndex { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public Nullable<bool> IsDelete { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }

        /// <summary>
        /// m_Computer is the source (ACM) computer, through OriginComputerID; m_Computer1 is the
        /// target computer, through ComputerID.
        /// </summary>
        public virtual m_Computer m_Computer { get; set; }
        public virtual m_Computer m_Computer1 { get; set; }
    }
}
