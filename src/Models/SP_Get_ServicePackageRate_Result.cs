namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class SP_Get_ServicePackageRate_Result
    {
    }
}
