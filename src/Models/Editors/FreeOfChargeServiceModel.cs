namespace WebsiteProject.Models.Editors
{
    using System;

    /// <summary>
    /// One service line of a free-of-charge programme in the create/edit forms; ID is null for a
    /// line not stored yet.
    /// </summary>
    public class FreeOfChargeServiceModel
    {
        public Nullable<System.Guid> ID { get; set; }
        public Nullable<System.Guid> FreeOfChargeID { get; set; }
        public Nullable<System.Guid> ServiceID { get; set; }
        public Nullable<decimal> DiscountRate { get; set; }
        public Nullable<int> Quantity { get; set; }
        public string Description { get; set; }
    }
}
