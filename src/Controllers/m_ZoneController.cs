/*
 * Manages zone records that belong to the signed-in user's site. Every action except Index and the
 * GET Create reads the site ID from the "Site" entry of the forms ticket's user data, and only
 * touches zones with that site ID. DataHandler returns filtered, sorted and paged rows as JSON,
 * and Export writes the same kind of filtered list to an xlsx file. Details and Edit pair each
 * zone with one translation entry per active language. Create, Edit and DeleteConfirmed write
 * through one entity context, which is disposed together with the controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using WebsiteProject.Helper;

using WebsiteProject.Models;

using System.Net;
using System.Data.Entity;
using System.Web.WebPages;
using System.Data.Entity.SqlServer;
using System.Data;
using System.Data.SqlClient;
using System.Dynamic;
using System.Collections.Specialized;
using System.IO;
using FormsAuthenticationExtensions;
using System.Web.UI.WebControls;
using OfficeOpenXml;
using Newtonsoft.Json;

namespace WebsiteProject.Controllers
{
    [AuthorizeController]
    public class m_ZoneController : BaseController
    {
        /// <summary>
        /// One context serves all actions of a request on this controller instance, so entities
        /// loaded in an action stay tracked until SaveChanges or Dispose.
        /// </summary>
        private ezTicketEntities db = new ezTicketEntities();

        /// <summary>
        /// The state text goes to the view unchanged and defaults to "false" when the query string
        /// leaves it out.
        /// </summary>
        public ActionResult Index(string state = "false")
        {
            ViewBag.State = state;
            return View();
        }

        /// <summary>
        /// Builds the grid response from the posted grid parameters. Any exception is returned as
        /// JSON with an error field instead of rows. That includes a missing or malformed "Site"
        /// value, which makes Guid.Parse throw.
        /// </summary>
        public JsonResult DataHandler(DTParameters param)
        {
            try
            {
                NameValueCollection rCollection = ((System.Web.Security.FormsIdentity)System.Web.HttpContext.Current.User.Identity).Ticket.GetStructuredUserData();
                var aSiteID = Guid.Parse(rCollection["Site"]);

                JsonResult json = new JsonResult();

                // Search values are read by column position. Indexes 1 to 7 are zone code,
                // service, type name, created by, created date, updated by and update date. Index
                // 0 is never read, and fewer than eight columns makes the indexer throw.
                List<string> columnSearch = new List<string>();
                foreach (var column in param.Columns)
                {
                    columnSearch.Add(column.Search.Value);
                }

                // AsEnumerable loads every zone row and filters in memory. A null search value
                // turns that column's filter off. Text columns match a case-insensitive substring.
                // Date columns match a substring of the dd/MM/yyyy text, so typing only a month
                // and year also matches. Soft-deleted rows, where IsDelete is true, are left out,
                // and Inactive is not checked here.
                var resultQ = db.m_Zone.AsEnumerable().Where(x => (x.IsDelete == false || x.IsDelete == null) && x.SiteID == aSiteID
                && (columnSearch[1] == null || (x.ZoneCode != null && x.ZoneCode.ToLower().Contains(columnSearch[1].ToLower())))
                && (columnSearch[2] == null || (x.ZoneService != null && x.ZoneService.ToLower().Contains(columnSearch[2].ToLower())))
                && (columnSearch[3] == null || (x.ZoneTypeID != null && (x.m_ZoneType.Name).ToLower().Contains(columnSearch[3].ToLower())))
                && (columnSearch[4] == null || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[4].ToLower())))
                && (columnSearch[5] == null || (x.CreatedDate != null && (x.CreatedDate).ToString("dd/MM/yyyy").Contains(columnSearch[5])))
                && (columnSearch[6] == null || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[6].ToLower())))
                && (columnSearch[7] == null || (x.UpdateDate != null && (x.UpdateDate.Value).ToString("dd/MM/yyyy").Contains(columnSearch[7])))
                ).AsQueryable().SortBy(param.SortOrder).ToList();

                // Paging happens after the projection and uses Start and Length. For example, with
                // 45 matching rows, Start 20 and Length 10, rows 21 to 30 are returned.
                // recordsFiltered and recordsTotal are both 45, because both count the filtered
                // list.
                var dataReturn = new DTResult<ezZone>
                {
                    draw = param.Draw,
                    data = resultQ.Select(x => new ezZone
                    {
                        ID = x.ID,
                        ZoneCode = x.ZoneCode,
                        ZoneService = x.ZoneService,

                        ZoneType = x.ZoneTypeID == null ? "" : x.m_ZoneType.Name,

                        CreatedBy = x.CreatedBy,
                        CreatedDate = x.CreatedDate,
                        UpdatedBy = x.UpdatedBy,
                        UpdateDate = x.UpdateDate

                    }).Skip(param.Start).Take(param.Length).ToList(),
                    recordsFiltered = resultQ.Count(),
                    recordsTotal = resultQ.Count()
                };

                json = Json(dataReturn);

                // Raises the serializer's length limit so that large pages are not rejected during
                // serialization.
                json.MaxJsonLength = Int32.MaxValue;
                return json;
            }
            catch (Exception ex)
            {
                return Json(new {error = ex.Message});
            }

        }

        /// <summary>
        /// The parameters arrive as a JSON string in the query. Unlike DataHandler, this action has
        /// no try/catch, so parse or index errors propagate.
        /// </summary>
        [HttpGet]
        public FileContentResult Export(string data)
        {
            NameValueCollection rCollection = ((System.Web.Security.FormsIdentity)System.Web.HttpContext.Current.User.Identity).Ticket.GetStructuredUserData();
            var aSiteID = Guid.Parse(rCollection["Site"]);

            // Removes every backslash and any surrounding quotes, which unwraps JSON that was sent
            // as a quoted string. For example, "{\"Draw\":1}" wrapped in quotes becomes {"Draw":1}
            // before deserializing.
            data = data.Replace("\\", string.Empty).Trim('"');
            var param = JsonConvert.DeserializeObject<DTParameters>(data);

            List<string> columnSearch = new List<string>();
            foreach (var column in param.Columns)
            {
                columnSearch.Add(column.Search.Value);
            }

            // An empty Para0 selects a plain export. Any other value adds a zone code filter taken
            // from Para1.
            if (string.IsNullOrEmpty(param.Para0))
            {
                // The export keeps rows by Inactive as well as IsDelete, and an empty string turns
                // off a column filter.
                var resultQ = db.m_Zone.AsEnumerable().Where(x => x.Inactive == false && (x.IsDelete == false || x.IsDelete == null) && x.SiteID == aSiteID
                && (columnSearch[1] == "" || (x.ZoneCode != null && x.ZoneCode.ToLower().Contains(columnSearch[1].ToLower())))
                && (columnSearch[2] == "" || (x.ZoneService != null && x.ZoneService.ToLower().Contains(columnSearch[2].ToLower())))
                && (columnSearch[3] == "" || (x.ZoneTypeID != null && (x.m_ZoneType.Name).ToLower().Contains(columnSearch[3].ToLower())))
                && (columnSearch[4] == "" || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[4].ToLower())))
                && (columnSearch[5] == "" || (x.CreatedDate != null && (x.CreatedDate).ToString("dd/MM/yyyy").Contains(columnSearch[5])))
                && (columnSearch[6] == "" || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[6].ToLower())))
                && (columnSearch[7] == "" || (x.UpdateDate != null && (x.UpdateDate.Value).ToString("dd/MM/yyyy").Contains(columnSearch[7])))
                ).AsQueryable().SortBy(param.SortOrder);

                // The property names of the anonymous type become the header row, because
                // LoadFromCollection is called with true.
                var dataTable = resultQ.Select(x => new { x.ZoneCode, x.ZoneService, ZoneType = x.ZoneTypeID == null ? "" : x.m_ZoneType.Name, x.CreatedBy, x.CreatedDate, x.UpdatedBy, UpdatedDate = x.UpdateDate })
                                .ToList();

                byte[] result;
                // The package is built in memory, and its bytes are taken before the using block
                // disposes it.
                using (ExcelPackage xlPackage = new ExcelPackage())
                {
                    var worksheet = xlPackage.Workbook.Worksheets.Add("Sheet1");
                    worksheet.Cells[1, 1].LoadFromCollection(dataTable, true);
                    result = xlPackage.GetAsByteArray();

                }
                // Every export is downloaded under the same fixed file name.
                var fileName = string.Format("ExportData.xlsx");

                return File(result, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", fileName);
            }
            else
            {
                // A null Para1 turns the extra zone code filter off. Otherwise it applies on top
                // of the column 1 search, so a row must match both.
                var resultQ = db.m_Zone.AsEnumerable().Where(x => x.Inactive == false && (x.IsDelete == false || x.IsDelete == null) && x.SiteID == aSiteID 
                && (param.Para1 == null || (x.ZoneCode != null && x.ZoneCode.ToLower().Contains(param.Para1.ToLower())))
                && (columnSearch[1] == "" || (x.ZoneCode != null && x.ZoneCode.ToLower().Contains(columnSearch[1].ToLower())))
                && (columnSearch[2] == "" || (x.ZoneService != null && x.ZoneService.ToLower().Contains(columnSearch[2].ToLower())))
                && (columnSearch[3] == "" || (x.ZoneTypeID != null && (x.m_ZoneType.Name).ToLower().Contains(columnSearch[3].ToLower())))
                && (columnSearch[4] == "" || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[4].ToLower())))
                && (columnSearch[5] == "" || (x.CreatedDate != null && (x.CreatedDate).ToString("dd/MM/yyyy").Contains(columnSearch[5])))
                && (columnSearch[6] == "" || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[6].ToLower())))
                && (columnSearch[7] == "" || (x.UpdateDate != null && (x.UpdateDate.Value).ToString("dd/MM/yyyy").Contains(columnSearch[7])))
                ).AsQueryable().SortBy(param.SortOrder);

                var dataTable = resultQ.Select(x => new { x.ZoneCode, x.ZoneService, ZoneType = x.ZoneTypeID == null ? "" : x.m_ZoneType.Name, x.CreatedBy, x.CreatedDate, x.UpdatedBy, UpdateDated = x.UpdateDate })
                                .ToList();

                byte[] result;
                using (ExcelPackage xlPackage = new ExcelPackage())
                {
                    var worksheet = xlPackage.Workbook.Worksheets.Add("Sheet1");
                    worksheet.Cells[1, 1].LoadFromCollection(dataTable, true);
                    result = xlPackage.GetAsByteArray();
                }

                var fileName = string.Format("ExportData.xlsx");

                return File(result, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", fileName);
            }
        }

        /// <summary>
        /// A missing id gives 400. Lookup matches only ID and SiteID, so a zone from another site
        /// gives 404, and a soft-deleted zone is still found.
        /// </summary>
        public ActionResult Details(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }

            NameValueCollection rCollection = ((System.Web.Security.FormsIdentity)System.Web.HttpContext.Current.User.Identity).Ticket.GetStructuredUserData();
            var aSiteID = Guid.Parse(rCollection["Site"]);
            var zoneID = id.Value;

            m_Zone m_Zone = db.m_Zone.FirstOrDefault(x => x.ID == zoneID && x.SiteID == aSiteID);
            if (m_Zone == null)
            {
                return HttpNotFound();
            }

            var data = m_Zone.ForceType<ezZone>();

            // Starts from the translations the zone already has.
            List<ezZone_i18n> ls = m_Zone.m_Zone_i18n.Select(x => new ezZone_i18n
            {
                ID = x.ID,
                Description = x.Description,
                LangCode = x.LangCode,
                Title = x.Title,
                ZoneID = x.ZoneID
            }).ToList();

            // Adds a blank entry for each active language that has no translation yet, so the view
            // gets one slot per language.
            foreach (var item in db.m_Language.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.CreatedDate).Select(x => x.LangCode))
            {
                if (ls.Count(x => x.LangCode == item) == 0)
                {
                    ls.Add(new ezZone_i18n { LangCode = item });
                }
            }

            // Sorts by LangCode in descending order. For example, an existing "vi" translation
            // plus a blank "en" entry gives vi first, then en.
            data.ZoneLang = ls.OrderByDescending(x => x.LangCode).ToList();

            // Offers only active, non-deleted zone types, ordered by name, with the zone's current
            // type preselected.
            ViewBag.ZoneTypeID = new SelectList(db.m_ZoneType.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.Name), "ID", "Name", m_Zone.ZoneTypeID);
            return View(data);
        }

        public ActionResult Create()
        {
            ViewBag.ZoneTypeID = new SelectList(db.m_ZoneType.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.Name), "ID", "Name");

            // Builds one empty translation per active language, in the order those languages were
            // created.
            List<ezZone_i18n> ls = db.m_Language.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.CreatedDate).Select(x => new ezZone_i18n
            {
                LangCode = x.LangCode
            }).ToList();

            ezZone m_Zone = new ezZone
            {
                ZoneLang = ls
            };

            return View(m_Zone);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(ezZone ezZone)
        {
            NameValueCollection rCollection = ((System.Web.Security.FormsIdentity)System.Web.HttpContext.Current.User.Identity).Ticket.GetStructuredUserData();
            var aSiteID = Guid.Parse(rCollection["Site"]);

            // The count has no IsDelete filter, so a soft-deleted zone in the same site still
            // blocks reuse of its code.
            if (db.m_Zone.Count(x => x.ZoneCode == ezZone.ZoneCode && x.SiteID == aSiteID) > 0)
            {
                ModelState.AddModelError("", "Zone code trong cùng site không được phép trùng lặp.");
            }

            if (ModelState.IsValid)
            {
                // The server sets ID, site, state and creation audit fields, replacing any values
                // that came from the form.
                m_Zone m_Zone = ezZone.ForceType<m_Zone>();

                m_Zone.ID = Guid.NewGuid();
                m_Zone.Inactive = false;
                m_Zone.SiteID = aSiteID;
                m_Zone.CreatedDate = DateTime.Now;
                m_Zone.IsDelete = false;
                m_Zone.CreatedBy = HttpContext.User.Identity.Name;

                db.m_Zone.Add(m_Zone);

                // The zone row is committed before the translation loop, so ZoneLang must not be
                // null. If a translation save fails, the zone row stays saved.
                db.SaveChanges();

                // Each posted language becomes a new translation row tied to the new zone ID, and
                // each row is saved on its own.
                foreach (var item in ezZone.ZoneLang)
                {
                    m_Zone_i18n obj = new m_Zone_i18n();

                    obj.ID = Guid.NewGuid();
                    obj.IsDelete = false;
                    obj.ZoneID = m_Zone.ID;
                    obj.LangCode = item.LangCode;
                    obj.Title = item.Title;
                    obj.Description = item.Description;

                    db.m_Zone_i18n.Add(obj);
                    db.SaveChanges();
                }

                return RedirectToAction("Index");
            }

            // On failure the form is shown again with the posted model. The type list has no
            // preselected value.
            ViewBag.ZoneTypeID = new SelectList(db.m_ZoneType.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.Name), "ID", "Name");
            return View(ezZone);
        }

        /// <summary>
        /// Loads data exactly as Details does: a site-scoped lookup, translations merged with blank
        /// entries for the active languages, and a descending LangCode order.
        /// </summary>
        public ActionResult Edit(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }

            NameValueCollection rCollection = ((System.Web.Security.FormsIdentity)System.Web.HttpContext.Current.User.Identity).Ticket.GetStructuredUserData();
            var aSiteID = Guid.Parse(rCollection["Site"]);
            var zoneID = id.Value;

            m_Zone m_Zone = db.m_Zone.FirstOrDefault(x => x.ID == zoneID && x.SiteID == aSiteID);
            if (m_Zone == null)
            {
                return HttpNotFound();
            }

            var data = m_Zone.ForceType<ezZone>();

            List<ezZone_i18n> ls = m_Zone.m_Zone_i18n.Select(x => new ezZone_i18n
            {
                ID = x.ID,
                Description = x.Description,
                LangCode = x.LangCode,
                Title = x.Title,
                ZoneID = x.ZoneID
            }).ToList();

            foreach (var item in db.m_Language.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.CreatedDate).Select(x => x.LangCode))
            {
                if (ls.Count(x => x.LangCode == item) == 0)
                {
                    ls.Add(new ezZone_i18n { LangCode = item });
                }
            }

            data.ZoneLang = ls.OrderByDescending(x => x.LangCode).ToList();

            ViewBag.ZoneTypeID = new SelectList(db.m_ZoneType.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.Name), "ID", "Name", m_Zone.ZoneTypeID);
            return View(data);
        }

        /// <summary>
        /// The zone is identified by the id argument, not by any ID in the posted model, and the
        /// lookup is limited to the user's site.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(ezZone m_Zone, Guid id)
        {
            NameValueCollection rCollection = ((System.Web.Security.FormsIdentity)System.Web.HttpContext.Current.User.Identity).Ticket.GetStructuredUserData();
            var aSiteID = Guid.Parse(rCollection["Site"]);

            var data = db.m_Zone.FirstOrDefault(x => x.ID == id && x.SiteID == aSiteID);
            if (data == null)
            {
                return HttpNotFound();
            }

            // Uniqueness is checked only when the code changes. The new code is put on the tracked
            // entity even when a duplicate is found, but it is saved only on the valid path below.
            if (data.ZoneCode != m_Zone.ZoneCode)
            {
                if (db.m_Zone.Count(x => x.ZoneCode == m_Zone.ZoneCode && x.SiteID == aSiteID) > 0)
                {
                    ModelState.AddModelError("", "Zone code trong cùng site không được phép trùng lặp.");
                }

                data.ZoneCode = m_Zone.ZoneCode;
            }

            if (ModelState.IsValid)
            {
                // Only service, type, Inactive and the update audit fields are copied. Site and
                // creation fields keep their stored values.
                data.ZoneService = m_Zone.ZoneService;
                data.ZoneTypeID = m_Zone.ZoneTypeID;
                data.Inactive = m_Zone.Inactive;
                data.UpdateDate = DateTime.Now;
                data.UpdatedBy = HttpContext.User.Identity.Name;

                db.SaveChanges();

                foreach (var item in m_Zone.ZoneLang) // Lặp qua tất cả các ngôn ngữ đã được gửi lên từ form
                {
                    // Matches a posted translation to a stored one by LangCode among this zone's
                    // translations. No match inserts a new row; a match overwrites Title and
                    // Description. Stored languages that are not posted stay as they are.
                    var langObj = data.m_Zone_i18n.FirstOrDefault(x => x.LangCode == item.LangCode);

                    if (langObj == null)
                    {
                        m_Zone_i18n obj = new m_Zone_i18n();

                        obj.ID = Guid.NewGuid();
                        obj.IsDelete = false;
                        obj.ZoneID = id;
                        obj.LangCode = item.LangCode;
                        obj.Title = item.Title;
                        obj.Description = item.Description;

                        db.m_Zone_i18n.Add(obj);
                        db.SaveChanges();
                    }
                    else
                    {
                        langObj.Title = item.Title;
                        langObj.Description = item.Description;

                        db.SaveChanges();
                    }
                }

                return RedirectToAction("Index");
            }

            // On failure the posted model is shown again, with the posted type preselected.
            ViewBag.ZoneTypeID = new SelectList(db.m_ZoneType.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.Name), "ID", "Name", m_Zone.ZoneTypeID);
            return View(m_Zone);
        }

        /// <summary>
        /// Shows a confirmation page for a zone in the user's site. A missing id gives 400 and an
        /// unknown zone gives 404.
        /// </summary>
        public ActionResult Delete(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            NameValueCollection rCollection = ((System.Web.Security.FormsIdentity)System.Web.HttpContext.Current.User.Identity).Ticket.GetStructuredUserData();
            var aSiteID = Guid.Parse(rCollection["Site"]);
            var zoneID = id.Value;
            m_Zone m_Zone = db.m_Zone.FirstOrDefault(x => x.ID == zoneID && x.SiteID == aSiteID);
            if (m_Zone == null)
            {
                return HttpNotFound();
            }
            return View(m_Zone);
        }

        /// <summary>
        /// ActionName maps this handler to POST Delete, because its C# signature would otherwise
        /// clash with the GET Delete method.
        /// </summary>
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(Guid id)
        {
            NameValueCollection rCollection = ((System.Web.Security.FormsIdentity)System.Web.HttpContext.Current.User.Identity).Ticket.GetStructuredUserData();
            var aSiteID = Guid.Parse(rCollection["Site"]);

            m_Zone m_Zone = db.m_Zone.FirstOrDefault(x => x.ID == id && x.SiteID == aSiteID);
            if (m_Zone == null)
            {
                return HttpNotFound();
            }

            // A false result from CheckDeleteData adds a model error. That makes ModelState
            // invalid, so the zone is not deleted.
            if (!CommonAction.CheckDeleteData("m_Zone", id))
            {
                ModelState.AddModelError("", "Không thể xóa dữ liệu do đã có các dữ liệu liên quan. Bạn cần kiểm tra lại thông tin trước khi xóa dữ liệu.");
            }

            if (ModelState.IsValid)
            {
                // A soft delete: the row stays in the table with IsDelete set, and the grid and
                // export then leave it out.
                m_Zone.IsDelete = true;
                m_Zone.UpdateDate = DateTime.Now;
                m_Zone.UpdatedBy = HttpContext.User.Identity.Name;

                db.SaveChanges();

                return RedirectToAction("Index");
            }

            // When deletion is blocked, the confirmation view is shown again and displays the
            // model error.
            return View(m_Zone);
        }

        /// <summary>
        /// Disposes the shared context only when called with disposing set to true.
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
