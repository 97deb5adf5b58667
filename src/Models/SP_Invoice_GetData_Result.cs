namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class SP_Invoice_GetData_Result
    {
    }
}
