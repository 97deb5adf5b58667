using System.Web.Mvc;

namespace WebsiteProject.Helper
{
    /// <summary>The base of the site's controllers.</summary>
    public class BaseController : Controller
    {
    }
}
