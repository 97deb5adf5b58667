namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class SP_BookingDetail_GetByInvoice_Result
    {
    }
}
