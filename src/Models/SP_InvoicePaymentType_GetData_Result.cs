namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class SP_InvoicePaymentType_GetData_Result
    {
    }
}
