/*
 * Lets a signed-in user view and switch their active site. MultiSite reads the current site id
 * from the forms-auth ticket's user data, caches the user's active permitted sites in Session
 * once, and renders the _MultiSite partial. ChangeSite accepts a site id only if it appears in the
 * ticket's comma-separated SiteArr list, then reissues the auth cookie with Site replaced,
 * returning "1" on success and "0" otherwise.
 */
using System;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using WebsiteProject.Models;
using WebsiteProject.Helper;
using FormsAuthenticationExtensions;
using System.Web.Security;
using System.Collections.Specialized;

namespace WebsiteProject.Controllers
{
    [AllowAnonymous]
    public class MultiSiteController : BaseController
    {
        private ezTicketEntities db = new ezTicketEntities();

        #region Function

        public ActionResult MultiSite()
        {
            try
            {
                var currentSiteId = ((FormsIdentity)HttpContext.User.Identity).Ticket.GetStructuredUserData()["Site"];
                // The list is built once per session, so later permission changes are not seen
                // until the session ends. SiteCode joins every "vi" title and is empty when a site
                // has none.
                if (Session["UserSite"] == null)
                    Session["UserSite"] = db.m_PermissionLoginSite.AsEnumerable().Where(x => x.Inactive == false && x.Username == HttpContext.User.Identity.Name).Select(x => x.m_Site).Where(x => x.Inactive == false).Select(x => new ezSite {
                        ID = x.ID,
                        SiteCode = string.Join("", x.m_Site_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)),
                    }).ToList();
                return PartialView("_MultiSite", currentSiteId);
            }
            catch (Exception)
            {
                // Any failure, such as a non-forms identity or a missing Site key, renders the
                // partial with a null model.
                return PartialView("_MultiSite", null);
            }
        }

        [AllowAnonymous]
        public JsonResult ChangeSite(String id)
        {
            try
            {
                // Throws on null or non-GUID text, which the catch turns into "0".
                Guid.Parse(id);

                var userData = ((FormsIdentity)HttpContext.User.Identity).Ticket.GetStructuredUserData();
                //kiem tra nguoi dung co kiem soat trang nay hay khong 
                if (userData["SiteArr"].Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries).ToList().Contains(id))
                {
                    var formsAuthentication = new FormsAuthentication();
                    // The new cookie replaces all user data, so every key must be copied here or
                    // it is lost.
                    var collection = new NameValueCollection { { "NeedChangePassword", userData["NeedChangePassword"]}, { "Img", userData["Img"]}, { "Site", id }, { "SiteArr", userData["SiteArr"] }, { "IsAdmin", userData["IsAdmin"] } };
                    // The non-persistent cookie only affects later requests; HttpContext.User
                    // still holds the old ticket.
                    formsAuthentication.SetAuthCookie(HttpContext.User.Identity.Name, false, collection);

                    return Json(new Msg<string>("1"));
                }
                return Json(new Msg<string>("0"));
            }
            catch (Exception)
            {
                return Json(new Msg<string>("0"));
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The context is created and owned by this controller, so it is released here.
                db.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
