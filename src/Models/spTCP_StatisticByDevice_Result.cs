namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class spTCP_StatisticByDevice_Result
    {
    }
}
