namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class TIS_TCP_SERVER_LOG
    {
    }
}
