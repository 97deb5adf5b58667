namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    using WebsiteProject.Helper;
    using WebsiteProject.Models.Editors;

    /// <summary>
    /// A free-of-charge programme in the grid and the create/edit forms. Names and types follow
    /// m_FreeOfCharge so ForceType copies between them.
    /// </summary>
    public class ezFreeOfCharge
    {
        /// <summary>
        /// Create and Edit posts iterate the service lines, so a form without rows still binds an
        /// empty list.
        /// </summary>
        public ezFreeOfCharge()
        {
            this.Details = new List<FreeOfChargeServiceModel>();
        }

        public System.Guid ID { get; set; }
        public Nullable<int> Type { get; set; }
        /// <summary>
        /// The type's display name from CommonData.FREEOFCHARGE_TYPE; the grid filters on it.
        /// </summary>
        public string TypeStr
        {
            get { return Type.HasValue ? CommonData.FREEOFCHARGE_TYPE[Type.Value].Item2 : ""; }
        }
        public Nullable<int> Quantity { get; set; }
        public Nullable<System.DateTime> FromDate { get; set; }
        public Nullable<System.DateTime> ToDate { get; set; }
        public string Description { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<bool> Inactive { get; set; }
        public IEnumerable<FreeOfChargeServiceModel> Details { get; set; }
    }
}
