/*
 * Signs users in and out with forms authentication backed by the m_PermissionLogin table. The GET
 * Login only shows the form. The POST Login validates both fields, looks up an active, undeleted
 * user, stamps LastLogin, writes an authentication cookie carrying extra user values and clears
 * the session before redirecting. Logout drops the cookie and ends the session; the db context
 * lives as long as the controller and is released in Dispose.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Web.Mvc;
using System.Web.Security;
using FormsAuthenticationExtensions;
using WebsiteProject.Helper;
using WebsiteProject.Models;

namespace WebsiteProject.Controllers
{
    /// <summary>Sign-in and sign-out, and the landing page that shows the shell.</summary>
    [AuthorizeController]
    public class AccountController : BaseController
    {
        private ezTicketEntities db = new ezTicketEntities();

        public ActionResult Index()
        {
            return View();
        }

        [AllowAnonymous]
        public ActionResult Login(string returnUrl)
        {
            ViewBag.ReturnUrl = returnUrl;
            return View();
        }

        [HttpPost]
        [AllowAnonymous]
        [ValidateAntiForgeryToken]
        public ActionResult Login(string UserName, string Password, string returnUrl)
        {
            if (string.IsNullOrWhiteSpace(UserName))
                ModelState.AddModelError("UserName", "Bạn chưa nhập tên đăng nhập.");
            if (string.IsNullOrWhiteSpace(Password))
                ModelState.AddModelError("Password", "Bạn chưa nhập mật khẩu.");
            if (ModelState.IsValid)
            {
                // The password is compared here, not in SQL, so that its case counts.
                var user = db.m_PermissionLogin.FirstOrDefault(x => x.UserName == UserName && x.Inactive != true && x.IsDelete != true);
                // An unknown name and a wrong password give the same error, added under the empty
                // key so it applies to the whole form rather than one field.
                if (user == null || user.Password != Password)
                {
                    ModelState.AddModelError("", "Tên đăng nhập hoặc mật khẩu không đúng.");
                }
                else
                {
                    // Only active links to active sites count; their IDs become the cookie's Site
                    // and SiteArr values.
                    var sites = db.m_PermissionLoginSite.Where(x => x.Username == user.UserName && x.Inactive == false && x.m_Site.Inactive == false)
                        .Select(x => x.SiteID).ToList();
                    user.LastLogin = DateTime.Now;
                    db.SaveChanges();
                    // The collection travels in the cookie beside the user name: for sites 3 and
                    // 7, Site is the first ID returned and SiteArr is "3,7". False keeps the
                    // cookie to the browser session.
                    new FormsAuthentication().SetAuthCookie(user.UserName, false, new NameValueCollection {
                        { "NeedChangePassword", (user.NeedChangePassword == true).ToString() }, { "Img", user.Img },
                        { "Site", sites.FirstOrDefault().ToString() }, { "SiteArr", string.Join(",", sites) }, { "IsAdmin", (user.IsAdmin == true).ToString() } });
                    // The menu and the user's sites are cached in the session.
                    Session.Clear();
                    // Only local return URLs are followed; anything else lands on Index.
                    if (Url.IsLocalUrl(returnUrl))
                        return Redirect(returnUrl);
                    return RedirectToAction("Index");
                }
            }
            // Reached on any validation or credential failure; the return URL is kept for the next
            // attempt.
            ViewBag.ReturnUrl = returnUrl;
            return View();
        }

        [AllowAnonymous]
        public ActionResult Logout()
        {
            FormsAuthentication.SignOut();
            Session.Clear();
            // Clear empties the session at once and Abandon ends it when the request finishes, so
            // the next request starts a fresh session.
            Session.Abandon();
            return RedirectToAction("Login");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
