namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class prc_Booking_List_Pos_Result
    {
    }
}
