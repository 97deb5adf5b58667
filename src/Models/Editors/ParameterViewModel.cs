namespace WebsiteProject.Models.Editors
{
    using System;

    /// <summary>
    /// One parameter key of a payment gateway in the create/edit forms; ID is null for a key not
    /// stored yet.
    /// </summary>
    public class ParameterViewModel
    {
        public Nullable<System.Guid> ID { get; set; }
        public Nullable<System.Guid> PaymentGatewayID { get; set; }
        public string KeyName { get; set; }
        public string Description { get; set; }
    }
}
