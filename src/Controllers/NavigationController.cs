/*
 * Renders the navigation partial view from a menu list that is built once per session for the
 * signed-in user, with the requested id passed as the active entry.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using WebsiteProject.Helper;
using WebsiteProject.Models;

namespace WebsiteProject.Controllers
{
    public class NavigationController : Controller
    {
        public ActionResult Menu(string id)
        {
            if (Session["Menu"] == null)
            {
                Session["Menu"] = CommonAction.GetMenu(System.Web.HttpContext.Current.User.Identity.Name);
            }

            List<MenuRole> listMenus = (List<MenuRole>)Session["Menu"];
            ViewBag.ActiveMenu = id;
            return PartialView("_Navigation", listMenus);
        }
    }
}
