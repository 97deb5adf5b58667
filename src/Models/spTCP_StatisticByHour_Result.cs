namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class spTCP_StatisticByHour_Result
    {
    }
}
