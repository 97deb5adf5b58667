/*
 * Serves the site detail page, the new-site form and the JSON lists behind the cascading city,
 * district and ward dropdowns. Details loads a site and its translations and pads them with one
 * blank entry per missing active language. It then fills ViewBag dropdowns whose selected values
 * come from the site's IDs. Create builds the same dropdowns, but the district and ward lists
 * start empty. DistrictBind and WardBind supply those lists once a parent is chosen.
 */
namespace WebsiteProject.Controllers
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Entity;
    using System.Web;
    using System.Web.Mvc;
    using WebsiteProject.Models;
    using WebsiteProject.Helper;

    public partial class m_SiteController : BaseController
    {
        // GET: /m_Site/Details/5
        public ActionResult Details(Guid? id)
        {
            // A missing id is a bad request, while an id with no matching row gives 404.
            if (id == null)
            {
                return new HttpStatusCodeResult(System.Net.HttpStatusCode.BadRequest);
            }
            m_Site m_site = db.m_Site.Find(id);
            if (m_site == null)
            {
                return HttpNotFound();
            }

            ezSite ezSite = m_site.ForceType<ezSite>();
            List<ezSite_i18n> SiteLang = m_site.m_Site_i18n.Select(x => new ezSite_i18n()
            {
                ID = x.ID,
                Description = x.Description,
                LangCode = x.LangCode,
                Title = x.Title,
                SiteID = x.SiteID,
                Address = x.Address,
                City = x.City,
                Country = x.Country,
                Location = x.Location


            }).ToList();
            // Active, undeleted languages in creation order, used to find which translations the
            // site lacks.
            List<string> LangCode = db.m_Language.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.CreatedDate).Select(x => x.LangCode).ToList();
            foreach (string lang in LangCode)
            {
                // Each active language with no saved translation gets a blank entry, so the form
                // shows an input for every language. Saved translations in inactive languages stay
                // in the list.
                var SiteLangCount = SiteLang.Where(x => x.LangCode == lang).Count();
                if (SiteLangCount == 0)
                {
                    SiteLang.Add(new ezSite_i18n() { LangCode = lang });
                }
            }

            // Sorting by descending LangCode matches the order used to join the dropdown names
            // below.
            ezSite.SiteLang = SiteLang.OrderByDescending(x => x.LangCode).ToList();

            ViewBag.SiteSettingID = new SelectList(db.m_SiteSetting.Where(x => x.IsDelete == null || x.IsDelete == false), "ID", "OpenTime", m_site.SiteSettingID);
            // AsEnumerable loads all cities into memory so string.Join can run in C#. Names are
            // joined in descending LangCode order, so translations "A" (code "vi") and "B" (code
            // "en") show as "A/B".
            ViewBag.CityID = new SelectList(db.m_City.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false).Select(x => new { K = x.ID, V = string.Join("/", x.m_City_i18n.OrderByDescending(y => y.LangCode).Select(y => y.Name)) }).OrderBy(z => z.V), "K", "V", ezSite.CityID);
            // Only districts of the site's own city are offered, and likewise only wards of its
            // district below.
            ViewBag.DistrictID = new SelectList(db.m_District.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false && x.CityID == ezSite.CityID).Select(x => new { K = x.ID, V = string.Join("/", x.m_District_i18n.OrderByDescending(y => y.LangCode).Select(y => y.Name)) }).OrderBy(z => z.V), "K", "V", ezSite.DistrictID);
            ViewBag.WardID = new SelectList(db.m_Ward.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false && x.DistrictID == ezSite.DistrictID).Select(x => new { K = x.ID, V = string.Join("/", x.m_Ward_i18n.OrderByDescending(y => y.LangCode).Select(y => y.Name)) }).OrderBy(z => z.V), "K", "V", ezSite.WardID);

            return View(ezSite);
        }

        /// <summary>
        /// Open to anonymous callers. With DenyGet, MVC refuses to return this JSON for a GET
        /// request, so it must be called by POST.
        /// </summary>
        [AllowAnonymous]
        public JsonResult DistrictBind(Guid CityID)
        {
            // The list carries no selected value; it only replaces the district options after a
            // city is picked.
            List<SelectListItem> lst = new SelectList(db.m_District.AsEnumerable().Where(x => x.CityID == CityID && x.Inactive == false && x.IsDelete == false).Select(x => new { K = x.ID, V = string.Join("/", x.m_District_i18n.OrderByDescending(y => y.LangCode).Select(y => y.Name)) }).OrderBy(z => z.V), "K", "V").ToList();
            return Json(lst, JsonRequestBehavior.DenyGet);
        }

        [AllowAnonymous]
        public JsonResult WardBind(Guid DistrictID)
        {
            List<SelectListItem> lst = new SelectList(db.m_Ward.AsEnumerable().Where(x => x.DistrictID == DistrictID && x.Inactive == false && x.IsDelete == false).Select(x => new { K = x.ID, V = string.Join("/", x.m_Ward_i18n.OrderByDescending(y => y.LangCode).Select(y => y.Name)) }).OrderBy(z => z.V), "K", "V").ToList();
            return Json(lst, JsonRequestBehavior.DenyGet);
        }

        // GET: /m_Site/Create
        public ActionResult Create()
        {
            ViewBag.SiteSettingID = new SelectList(db.m_SiteSetting.Where(x => x.IsDelete == null || x.IsDelete == false), "ID", "OpenTime");
            ViewBag.CityID = new SelectList(db.m_City.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false).Select(x => new { K = x.ID, V = string.Join("/", x.m_City_i18n.OrderByDescending(y => y.LangCode).Select(y => y.Name)) }).OrderBy(z => z.V), "K", "V");
            // Where(x => false) gives empty lists, which stay empty until DistrictBind and
            // WardBind fill them.
            ViewBag.DistrictID = new SelectList(db.m_District.Where(x => false), "ID", "Code");
            ViewBag.WardID = new SelectList(db.m_Ward.Where(x => false), "ID", "Code");

            // One blank translation per active language, kept in creation order.
            var SiteLang = db.m_Language.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.CreatedDate)
                   .Select(x => new ezSite_i18n() { LangCode = x.LangCode }).ToList();

            var ezSite = new ezSite() { SiteLang = SiteLang };
            return View(ezSite);
        }
    }
}
