namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class ups_FAutoGenSelectFK_Result
    {
    }
}
