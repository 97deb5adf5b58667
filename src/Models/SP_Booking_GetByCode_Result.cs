namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class SP_Booking_GetByCode_Result
    {
    }
}
