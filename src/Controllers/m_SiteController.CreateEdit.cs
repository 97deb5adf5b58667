/*
 * Handles the create and edit pages for sites, each with one text block per language. Posted forms
 * arrive as ezSite view models. On success they are written to m_Site and m_Site_i18n through the
 * shared db context and the browser is redirected to Index; on failure the same model is shown
 * again. Both POST actions first reject a SiteCode already held by another site, adding a
 * form-wide error. Every path that returns a view rebuilds the site setting, city, district and
 * ward dropdowns in ViewBag, since ViewBag does not carry over from an earlier request.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Net;
using WebsiteProject.Helper;
using WebsiteProject.Models;

namespace WebsiteProject.Controllers
{
    public partial class m_SiteController : BaseController
    {
        /// <summary>
        /// Inserts a new site from the posted form, then one m_Site_i18n row per entry in
        /// ezSite.SiteLang, so SiteLang must not be null. The code check runs before
        /// ModelState.IsValid is read, so a duplicate code fails even when every other field is
        /// valid.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(ezSite ezSite)
        {
            // The count has no IsDelete filter, so a code held by a soft-deleted site also blocks
            // reuse. The empty key puts the message in the validation summary rather than beside a
            // field.
            if (db.m_Site.Count(x => x.SiteCode == ezSite.SiteCode) > 0)
            {
                ModelState.AddModelError("", "Site code đã tồn tại. Hãy nhập site code khác.");
            }
            if (ModelState.IsValid)
            {
                // Key, flags, location IDs and audit fields are set below whatever the conversion
                // copied; Inactive and IsDelete both start false.
                m_Site item = ezSite.ForceType<m_Site>();
                item.ID = Guid.NewGuid();
                item.Inactive = false;
                item.WardID = ezSite.WardID;
                item.DistrictID = ezSite.DistrictID;
                item.CityID = ezSite.CityID;
                item.CreatedDate = DateTime.Now;
                item.IsDelete = false;
                // CreatedBy records the name of the user making the request.
                item.CreatedBy = System.Web.HttpContext.Current.User.Identity.Name;
                db.m_Site.Add(item);
                // The site row is saved before any language row, and each language row is then
                // saved by its own SaveChanges, so a failure midway leaves the site with only the
                // texts saved so far.
                db.SaveChanges();

                foreach(ezSite_i18n siteLang in ezSite.SiteLang)
                {

                    // Each text block becomes a new row with a fresh ID, tied to the site by
                    // SiteID; blocks are stored as posted, with no check for empty ones.
                    m_Site_i18n site_i18n = new m_Site_i18n()
                    {
                        ID = Guid.NewGuid(),
                        SiteID = item.ID,
                        LangCode = siteLang.LangCode,
                        Title = siteLang.Title,
                        Description = siteLang.Description,
                        Address = siteLang.Address,
                        City = siteLang.City,
                        Country = siteLang.Country,
                        Location = siteLang.Location,
                        IsDelete = false,
                    };
                    db.m_Site_i18n.Add(site_i18n);
                    db.SaveChanges();
                }
                return RedirectToAction("Index");
            }
            // Failure path: dropdowns are rebuilt for the re-rendered form. Site settings with
            // IsDelete null count as not deleted, and each option shows the setting's OpenTime as
            // its text.
            ViewBag.SiteSettingID = new SelectList(db.m_SiteSetting.Where(x => x.IsDelete == null || x.IsDelete == false),
                                                      "ID",
                                                      "OpenTime");
            // AsEnumerable loads the cities into memory so string.Join can build the label, which
            // LINQ to Entities cannot translate. Names are joined in descending LangCode order:
            // with names under vi and en, the label is the vi name, a slash, then the en name.
            // Options are sorted by that label and the submitted CityID is preselected.
            ViewBag.CityID = new SelectList(db.m_City.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false)
                .Select(x => new
                {
                    K = x.ID,
                    V = string.Join("/", x.m_City_i18n.OrderByDescending(y => y.LangCode).Select(y => y.Name))
                }).OrderBy(z => z.V),
                "K", "V", ezSite.CityID);

            // Districts are limited to the submitted city, and wards below to the submitted
            // district, so each list matches the parent already chosen.
            ViewBag.DistrictID = new SelectList(db.m_District.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false && x.CityID == ezSite.CityID)
                .Select(x => new
                {
                    K = x.ID,
                    V = string.Join("/", x.m_District_i18n.OrderByDescending(y => y.LangCode).Select(y => y.Name))
                }).OrderBy(z => z.V),
                "K", "V", ezSite.DistrictID);

            ViewBag.WardID = new SelectList(db.m_Ward.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false && x.DistrictID == ezSite.DistrictID)
                .Select(x => new
                {
                    K = x.ID,
                    V = string.Join("/", x.m_Ward_i18n.OrderByDescending(y => y.LangCode).Select(y => y.Name))
                }).OrderBy(z => z.V),
                "K", "V", ezSite.WardID);
            return View(ezSite);
        }

        /// <summary>
        /// Loads a site for editing: a missing id returns 400 and an unknown id returns 404.
        /// </summary>
        public ActionResult Edit(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_Site m_Site = db.m_Site.Find(id);
            if (m_Site == null)
            {
                return HttpNotFound();
            }

            ezSite ezSite = m_Site.ForceType<ezSite>();
            // All stored language rows are copied, with no IsDelete filter.
            ezSite.SiteLang = m_Site.m_Site_i18n.Select(x => new ezSite_i18n()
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
            // Adds an empty block for each active, undeleted language the site has no text for, so
            // the form shows one block per language. Example: with only en stored and vi and en
            // active, a blank vi block is added.
            foreach (string lang in db.m_Language.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.CreatedDate).Select(x => x.LangCode))
            {
                if (ezSite.SiteLang.Count(x => x.LangCode == lang) == 0)
                {
                    ezSite.SiteLang.Add(new ezSite_i18n()
                    {
                        LangCode = lang
                    });
                }
            }
            // This sort by LangCode, descending, decides the display order, so the CreatedDate
            // ordering above does not affect it; the example ends as vi, then en.
            ezSite.SiteLang = ezSite.SiteLang.OrderByDescending(x => x.LangCode).ToList();
            // Unlike Create, the site setting list preselects the stored SiteSettingID.
            ViewBag.SiteSettingID = new SelectList(db.m_SiteSetting.Where(x => x.IsDelete == null || x.IsDelete == false),
                                      "ID",
                                      "OpenTime",
                                      m_Site.SiteSettingID);
            ViewBag.CityID = new SelectList(db.m_City.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false)
                       .Select(x => new
                       {
                           K = x.ID,
                           V = string.Join("/", x.m_City_i18n.OrderByDescending(y => y.LangCode).Select(y => y.Name))
                       }).OrderBy(z => z.V),
                       "K", "V", ezSite.CityID);

            ViewBag.DistrictID = new SelectList(db.m_District.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false && x.CityID == ezSite.CityID)
                .Select(x => new
                {
                    K = x.ID,
                    V = string.Join("/", x.m_District_i18n.OrderByDescending(y => y.LangCode).Select(y => y.Name))
                }).OrderBy(z => z.V),
                "K", "V", ezSite.DistrictID);

            ViewBag.WardID = new SelectList(db.m_Ward.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false && x.DistrictID == ezSite.DistrictID)
                .Select(x => new
                {
                    K = x.ID,
                    V = string.Join("/", x.m_Ward_i18n.OrderByDescending(y => y.LangCode).Select(y => y.Name))
                }).OrderBy(z => z.V),
                "K", "V", ezSite.WardID);
            return View(ezSite);
        }

        /// <summary>
        /// Updates the site named by id. The code check skips the site's own row, so keeping its
        /// current SiteCode passes.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(ezSite ezSite, Guid id)
        {
            m_Site item = db.m_Site.Find(id);
            if (item == null)
            {
                return HttpNotFound();
            }
            if (db.m_Site.Count(x => x.SiteCode == ezSite.SiteCode && x.ID != id) > 0)
            {
                ModelState.AddModelError("", "Site code đã tồn tại. Hãy nhập site code khác.");
            }
            if (ModelState.IsValid)
            {
                // Fields are copied one by one, so anything not listed, such as CreatedDate,
                // CreatedBy, Inactive and IsDelete, keeps its stored value; a new column must be
                // added here to become editable.
                item.SiteCode = ezSite.SiteCode;
                item.Email = ezSite.Email;
                item.FeaturedBoosts = ezSite.FeaturedBoosts;
                item.Hotline = ezSite.Hotline;
                item.Lat = ezSite.Lat;
                item.Lng = ezSite.Lng;
                item.LogoUrl = ezSite.LogoUrl;
                item.PhoneNum = ezSite.PhoneNum;
                item.StarRanking = ezSite.StarRanking;
                item.SiteSettingID = ezSite.SiteSettingID;
                item.PriceFrom = ezSite.PriceFrom;
                item.CurrencyCode = ezSite.CurrencyCode;
                item.OtherRefLink1 = ezSite.OtherRefLink1;
                item.OtherRefLink2 = ezSite.OtherRefLink2;
                item.SaleContacts = ezSite.SaleContacts;
                item.SalePhoneNums = ezSite.SalePhoneNums;
                item.WardID = ezSite.WardID;
                item.DistrictID = ezSite.DistrictID;
                item.CityID = ezSite.CityID;
                item.ServerName = ezSite.ServerName;
                item.DatabaseName = ezSite.DatabaseName;
                item.Username = ezSite.Username;
                item.Password = ezSite.Password;
                item.UpdatedDate = DateTime.Now;
                item.UpdatedBy = System.Web.HttpContext.Current.User.Identity.Name;
                // The site is saved before its texts, and each text is then saved separately.
                db.SaveChanges();

                // Texts are matched to the stored rows by LangCode; a language with no row gets one.
                foreach (ezSite_i18n siteLang in ezSite.SiteLang)
                {
                    m_Site_i18n site_i18n = item.m_Site_i18n.FirstOrDefault(x => x.LangCode == siteLang.LangCode);
                    if (site_i18n == null)
                    {
                        site_i18n = new m_Site_i18n() { ID = Guid.NewGuid(), SiteID = item.ID, LangCode = siteLang.LangCode, IsDelete = false };
                        db.m_Site_i18n.Add(site_i18n);
                    }
                    // Only the text fields are overwritten; stored rows for languages absent from
                    // the submission are neither changed nor removed.
                    site_i18n.Title = siteLang.Title;
                    site_i18n.Description = siteLang.Description;
                    site_i18n.Address = siteLang.Address;
                    site_i18n.City = siteLang.City;
                    site_i18n.Country = siteLang.Country;
                    site_i18n.Location = siteLang.Location;
                    db.SaveChanges();
                }
                return RedirectToAction("Index");
            }
            // Failure path: the same lists as in Create are rebuilt, here with the posted setting,
            // city, district and ward preselected, and the posted SiteLang is shown back as sent.
            ViewBag.SiteSettingID = new SelectList(db.m_SiteSetting.Where(x => x.IsDelete == null || x.IsDelete == false), "ID", "OpenTime", ezSite.SiteSettingID);
            ViewBag.CityID = new SelectList(db.m_City.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false).Select(x => new { K = x.ID, V = string.Join("/", x.m_City_i18n.OrderByDescending(y => y.LangCode).Select(y => y.Name)) }).OrderBy(z => z.V), "K", "V", ezSite.CityID);
            ViewBag.DistrictID = new SelectList(db.m_District.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false && x.CityID == ezSite.CityID).Select(x => new { K = x.ID, V = string.Join("/", x.m_District_i18n.OrderByDescending(y => y.LangCode).Select(y => y.Name)) }).OrderBy(z => z.V), "K", "V", ezSite.DistrictID);
            ViewBag.WardID = new SelectList(db.m_Ward.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false && x.DistrictID == ezSite.DistrictID).Select(x => new { K = x.ID, V = string.Join("/", x.m_Ward_i18n.OrderByDescending(y => y.LangCode).Select(y => y.Name)) }).OrderBy(z => z.V), "K", "V", ezSite.WardID);
            return View(ezSite);
        }
    }
}
