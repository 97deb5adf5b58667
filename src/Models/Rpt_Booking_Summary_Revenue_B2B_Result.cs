namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class Rpt_Booking_Summary_Revenue_B2B_Result
    {
    }
}
