namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class SP_CancellationRule_GetAvailable_Result
    {
    }
}
