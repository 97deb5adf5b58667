namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class prc_Report_Session_Revenue_Result
    {
    }
}
