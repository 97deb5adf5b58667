namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class rpt_rev_detail_Result
    {
    }
}
