/*
 * Serves the admin screens for promotion links, which tie a service rate to an optional profile
 * level, promotion and service, plus a set of linked profiles. Index only renders the page, and
 * its grid pulls rows as JSON from DataHandler, limited to the current user's site. Create and
 * Edit show a form with dropdowns and a profile list built into ViewBag. Their POST versions save
 * the link first and then its profile rows, and rebuild the same lists when validation fails.
 * Delete sets IsDelete and keeps the row. Every action shares the one context held in db, which is
 * released in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using FormsAuthenticationExtensions;
using WebsiteProject.Helper;
using WebsiteProject.Models;
using WebsiteProject.Models.Editors;
using System.Data.Entity;

namespace WebsiteProject.Controllers
{
    [AuthorizeController]
    public class m_PromotionLinkController : BaseController
    {
        /// <summary>
        /// One context per controller instance, shared by every action below. It is disposed in
        /// Dispose at the end of the request, so any deferred query handed to a view must be
        /// enumerated before then.
        /// </summary>
        private ezTicketEntities db = new ezTicketEntities();

        /// <summary>
        /// Loads no data. It only passes the query-string values to the view through ViewBag, and
        /// state arrives as the string "false" when absent. The rows are fetched separately by the
        /// grid through DataHandler.
        /// </summary>
        public ActionResult Index(string flag, string name, string state = "false")
        {
            ViewBag.Name = name;
            ViewBag.Flag = flag;
            ViewBag.State = state;
            return View();
        }

        /// <summary>
        /// Answers the grid's server-side request: it filters, sorts and pages all of the site's
        /// links in memory, then returns one page with the grid's draw counter echoed back. Any
        /// exception, including a missing identity or an unparsable Site value, is caught and
        /// returned as a JSON object holding only the error message.
        /// </summary>
        public JsonResult DataHandler(DTParameters param)
        {
            try
            {
                // The site id comes from the "Site" entry in the forms authentication ticket's
                // user data. If the identity is not a FormsIdentity, cookie is null and the
                // resulting exception ends up in the catch block.
                var cookie = System.Web.HttpContext.Current.User.Identity as System.Web.Security.FormsIdentity;
                NameValueCollection CurrentUserData = cookie.Ticket.GetStructuredUserData();
                Guid aSiteID = Guid.Parse(CurrentUserData["Site"]);

                // Collects one search value per grid column, in column order. Positions 1 to 8 are
                // used below as profile level, service rate, promotion, service, created by,
                // created date, updated by and updated date. Position 0 is never searched. A
                // request with fewer than nine columns throws on indexing and is answered by the
                // catch block.
                var columnSearch = new List<string>();
                foreach (var col in param.Columns)
                {
                    columnSearch.Add(col.Search.Value);
                }

                var data = new List<ezPromotionLink>();
                    // A null Para0 takes the unfiltered path. Any non-null Para0 turns on the
                    // per-column filters, whatever its value.
                    if (param.Para0 == null)
                    {
                        // AsEnumerable brings every link row into memory, so the site check,
                        // projection and SortBy all run in .NET rather than in SQL. Display titles
                        // join only the "vi" translations with no separator, so a record with no
                        // "vi" title shows an empty string.
                        data = db.m_PromotionLink.AsEnumerable()
                                    .Where(x => x.IsDelete != true && x.m_ServiceRate.SiteID == aSiteID)
                                    .Select(x => new ezPromotionLink
                                    {
                                        ID = x.ID,
                                        ProfileLevel = x.ProfileLevelID != null ? x.m_ProfileLevel.Name : "",
                                        ServiceRate = string.Join("", x.m_ServiceRate.m_ServiceRate_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)),
                                        Promotion = (x.PromotionID != null? string.Join("", x.m_Promotion.m_Promotion_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)):""),
                                        Service = (x.ServiceID != null ? x.m_Service.ServiceCode +" - " + string.Join("", x.m_Service.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)) : ""),
                                        CreatedBy = x.CreatedBy,
                                        CreatedDate = x.CreatedDate,
                                        UpdatedBy = x.UpdatedBy,
                                        UpdatedDate = x.UpdatedDate
                                    })
                                    .AsQueryable().SortBy(param.SortOrder).ToList();
                    }
                    else
                    {
                        // Same site and IsDelete checks as the unfiltered path, followed by a
                        // predicate that rejects a row as soon as any non-null column search fails
                        // to match.
                        data = db.m_PromotionLink.AsEnumerable().Where(x => x.IsDelete != true && x.m_ServiceRate.SiteID == aSiteID)
                                        .Where(x =>
                                        {
                                            // A null search skips that column. An empty string is
                                            // not skipped: Contains("") is true, so it keeps every
                                            // row whose field is set but still drops rows where
                                            // the field is null.
                                            if (columnSearch[1] != null)
                                            {
                                                if (x.ProfileLevelID == null || !x.m_ProfileLevel.Name.ToLower().Contains(columnSearch[1].ToLower()))
                                                    return false;
                                            }
                                            if (columnSearch[2] != null)
                                            {
                                                // Matches against the titles in every language
                                                // joined with "/", not only the "vi" title the grid
                                                // shows. For example, titles "Standard" and "Chuẩn"
                                                // become "standard/chuẩn", which the search "rd/ch"
                                                // would also match.
                                                if (x.ServiceRateID == null || string.Join(@"/", x.m_ServiceRate.m_ServiceRate_i18n.Select(y => y.Title).ToArray()).ToLower().Contains(columnSearch[2].ToLower()) == false)
                                                    return false;
                                            }
                                            if (columnSearch[3] != null)
                                            {
                                                if (x.PromotionID == null || string.Join(@"/", x.m_Promotion.m_Promotion_i18n.Select(y => y.Title).ToArray()).ToLower().Contains(columnSearch[3].ToLower()) == false)
                                                    return false;
                                            }
                                            if (columnSearch[4] != null)
                                            {
                                                // Searches the same "code - vi title" text that the
                                                // Service column displays, so what the user sees is
                                                // what they can match.
                                                if (x.ServiceID == null || (x.m_Service.ServiceCode + " - " + string.Join("", x.m_Service.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title))).ToLower().Contains(columnSearch[4].ToLower()) == false)
                                                    return false;
                                            }
                                            if (columnSearch[5] != null)
                                            {
                                                if (x.CreatedBy == null || x.CreatedBy.ToLower().Contains(columnSearch[5].ToLower()) == false)
                                                    return false;
                                            }
                                            if (columnSearch[6] != null)
                                            {
                                                // Dates are compared as dd/MM/yyyy text without
                                                // lowercasing, so a search such as "/03/" matches
                                                // any row created in March. In a .NET custom format
                                                // the "/" is replaced by the current culture's date
                                                // separator, so the search text must use that
                                                // separator.
                                                if (x.CreatedDate == null || x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[6]) == false)
                                                    return false;
                                            }
                                            if (columnSearch[7] != null)
                                            {
                                                if (x.UpdatedBy == null || x.UpdatedBy.ToLower().Contains(columnSearch[7].ToLower()) == false)
                                                    return false;
                                            }
                                            if (columnSearch[8] != null)
                                            {
                                                if (x.UpdatedDate == null || x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[8]) == false)
                                                    return false;
                                            }

                                            return true;
                                        })
                                        .Select(x => new ezPromotionLink
                                        {
                                            ID = x.ID,
                                            ProfileLevel = x.ProfileLevelID != null ? x.m_ProfileLevel.Name : "",
                                            ServiceRate = string.Join("", x.m_ServiceRate.m_ServiceRate_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)),
                                            Promotion = (x.PromotionID != null? string.Join("", x.m_Promotion.m_Promotion_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)):""),
                                            Service = (x.ServiceID != null? x.m_Service.ServiceCode + " - " + string.Join("", x.m_Service.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)) : ""),
                                            CreatedBy = x.CreatedBy,
                                            CreatedDate = x.CreatedDate,
                                            UpdatedBy = x.UpdatedBy,
                                            UpdatedDate = x.UpdatedDate
                                        })
                                        .AsQueryable().SortBy(param.SortOrder).ToList();
                    }
                    // Paging happens in memory on the sorted list. With Start 20 and Length 10,
                    // rows 21 to 30 are returned, and a negative Length returns an empty page.
                    // recordsTotal and recordsFiltered both report the filtered count.
                    var result = new DTResult<ezPromotionLink>
                    {
                        draw = param.Draw,
                        data = data.Skip(param.Start).Take(param.Length).ToList(),
                        recordsFiltered = data.Count(),
                        recordsTotal = data.Count()
                    };

                var json = Json(result);
                // Lifts JsonResult's default size limit so a large page can still be serialized.
                json.MaxJsonLength = Int32.MaxValue;
                return json;
            }
            catch (Exception ex)
            {
                // The error is still returned as an ordinary JsonResult, so the caller has to
                // check for the error property rather than the status code.
                return Json(new
                {
                    error = ex.Message
                });
            }
        }

        /// <summary>
        /// Shows one link together with the same dropdowns the edit form uses, each preselected
        /// with the link's stored value. The lists here are not sorted, unlike in Create and Edit.
        /// </summary>
        public ActionResult Details(Guid? id)
        {
            var cookie = System.Web.HttpContext.Current.User.Identity as System.Web.Security.FormsIdentity;
            NameValueCollection CurrentUserData = cookie.Ticket.GetStructuredUserData();
            Guid aSiteID = Guid.Parse(CurrentUserData["Site"]);

            if (id == null)
            {
                return new HttpStatusCodeResult(System.Net.HttpStatusCode.BadRequest);
            }
            m_PromotionLink m_PromotionLink = db.m_PromotionLink.Find(id);
            if (m_PromotionLink == null)
            {
                return HttpNotFound();
            }

            // KeyValueItem's K and V serve as the option value and text. Promotions are not
            // filtered by site, whereas service rates and services below are.
            ViewBag.PromotionID = new SelectList(
                        db.m_Promotion.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false)
                        .Select(x => new KeyValueItem<Guid, string>(x.ID, string.Join("", x.m_Promotion_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)))), "K", "V", m_PromotionLink.PromotionID);

            ViewBag.ProfileLevelID = new SelectList(db.m_ProfileLevel.Where(x => x.Inactive == false && x.IsDelete == false), "ID", "Name", m_PromotionLink.ProfileLevelID);

            ViewBag.ServiceRateID = new SelectList(
                        db.m_ServiceRate.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false && x.SiteID == aSiteID)
                        .Select(x => new KeyValueItem<Guid, string>(x.ID, string.Join("", x.m_ServiceRate_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)))), "K", "V", m_PromotionLink.ServiceRateID);

            // Only services of the current site that belong to a service group whose Type is
            // "REVENUES" can be chosen.
            ViewBag.ServiceID = new SelectList(
                        db.m_Service.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false && (x.SiteID == aSiteID && x.ServiceGroupID != null && x.m_ServiceGroup.Type == "REVENUES"))
                        .Select(x => new KeyValueItem<Guid, string>(x.ID, string.Join("", x.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)))), "K", "V", m_PromotionLink.ServiceID);

            return View(m_PromotionLink);
        }
        /// <summary>
        /// Returns one empty profile editor row as a partial view, for adding a profile to the
        /// form. The profile labels read "code # name # identity card" and, unlike in Create, are
        /// not ordered.
        /// </summary>
        public ActionResult GetProfileEditor()
        {
            // Select is deferred, so this query runs only when the partial view enumerates
            // ProfileEZ, which happens while db is still open.
            ViewBag.ProfileEZ = db.m_Profile.AsEnumerable()
                .Where(x => x.Inactive == false && x.IsDelete == false)
                .Select(x => {
                    var result = new ezProfile();
                    result.ID = x.ID;
                    result.ProfileCode = x.ProfileCode + " # " + x.Name + " # " + x.IdentityCard;
                    return result;
                });
            return PartialView("Editors/_PromotionLinkProfileEditor", new PromotionLinkProfileModel());
        }

        /// <summary>
        /// Prepares a blank form: every dropdown is sorted by its display text and nothing is
        /// preselected.
        /// </summary>
        public ActionResult Create()
        {
            var cookie = System.Web.HttpContext.Current.User.Identity as System.Web.Security.FormsIdentity;
            NameValueCollection CurrentUserData = cookie.Ticket.GetStructuredUserData();
            Guid aSiteID = Guid.Parse(CurrentUserData["Site"]);

            // Ordering by V sorts the options by the "vi" title that the user sees.
            ViewBag.PromotionID = new SelectList(
                        db.m_Promotion.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false)
                        .Select(x => new KeyValueItem<Guid, string>(x.ID, string.Join("", x.m_Promotion_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)))).OrderBy(x => x.V), "K", "V");

            ViewBag.ProfileLevelID = new SelectList(db.m_ProfileLevel.Where(x => x.Inactive == false && x.IsDelete == false), "ID", "Name");

            ViewBag.ServiceRateID = new SelectList(
                        db.m_ServiceRate.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false && x.SiteID == aSiteID)
                        .Select(x => new KeyValueItem<Guid, string>(x.ID, string.Join("", x.m_ServiceRate_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)))).OrderBy(x => x.V), "K", "V");

            ViewBag.ServiceID = new SelectList(
                        db.m_Service.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false && (x.SiteID == aSiteID && x.ServiceGroupID != null && x.m_ServiceGroup.Type == "REVENUES"))
                        .Select(x => new KeyValueItem<Guid, string>(x.ID, string.Join("", x.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)))).OrderBy(x => x.V), "K", "V");

            // Profiles are ordered by ProfileCode before being projected, so the labels appear in
            // code order.
            ViewBag.ProfileEZ = db.m_Profile.AsEnumerable()
                .Where(x => x.Inactive == false && x.IsDelete == false)
                .OrderBy(x => x.ProfileCode)
                .Select(x => {
                    var result = new ezProfile();
                    result.ID = x.ID;
                    result.ProfileCode = x.ProfileCode + " # " + x.Name+" # "+x.IdentityCard;
                    return result;
                });

            // A new model whose Details is left unset, so the form starts with no profile rows.
            return View(new ezPromotionLink());
        }

        /// <summary>
        /// Saves a new link and its profile rows in two separate SaveChanges calls. If validation
        /// fails, it rebuilds the same lists as the GET action.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(ezPromotionLink ezPromotionLink)
        {
            var cookie = System.Web.HttpContext.Current.User.Identity as System.Web.Security.FormsIdentity;
            NameValueCollection CurrentUserData = cookie.Ticket.GetStructuredUserData();
            Guid aSiteID = Guid.Parse(CurrentUserData["Site"]);

            // An invalid model skips all saving and falls through to the list rebuild below.
            if (ModelState.IsValid)
            {
                // ForceType copies the posted model into an entity. The lines that follow then
                // overwrite ID, the flags and the creation stamps, so posted values for these
                // never reach the database.
                m_PromotionLink m_PromotionLink = ezPromotionLink.ForceType<m_PromotionLink>();
                m_PromotionLink.ID = Guid.NewGuid();
                m_PromotionLink.Inactive = false;
                m_PromotionLink.CreatedDate = DateTime.Now;
                m_PromotionLink.IsDelete = false;
                m_PromotionLink.CreatedBy = System.Web.HttpContext.Current.User.Identity.Name;
                db.m_PromotionLink.Add(m_PromotionLink);
                // The link is saved before its profile rows, which refer to it through
                // PromotionLinkID. If the second save throws, the link stays stored without them.
                db.SaveChanges();

                if (ezPromotionLink.Details != null) {
                    // Every posted row becomes a new profile row, with no check for duplicates, so
                    // a ProfileID posted twice yields two rows.
                    foreach (PromotionLinkProfileModel item in ezPromotionLink.Details)
                    {
                        m_PromotionLinkProfile plp = new m_PromotionLinkProfile();
                        plp.ID = Guid.NewGuid();
                        plp.ProfileID = item.ProfileID;
                        plp.PromotionLinkID = m_PromotionLink.ID;
                        plp.Inactive = false;
                        plp.CreatedDate = DateTime.Now;
                        plp.IsDelete = false;
                        plp.CreatedBy = System.Web.HttpContext.Current.User.Identity.Name;
                        db.m_PromotionLinkProfile.Add(plp);
                    }
                    db.SaveChanges();
                }

                return RedirectToAction("Index");
            }
            //Xử lý lại list
            ViewBag.PromotionID = new SelectList(
                        db.m_Promotion.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false)
                        .Select(x => new KeyValueItem<Guid, string>(x.ID, string.Join("", x.m_Promotion_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)))).OrderBy(x => x.V), "K", "V");

            ViewBag.ProfileLevelID = new SelectList(db.m_ProfileLevel.Where(x => x.Inactive == false && x.IsDelete == false), "ID", "Name");

            ViewBag.ServiceRateID = new SelectList(
                        db.m_ServiceRate.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false && x.SiteID == aSiteID)
                        .Select(x => new KeyValueItem<Guid, string>(x.ID, string.Join("", x.m_ServiceRate_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)))).OrderBy(x => x.V), "K", "V");

            ViewBag.ServiceID = new SelectList(
                        db.m_Service.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false && (x.SiteID == aSiteID && x.ServiceGroupID != null && x.m_ServiceGroup.Type == "REVENUES"))
                        .Select(x => new KeyValueItem<Guid, string>(x.ID, string.Join("", x.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)))).OrderBy(x => x.V), "K", "V");

            ViewBag.ProfileEZ = db.m_Profile.AsEnumerable()
                .Where(x => x.Inactive == false && x.IsDelete == false)
                .OrderBy(x => x.ProfileCode)
                .Select(x => {
                    var result = new ezProfile();
                    result.ID = x.ID;
                    result.ProfileCode = x.ProfileCode + " # " + x.Name + " # " + x.IdentityCard;
                    return result;
                });
            // Returns the posted model so that the user's input, including the profile rows, is
            // shown again next to the error messages.
            return View(ezPromotionLink);
        }

        /// <summary>
        /// Loads a link into the edit model and adds its current profile rows, then builds the
        /// dropdowns with the stored values preselected.
        /// </summary>
        public ActionResult Edit(Guid? id)
        {
            var cookie = System.Web.HttpContext.Current.User.Identity as System.Web.Security.FormsIdentity;
            NameValueCollection CurrentUserData = cookie.Ticket.GetStructuredUserData();
            Guid aSiteID = Guid.Parse(CurrentUserData["Site"]);

            if (id == null)
            {
                return new HttpStatusCodeResult(System.Net.HttpStatusCode.BadRequest);
            }
            m_PromotionLink m_PromotionLink = db.m_PromotionLink.Find(id);
            if (m_PromotionLink == null)
            {
                return HttpNotFound();
            }

            // ForceType copies the entity into the view model that the edit form posts back.
            ezPromotionLink ezPromotionLink = m_PromotionLink.ForceType<ezPromotionLink>();

            // Only active, non-deleted profile rows become editor rows. Each carries its own ID,
            // so the POST can update that row instead of inserting a new one.
            ezPromotionLink.Details = m_PromotionLink.m_PromotionLinkProfile
                .Where(x => x.Inactive == false && x.IsDelete == false)
                .Select(x => new PromotionLinkProfileModel()
                {
                    ID = x.ID,
                    ProfileID = x.ProfileID,
                    PromotionLinkID = x.PromotionLinkID
                }).ToList();

            ViewBag.PromotionID = new SelectList(
                        db.m_Promotion.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false)
                        .Select(x => new KeyValueItem<Guid, string>(x.ID, string.Join("", x.m_Promotion_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)))).OrderBy(x => x.V), 
                        "K", "V", m_PromotionLink.PromotionID);

            ViewBag.ProfileLevelID = new SelectList(db.m_ProfileLevel.Where(x => x.Inactive == false && x.IsDelete == false), "ID", "Name", m_PromotionLink.ProfileLevelID);

            ViewBag.ServiceRateID = new SelectList(
                        db.m_ServiceRate.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false && x.SiteID == aSiteID)
                        .Select(x => new KeyValueItem<Guid, string>(x.ID, string.Join("", x.m_ServiceRate_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)))).OrderBy(x => x.V), 
                        "K", "V", m_PromotionLink.ServiceRateID);

            ViewBag.ServiceID = new SelectList(
                        db.m_Service.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false && (x.SiteID == aSiteID && x.ServiceGroupID != null && x.m_ServiceGroup.Type == "REVENUES"))
                        .Select(x => new KeyValueItem<Guid, string>(x.ID, string.Join("", x.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)))).OrderBy(x => x.V), 
                        "K", "V", m_PromotionLink.ServiceID);

            ViewBag.ProfileEZ = db.m_Profile.AsEnumerable()
                .Where(x => x.Inactive == false && x.IsDelete == false)
                .OrderBy(x => x.ProfileCode)
                .Select(x => {
                    var result = new ezProfile();
                    result.ID = x.ID;
                    result.ProfileCode = x.ProfileCode + " # " + x.Name + " # " + x.IdentityCard;
                    return result;
                });

            return View(ezPromotionLink);
        }

        /// <summary>
        /// Updates the link's fields, then brings its profile rows in line with the posted list:
        /// posted rows with an ID are updated, rows without one are inserted, and active profiles
        /// that are missing from the list are deactivated.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(ezPromotionLink m_PromotionLink, Guid id)
        {
            var cookie = System.Web.HttpContext.Current.User.Identity as System.Web.Security.FormsIdentity;
            NameValueCollection CurrentUserData = cookie.Ticket.GetStructuredUserData();
            Guid aSiteID = Guid.Parse(CurrentUserData["Site"]);

            m_PromotionLink oldM_PromotionLink = db.m_PromotionLink.Find(id);
            // The link must exist and its service rate must belong to the current site, otherwise
            // the result is 404. A link with no service rate gives null from ?., which never
            // equals aSiteID, so it also gets 404.
            if (oldM_PromotionLink == null || oldM_PromotionLink.m_ServiceRate?.SiteID != aSiteID)
            {
                return HttpNotFound();
            }

            if (ModelState.IsValid)
            {
                // Only these fields are taken from the form. CreatedBy, CreatedDate and IsDelete
                // keep their stored values.
                oldM_PromotionLink.ProfileLevelID = m_PromotionLink.ProfileLevelID;
                oldM_PromotionLink.ServiceRateID = m_PromotionLink.ServiceRateID;
                oldM_PromotionLink.PromotionID = m_PromotionLink.PromotionID;
                oldM_PromotionLink.ServiceID = m_PromotionLink.ServiceID;
                oldM_PromotionLink.Inactive = m_PromotionLink.Inactive;
                oldM_PromotionLink.UpdatedDate = DateTime.Now;
                oldM_PromotionLink.UpdatedBy = System.Web.HttpContext.Current.User.Identity.Name;
                db.SaveChanges();

                //Tiến hành update thông tin chi tiết PromotionLink Profile (được dùng để xác định Profile thuộc PromotionLink này).
                if (m_PromotionLink.Details == null)
                {
                    // No posted rows means the user removed them all, so every profile row of this
                    // link is set inactive. This includes rows that were already inactive or
                    // deleted, whose update stamps are refreshed as well.
                    foreach (var item in db.m_PromotionLinkProfile.Where(x => x.PromotionLinkID == id))
                    {
                        var plp = db.m_PromotionLinkProfile.FirstOrDefault(x => x.ID == item.ID);
                        plp.Inactive = true;
                        plp.UpdatedDate = DateTime.Now;
                        plp.UpdatedBy = System.Web.HttpContext.Current.User.Identity.Name;
                    }
                    db.SaveChanges();
                }
                else
                {
                    foreach (PromotionLinkProfileModel item in m_PromotionLink.Details)
                    {
                        // A row with an ID already exists and only has its ProfileID replaced. It
                        // keeps its active state and audit fields.
                        if (item.ID != null)
                        {
                            var plp = db.m_PromotionLinkProfile.Find(item.ID.Value);
                            plp.ProfileID = item.ProfileID;
                            continue;
                        }
                        else
                        {
                            // A row without an ID is new and is attached to this link as active.
                            db.m_PromotionLinkProfile.Add(new m_PromotionLinkProfile()
                            {
                                ID = Guid.NewGuid(),
                                ProfileID = item.ProfileID,
                                PromotionLinkID = id,
                                Inactive = false,
                                IsDelete = false,
                                CreatedDate = DateTime.Now,
                                CreatedBy = System.Web.HttpContext.Current.User.Identity.Name
                            });
                        }
                    }
                    // Saving here first puts newly inserted rows in the database before the
                    // deactivation step below compares profile IDs.
                    db.SaveChanges();

                    // Deactivates profiles that were active before but are absent from the posted
                    // list. For example, with active {A, B, C} and posted {A, C, D}, D was
                    // inserted above and B is deactivated here. Except also removes duplicate IDs.
                    foreach (var item in oldM_PromotionLink.m_PromotionLinkProfile.Where(x => x.Inactive == false && x.IsDelete == false)
                        .Select(x => x.ProfileID)
                        .Except(m_PromotionLink.Details.Select(x => x.ProfileID)))
                    {
                        // Only the first row found for that profile and link is deactivated in
                        // each pass of the loop.
                        var plp = db.m_PromotionLinkProfile.FirstOrDefault(x => x.ProfileID == item.Value && x.PromotionLinkID == id);
                        if (plp!=null)
                        {
                            plp.Inactive = true;
                            plp.UpdatedDate = DateTime.Now;
                            plp.UpdatedBy = System.Web.HttpContext.Current.User.Identity.Name;
                        }
                    }
                    db.SaveChanges();
                }

                return RedirectToAction("Index");
            }
            //Xử lý lại list
            ViewBag.PromotionID = new SelectList(
                        db.m_Promotion.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false)
                        .Select(x => new KeyValueItem<Guid, string>(x.ID, string.Join("", x.m_Promotion_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)))).OrderBy(x => x.V), "K", "V", m_PromotionLink.PromotionID);

            ViewBag.ProfileLevelID = new SelectList(db.m_ProfileLevel.Where(x => x.Inactive == false && x.IsDelete == false), "ID", "Name", m_PromotionLink.ProfileLevelID);

            ViewBag.ServiceRateID = new SelectList(
                        db.m_ServiceRate.AsEnumerable().Where(x => x.Inactive == false && x.SiteID == aSiteID && x.IsDelete == false)
                        .Select(x => new KeyValueItem<Guid, string>(x.ID, string.Join("", x.m_ServiceRate_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)))).OrderBy(x => x.V), "K", "V", m_PromotionLink.ServiceRateID);

            ViewBag.ServiceID = new SelectList(
                        db.m_Service.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false && (x.SiteID == aSiteID && x.ServiceGroupID != null && x.m_ServiceGroup.Type == "REVENUES"))
                        .Select(x => new KeyValueItem<Guid, string>(x.ID, string.Join("", x.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)))).OrderBy(x => x.V), "K", "V", m_PromotionLink.ServiceID);

            ViewBag.ProfileEZ = db.m_Profile.AsEnumerable()
                .Where(x => x.Inactive == false && x.IsDelete == false)
                .OrderBy(x => x.ProfileCode)
                .Select(x => {
                    var result = new ezProfile();
                    result.ID = x.ID;
                    result.ProfileCode = x.ProfileCode + " # " + x.Name + " # " + x.IdentityCard;
                    return result;
                });

            // Redisplays the posted model with lists preselected from the posted values, so the
            // user's choices survive a failed validation.
            return View(m_PromotionLink);
        }

        /// <summary>
        /// Shows the delete confirmation page for a link, or returns 400 when no id is given and
        /// 404 when no link matches.
        /// </summary>
        public ActionResult Delete(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(System.Net.HttpStatusCode.BadRequest);
            }
            m_PromotionLink m_PromotionLink = db.m_PromotionLink.Find(id);
            if (m_PromotionLink == null)
            {
                return HttpNotFound();
            }
            return View(m_PromotionLink);
        }

        /// <summary>
        /// ActionName maps this method to a POST of Delete, so it can share the GET action's URL
        /// despite having its own method name.
        /// </summary>
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(Guid id)
        {
            var cookie = System.Web.HttpContext.Current.User.Identity as System.Web.Security.FormsIdentity;
            // Uses the same site check as Edit: a link whose service rate belongs to another site
            // is answered with 404.
            Guid aSiteID = Guid.Parse(cookie.Ticket.GetStructuredUserData()["Site"]);
            m_PromotionLink m_PromotionLink = db.m_PromotionLink.Find(id);
            if (m_PromotionLink == null || m_PromotionLink.m_ServiceRate?.SiteID != aSiteID)
            {
                return HttpNotFound();
            }
            // When CommonAction.CheckDeleteData returns false, a model error is added. This makes
            // ModelState invalid, so the confirmation view is shown again instead of the record
            // being deleted.
            var check = CommonAction.CheckDeleteData("m_PromotionLink", id);
            if (!check) ModelState.AddModelError("", "Không thể xóa dữ liệu do đã có các dữ liệu liên quan. Bạn cần kiểm tra lại thông tin trước khi xóa dữ liệu.");
            if (ModelState.IsValid)
            {
                // Soft delete: the row stays in the table and only IsDelete is set, which the grid
                // filters on. The link's profile rows are left unchanged.
                m_PromotionLink.IsDelete = true;
                m_PromotionLink.UpdatedDate = DateTime.Now;
                m_PromotionLink.UpdatedBy = System.Web.HttpContext.Current.User.Identity.Name;
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            return View(m_PromotionLink);
        }

        /// <summary>
        /// Releases the shared context when the controller is disposed at the end of the request.
        /// </summary>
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
