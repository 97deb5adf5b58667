namespace WebsiteProject.Models.Editors
{
    using System;

    /// <summary>
    /// One package line (service, unit price, quantity) of a service rate in the create/edit forms.
    /// </summary>
    public class ServicePackageModel
    {
        public Nullable<System.Guid> ID { get; set; }
        public Nullable<System.Guid> ServiceRateID { get; set; }
        public Nullable<System.Guid> ServiceID { get; set; }
        public Nullable<decimal> UnitPrice { get; set; }
        public Nullable<int> UnitQuantity { get; set; }
    }
}
