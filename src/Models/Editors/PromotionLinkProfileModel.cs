namespace WebsiteProject.Models.Editors
{
    using System;

    /// <summary>
    /// One profile of a promotion link in the create/edit forms; ID is null for a row not stored
    /// yet.
    /// </summary>
    public class PromotionLinkProfileModel
    {
        public Nullable<System.Guid> ID { get; set; }
        public Nullable<System.Guid> PromotionLinkID { get; set; }
        public Nullable<System.Guid> ProfileID { get; set; }
    }
}
