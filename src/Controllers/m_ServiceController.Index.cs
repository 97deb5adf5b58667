using System.Web.Mvc;
using WebsiteProject.Models;
using WebsiteProject.Helper;

namespace WebsiteProject.Controllers
{
    /// <summary>
    /// The landing page of m_ServiceController, which its Delete redirects to.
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
