namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class sp_helpdiagrams1_Result
    {
    }
}
