namespace WebsiteProject.Models
{
    using System;

    /// <summary>
    /// A profile's payment method in the grid: Service is "code - title", Profile
    /// "code - name - identity card".
    /// </summary>
    public class ezProfilePaymentMethod
    {
        public System.Guid ID { get; set; }
        public string Service { get; set; }
        public string Profile { get; set; }
    }
}
