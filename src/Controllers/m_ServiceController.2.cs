using System.Web.Mvc;
using WebsiteProject.Models;
using WebsiteProject.Helper;

namespace WebsiteProject.Controllers
{
    /// <summary>
    /// The part of m_ServiceController that the first commit lacks, down to the landing page its
    /// Delete redirects to.
    /// </summary>
    [AuthorizeController]
    public partial class m_ServiceController : BaseController
    {
        // GET: /m_Service/
        public ActionResult Index()
        {
            return View();
        }
    }
}
