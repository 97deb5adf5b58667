/*
 * Serves admin pages for free-of-charge records: a paged, column-filtered JSON list for a table
 * view, an Excel export of the same filters, and create, edit, view and soft-delete screens. Each
 * record is a header row in m_FreeOfCharge with detail rows in m_FreeOfChargeService, each naming
 * a service, quantity and discount rate. Create and Edit take FromDate and ToDate as separate
 * dd/MM/yyyy strings and turn them into dates before saving. Edit then syncs the posted detail
 * list against the stored rows. The service drop-down data is rebuilt for the signed-in user's
 * site, read from the forms ticket, whenever a form is shown or shown again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Linq.Dynamic.Core;
using System.Net;
using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Filters;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Globalization;
using System.Security.Cryptography;
using FormsAuthenticationExtensions;
using Newtonsoft.Json;
using OfficeOpenXml;
using WebsiteProject.Helper;
using WebsiteProject.Models;
using WebsiteProject.Models.Editors;
namespace WebsiteProject.Controllers
{
    /// <summary>
    /// All actions share one entity context and are closed by the authorization attribute unless an
    /// action opts out, as GetFreeOfChargeServiceEditor does.
    /// </summary>
    [AuthorizeController]
    public class m_FreeOfChargeController : BaseController
    {
        /// <summary>
        /// One context per controller instance. Every action reads and writes through it, and
        /// Dispose releases it.
        /// </summary>
        private ezTicketEntities db = new ezTicketEntities();

        /// <summary>
        /// Only hands its query values to the view; the list data itself comes later from
        /// DataHandler. State is a string, and defaults to the text "false" when absent.
        /// </summary>
        public ActionResult Index(string flag, string name, string state = "false")
        {
            ViewBag.Name = name;
            ViewBag.Flag = flag;
            ViewBag.State = state;
            return View();
        }

        /// <summary>
        /// Answers a table request: it loads all non-deleted records, filters them by each column's
        /// search text, sorts them, then returns one page together with the counts. Any exception
        /// is caught and returned as JSON with an error field instead of rows.
        /// </summary>
        public JsonResult DataHandler(DTParameters param)
        {
            try
            {
                // Indexes here follow the table's column order. Index 0 is never read, and 1 to 9
                // map to Type, Quantity, FromDate, ToDate, Description, CreatedBy, CreatedDate,
                // UpdatedBy, UpdatedDate. Fewer than ten columns makes the filter throw, which
                // ends in the error JSON.
                List<string> columnSearch = new List<string>();

                foreach (var col in param.Columns)
                {
                    columnSearch.Add(col.Search.Value); //Add search value each columns
                }
                
                List<ezFreeOfCharge> _data = new List<ezFreeOfCharge>();
                // Both branches build the same query, so Para0 does not change the rows returned.
                if (param.Para0 == null)
                {
                    // Only the IsDelete test runs in the database; a null IsDelete counts as not
                    // deleted. AsEnumerable pulls every such row into memory, and the column
                    // filters and sort run there. A null search value means no filter for that
                    // column. Text columns match case-insensitively by substring, and Quantity
                    // must match exactly, so "5" matches 5 but not 15. Dates are compared as
                    // dd/MM/yyyy text, so a partial search such as "/03/" matches any date in
                    // March.
                    _data = db.m_FreeOfCharge
                        .Where(x => true
                                && (x.IsDelete == null || x.IsDelete == false)
                        )
                        .Select(x => new ezFreeOfCharge
                        {
                            ID = x.ID,
                            Type = x.Type,
                            Quantity = x.Quantity,
                            FromDate = x.FromDate,
                            ToDate = x.ToDate,
                            Description = x.Description,
                            CreatedBy = x.CreatedBy,
                            CreatedDate = x.CreatedDate,
                            UpdatedBy = x.UpdatedBy,
                            UpdatedDate = x.UpdatedDate
                        })
                        .AsEnumerable()
                        .Where(x =>
                            (columnSearch[1] == null || (x.Type != null && x.TypeStr.ToLower().Contains(columnSearch[1].ToLower()))) &&
                            (columnSearch[2] == null || (x.Quantity != null && x.Quantity.Value.ToString() == columnSearch[2])) &&
                            (columnSearch[3] == null || (x.FromDate != null && x.FromDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[3]))) &&
                            (columnSearch[4] == null || (x.ToDate != null && x.ToDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[4]))) &&
                            (columnSearch[5] == null || (x.Description != null && x.Description.ToLower().Contains(columnSearch[5].ToLower()))) &&
                            (columnSearch[6] == null || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[6].ToLower()))) &&
                            (columnSearch[7] == null || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[7]))) &&
                            (columnSearch[8] == null || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[8].ToLower()))) &&
                            (columnSearch[9] == null || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[9])))
                        )
                        .AsQueryable().SortBy(param.SortOrder).ToList();
                }
                else
                {
                    // Same filter, projection and sort as the Para0 == null branch.
                    _data = db.m_FreeOfCharge
                        .Where(x => true
                                && (x.IsDelete == null || x.IsDelete == false)
                        )
                        .Select(x => new ezFreeOfCharge
                        {
                            ID = x.ID,
                            Type = x.Type,
                            Quantity = x.Quantity,
                            FromDate = x.FromDate,
                            ToDate = x.ToDate,
                            Description = x.Description,
                            CreatedBy = x.CreatedBy,
                            CreatedDate = x.CreatedDate,
                            UpdatedBy = x.UpdatedBy,
                            UpdatedDate = x.UpdatedDate
                        })
                        .AsEnumerable()
                        .Where(x =>
                            (columnSearch[1] == null || (x.Type != null && x.TypeStr.ToLower().Contains(columnSearch[1].ToLower()))) &&
                            (columnSearch[2] == null || (x.Quantity != null && x.Quantity.Value.ToString() == columnSearch[2])) &&
                            (columnSearch[3] == null || (x.FromDate != null && x.FromDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[3]))) &&
                            (columnSearch[4] == null || (x.ToDate != null && x.ToDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[4]))) &&
                            (columnSearch[5] == null || (x.Description != null && x.Description.ToLower().Contains(columnSearch[5].ToLower()))) &&
                            (columnSearch[6] == null || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[6].ToLower()))) &&
                            (columnSearch[7] == null || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[7]))) &&
                            (columnSearch[8] == null || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[8].ToLower()))) &&
                            (columnSearch[9] == null || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[9])))
                        )
                        .AsQueryable().SortBy(param.SortOrder).ToList();
                }
                    
                // recordsFiltered and recordsTotal both hold the filtered count. Skip and Take cut
                // the page from the sorted list; for example, Start 20 and Length 10 give the 21st
                // to 30th matching rows.
                var _result = new DTResult<ezFreeOfCharge>
                {
                    draw = param.Draw, //Request Number 1,2...,n
                    data = _data.Skip(param.Start).Take(param.Length).ToList(), //using linq to get data as much as request
                    recordsFiltered = _data.Count(),
                    recordsTotal = _data.Count()
                };

                var result = Json(_result);
                // Raises the JSON serializer's length limit so that a large page is not refused
                // for size.
                result.MaxJsonLength = int.MaxValue;
                return result;
            }
            catch (Exception e)
            {
                // Returns a normal JSON result carrying only the message, so the client has to
                // check for an error field.
                return Json(new { error = e.Message });
            }
        }

        /// <summary>
        /// Rebuilds the table's filters from a JSON query string and streams the matching rows as
        /// an .xlsx file. A null data argument throws before any query runs.
        /// </summary>
        [HttpGet]
        public FileContentResult Export(string data)
        {
            // Strips every backslash and any outer quotes, so a JSON text that was sent as a
            // quoted string becomes plain JSON again. Backslashes inside search values are removed
            // as well.
            data = data.Replace("\\", string.Empty).Trim('"');
            var param = JsonConvert.DeserializeObject<DTParameters>(data);
            // Same column-to-index mapping as DataHandler. Here an empty string, not null, means
            // no filter for a column.
            List<string> columnSearch = new List<string>();
            foreach (var col in param.Columns)
            {
                columnSearch.Add(col.Search.Value); //Add search value each columns
            }

            // Both branches produce the same rows and file, so Para0 does not change the output.
            if (string.IsNullOrEmpty(param.Para0))
            {
                // Get data to excel
                var _data = db.m_FreeOfCharge
                    .AsEnumerable()
                    .Where(x =>
                        (x.Inactive == false) && (x.IsDelete == null || x.IsDelete == false) &&
                        (columnSearch[1] == "" || (x.Type != null && CommonData.FREEOFCHARGE_TYPE[x.Type.Value].Item2.ToLower().Contains(columnSearch[1].ToLower()))) &&
                        (columnSearch[2] == "" || (x.Quantity != null && x.Quantity.Value.ToString() == columnSearch[2])) &&
                        (columnSearch[3] == "" || (x.FromDate != null && x.FromDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[3]))) &&
                        (columnSearch[4] == "" || (x.ToDate != null && x.ToDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[4]))) &&
                        (columnSearch[5] == "" || (x.Description != null && x.Description.ToLower().Contains(columnSearch[5].ToLower()))) &&
                        (columnSearch[6] == "" || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[6].ToLower()))) &&
                        (columnSearch[7] == "" || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[7]))) &&
                        (columnSearch[8] == "" || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[8].ToLower()))) &&
                        (columnSearch[9] == "" || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[9])))
                    )
                    .AsQueryable().SortBy(param.SortOrder);

                // The columns and their order in the sheet come from this projection. Type is
                // written as its stored value, not its label, and ID is not exported.
                var result = _data.Select(x => new { x.Type, x.Quantity, x.FromDate, x.ToDate, x.Description, x.CreatedBy, x.CreatedDate, x.UpdatedBy, x.UpdatedDate });

                byte[] content = null;

                using (ExcelPackage excel = new ExcelPackage())
                {
                    var workSheet = excel.Workbook.Worksheets.Add("Sheet1");
                    // The true argument writes the property names as a header row in row 1, so
                    // data starts in row 2.
                    workSheet.Cells[1, 1].LoadFromCollection(result, true);
                    // The bytes are taken inside the using block, because the package is unusable
                    // once it is disposed.
                    content = excel.GetAsByteArray();
                }

                var fileName = string.Format("ExportData.xlsx");
                return File(content, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", fileName);
            }
            else
            {
                // Get data to excel
                var _data = db.m_FreeOfCharge
                    .AsEnumerable()
                    .Where(x =>
                        (x.Inactive == false) && (x.IsDelete == null || x.IsDelete == false) &&
                        (columnSearch[1] == "" || (x.Type != null && CommonData.FREEOFCHARGE_TYPE[x.Type.Value].Item2.ToLower().Contains(columnSearch[1].ToLower()))) &&
                        (columnSearch[2] == "" || (x.Quantity != null && x.Quantity.Value.ToString() == columnSearch[2])) &&
                        (columnSearch[3] == "" || (x.FromDate != null && x.FromDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[3]))) &&
                        (columnSearch[4] == "" || (x.ToDate != null && x.ToDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[4]))) &&
                        (columnSearch[5] == "" || (x.Description != null && x.Description.ToLower().Contains(columnSearch[5].ToLower()))) &&
                        (columnSearch[6] == "" || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[6].ToLower()))) &&
                        (columnSearch[7] == "" || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[7]))) &&
                        (columnSearch[8] == "" || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[8].ToLower()))) &&
                        (columnSearch[9] == "" || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[9])))
                    )
                    .AsQueryable().SortBy(param.SortOrder);

                // Same projection as the other branch, so both produce identical sheets.
                var result = _data.Select(x => new { x.Type, x.Quantity, x.FromDate, x.ToDate, x.Description, x.CreatedBy, x.CreatedDate, x.UpdatedBy, x.UpdatedDate });

                byte[] content = null;

                using (ExcelPackage excel = new ExcelPackage())
                {
                    var workSheet = excel.Workbook.Worksheets.Add("Sheet1");
                    workSheet.Cells[1, 1].LoadFromCollection(result, true);
                    content = excel.GetAsByteArray();
                }

                var fileName = string.Format("ExportData.xlsx");
                return File(content, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", fileName);
            }

        }

        /// <summary>
        /// Renders one empty detail row for the service editor, with the site's service list
        /// attached for its drop-down.
        /// </summary>
        [AllowAnonymous]
        public ActionResult GetFreeOfChargeServiceEditor()
        {
            // Site is read from the forms ticket's structured user data. A missing key, or a value
            // that is not a Guid, throws here.
            var structuredCookie = ((FormsIdentity)System.Web.HttpContext.Current.User.Identity).Ticket.GetStructuredUserData();
            Guid aSiteID = Guid.Parse(structuredCookie["Site"]);
            // This query is deferred and runs only when the view enumerates it. Each entry's text
            // is the service code, " - ", then every "vi" title joined with no separator; a
            // service with no such title ends in " - ".
            ViewBag.ServiceEZ = db.m_Service
                .AsEnumerable()
                .Where(x => x.Inactive == false && x.IsDelete == false && x.SiteID == aSiteID)
                .Select(x => new ezService()
                {
                    ID = x.ID,
                    ServiceCode = x.ServiceCode + " - " + string.Join("", x.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title))
                });

            // default a row
            FreeOfChargeServiceModel model = new FreeOfChargeServiceModel();
            // The model is new and has no ID, which Edit's POST treats as a detail to add.
            return PartialView("Editors/_FreeOfChargeServiceEditor", model);
        }

        // GET: /m_FreeOfCharge/Details/5
        public ActionResult Details(Guid? id)
        {
            if (id == null)
            {
                // A missing id is answered with 400; an id with no matching row gets 404 below.
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            // Find returns soft-deleted records too, so they can still be viewed by id.
            m_FreeOfCharge m_FreeOfCharge = db.m_FreeOfCharge.Find(id);
            if (m_FreeOfCharge == null)
            {
                return HttpNotFound();
            }
            // Shows the type's Item2 text, or an empty string when Type is null.
            ViewBag.Type = m_FreeOfCharge.Type.HasValue ? CommonData.FREEOFCHARGE_TYPE[m_FreeOfCharge.Type.Value].Item2 : "";
            return View(m_FreeOfCharge);
        }
        // GET: /m_FreeOfCharge/Create
        public ActionResult Create()
        {
            // Builds the empty form: the type list uses Item1 as the value and Item2 as the text,
            // and the services come from the user's site.
            var structuredCookie = ((FormsIdentity)System.Web.HttpContext.Current.User.Identity).Ticket.GetStructuredUserData();
            Guid aSiteID = Guid.Parse(structuredCookie["Site"]);
            ViewBag.Type = new SelectList(CommonData.FREEOFCHARGE_TYPE, "Item1", "Item2");
            ViewBag.ServiceEZ = db.m_Service
                .AsEnumerable()
                .Where(x => x.Inactive == false && x.SiteID == aSiteID && x.IsDelete == false)
                .Select(x => new ezService()
                {
                    ID = x.ID,
                    ServiceCode = x.ServiceCode + " - " + string.Join("", x.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title))
                });
            // Date fields are posted back as strings, so they start out blank.
            ViewBag.FromDateStr = "";
            ViewBag.ToDateStr = "";
            return View(new ezFreeOfCharge());
        }
        // POST: /m_FreeOfCharge/Create
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(ezFreeOfCharge ezFreeOfCharge, string FromDateStr, string ToDateStr)
        {
            var structuredCookie = ((FormsIdentity)System.Web.HttpContext.Current.User.Identity).Ticket.GetStructuredUserData();
            Guid aSiteID = Guid.Parse(structuredCookie["Site"]);
            // The view model is converted to the entity here; the date fields are then overwritten
            // from the posted strings.
            m_FreeOfCharge m_FreeOfCharge = ezFreeOfCharge.ForceType<m_FreeOfCharge>();
            try
            {
                // A blank string leaves that date as it came from the conversion. The parse
                // requires the exact dd/MM/yyyy pattern. If FromDateStr fails, ToDateStr is never
                // tried, because the exception leaves the block.
                if (!String.IsNullOrWhiteSpace(FromDateStr))
                {
                    m_FreeOfCharge.FromDate = DateTime.ParseExact(FromDateStr, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                }
                if (!String.IsNullOrWhiteSpace(ToDateStr))
                {
                    m_FreeOfCharge.ToDate = DateTime.ParseExact(ToDateStr, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            catch
            {
                // A form-level error makes ModelState invalid, which skips the save below.
                ModelState.AddModelError("", "FromDate/ToDate phải theo format dd/MM/yyyy");
            }

            if (ModelState.IsValid)
            {
                // The header is saved before the details, so each detail can take its generated ID
                // as FreeOfChargeID. If the second save fails, the header stays saved with no
                // details.
                m_FreeOfCharge.ID = Guid.NewGuid();
                m_FreeOfCharge.Inactive = false;
                m_FreeOfCharge.CreatedDate = DateTime.Now;
                m_FreeOfCharge.IsDelete = false;
                m_FreeOfCharge.CreatedBy = HttpContext.User.Identity.Name;
                db.m_FreeOfCharge.Add(m_FreeOfCharge);
                db.SaveChanges();

                // Details must not be null here, or the loop throws after the header has already
                // been saved.
                foreach (FreeOfChargeServiceModel detail in ezFreeOfCharge.Details)
                {
                    var newDetail = new m_FreeOfChargeService()
                    {
                        ID = Guid.NewGuid(),
                        ServiceID = detail.ServiceID,
                        FreeOfChargeID = m_FreeOfCharge.ID,
                        DiscountRate = detail.DiscountRate,
                        Quantity = detail.Quantity,
                        Description = detail.Description,
                        Inactive = false,
                        IsDelete = false,
                        CreatedDate = DateTime.Now,
                        CreatedBy = HttpContext.User.Identity.Name
                    };
                    db.m_FreeOfChargeService.Add(newDetail);
                }
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            // Rebuilds the drop-down data that the failed form needs, and keeps the raw date
            // strings so the user sees what they typed.
            ViewBag.ServiceEZ = db.m_Service
                .AsEnumerable()
                .Where(x => x.Inactive == false && x.IsDelete == false && x.SiteID == aSiteID)
                .Select(x => new ezService()
                {
                    ID = x.ID,
                    ServiceCode = x.ServiceCode + " - " + string.Join("", x.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title))
                });
            ViewBag.FromDateStr = FromDateStr;
            ViewBag.ToDateStr = ToDateStr;
            ViewBag.Type = new SelectList(CommonData.FREEOFCHARGE_TYPE, "Item1", "Item2", m_FreeOfCharge.Type);
            return View(ezFreeOfCharge);
        }
        // GET: /m_FreeOfCharge/Edit/5
        public ActionResult Edit(Guid? id)
        {
            // The site is read before the id is checked, so a bad ticket throws even for a null
            // id.
            var structuredCookie = ((FormsIdentity)System.Web.HttpContext.Current.User.Identity).Ticket.GetStructuredUserData();
            Guid aSiteID = Guid.Parse(structuredCookie["Site"]);
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_FreeOfCharge m_FreeOfCharge = db.m_FreeOfCharge.Find(id);
            if (m_FreeOfCharge == null)
            {
                return HttpNotFound();
            }
            // Dates are sent back as dd/MM/yyyy text, the same pattern the POST parses, so an
            // unchanged form saves the same dates.
            ViewBag.FromDateStr = m_FreeOfCharge.FromDate.HasValue ? m_FreeOfCharge.FromDate.Value.ToString("dd/MM/yyyy") : "";
            ViewBag.ToDateStr = m_FreeOfCharge.ToDate.HasValue ? m_FreeOfCharge.ToDate.Value.ToString("dd/MM/yyyy") : "";
            ViewBag.Type = new SelectList(CommonData.FREEOFCHARGE_TYPE, "Item1", "Item2", m_FreeOfCharge.Type);
            ezFreeOfCharge _result = m_FreeOfCharge.ForceType<ezFreeOfCharge>();

            // Each detail keeps its ID, which is how the POST tells existing rows from new ones.
            _result.Details = m_FreeOfCharge.m_FreeOfChargeService.Select(x => new FreeOfChargeServiceModel
            {
                ID = x.ID,
                Description = x.Description,
                DiscountRate = x.DiscountRate,
                FreeOfChargeID = x.FreeOfChargeID,
                Quantity = x.Quantity,
                ServiceID = x.ServiceID
            });
            ViewBag.ServiceEZ = db.m_Service
                .AsEnumerable()
                .Where(x => x.Inactive == false && x.IsDelete == false && x.SiteID == aSiteID)
                .Select(x => new ezService()
                {
                    ID = x.ID,
                    ServiceCode = x.ServiceCode + " - " + string.Join("", x.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title))
                });
            return View(_result);
        }
        // POST: /m_FreeOfCharge/Edit/5
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(ezFreeOfCharge m_FreeOfCharge, Guid id, string FromDateStr, string ToDateStr)
        {
            var structuredCookie = ((FormsIdentity)System.Web.HttpContext.Current.User.Identity).Ticket.GetStructuredUserData();
            Guid aSiteID = Guid.Parse(structuredCookie["Site"]);
            // The record to change is looked up by the route id, not by the ID in the posted
            // model.
            m_FreeOfCharge model = db.m_FreeOfCharge.Find(id);
            try
            {
                // A blank date string keeps the stored date, so a date cannot be cleared through
                // this form.
                if (!String.IsNullOrWhiteSpace(FromDateStr))
                {
                    model.FromDate = DateTime.ParseExact(FromDateStr, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                }
                if (!String.IsNullOrWhiteSpace(ToDateStr))
                {
                    model.ToDate = DateTime.ParseExact(ToDateStr, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            catch
            {
                ModelState.AddModelError("", "FromDate/ToDate phải theo format dd/MM/yyyy");
            }

            if (ModelState.IsValid)
            {
                // Only Type, Quantity, Description, Inactive and the two dates are changed; the
                // Created fields are left as stored.
                model.Type = m_FreeOfCharge.Type;
                model.Quantity = m_FreeOfCharge.Quantity;
                model.Description = m_FreeOfCharge.Description;
                model.Inactive = m_FreeOfCharge.Inactive;
                model.UpdatedDate = DateTime.Now;
                model.UpdatedBy = HttpContext.User.Identity.Name;
                db.SaveChanges();

                // Check delete details
                var currentDetailIds = model.m_FreeOfChargeService.Select(x => x.ID).ToList();
                var newDetailIds = m_FreeOfCharge.Details.Where(x => x.ID != null).Select(x => x.ID.Value);
                foreach (Guid deleteId in currentDetailIds.Except(newDetailIds))
                {
                    var item = db.m_FreeOfChargeService.Find(deleteId);
                    // Detail rows are hard-deleted, unlike the header's soft delete.
                    db.m_FreeOfChargeService.Remove(item);
                }
                db.SaveChanges();

                // Check add/update details
                foreach (FreeOfChargeServiceModel detail in m_FreeOfCharge.Details)
                {
                    if (detail.ID != null)
                    {
                        // A posted ID that does not belong to this record finds no match and is
                        // ignored.
                        var currentDetail = model.m_FreeOfChargeService.FirstOrDefault(x => x.ID == detail.ID.Value);
                        if (currentDetail != null)
                        {
                            currentDetail.ServiceID = detail.ServiceID;
                            currentDetail.Quantity = detail.Quantity;
                            currentDetail.DiscountRate = detail.DiscountRate;
                            currentDetail.Description = detail.Description;
                        }
                    }
                    else
                    {
                        // New details are tied to the route id.
                        db.m_FreeOfChargeService.Add(new m_FreeOfChargeService()
                        {
                            ID = Guid.NewGuid(),
                            ServiceID = detail.ServiceID,
                            FreeOfChargeID = id,
                            DiscountRate = detail.DiscountRate,
                            Quantity = detail.Quantity,
                            Description = detail.Description,
                            Inactive = false,
                            IsDelete = false,
                            CreatedDate = DateTime.Now,
                            CreatedBy = HttpContext.User.Identity.Name
                        });
                    }
                }
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            // On failure, the posted model is shown again with its own Type selected and the raw
            // date strings.
            ViewBag.Type = new SelectList(CommonData.FREEOFCHARGE_TYPE, "Item1", "Item2", m_FreeOfCharge.Type);
            ViewBag.FromDateStr = FromDateStr;
            ViewBag.ToDateStr = ToDateStr;
            ViewBag.ServiceEZ = db.m_Service
                .AsEnumerable()
                .Where(x => x.Inactive == false && x.IsDelete == false && x.SiteID == aSiteID)
                .Select(x => new ezService()
                {
                    ID = x.ID,
                    ServiceCode = x.ServiceCode + " - " + string.Join("", x.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title))
                });
            return View(m_FreeOfCharge);
        }
        // GET: /m_FreeOfCharge/Delete/5
        public ActionResult Delete(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_FreeOfCharge m_FreeOfCharge = db.m_FreeOfCharge.Find(id);
            if (m_FreeOfCharge == null)
            {
                return HttpNotFound();
            }
            return View(m_FreeOfCharge);
        }
        // POST: /m_FreeOfCharge/Delete/5
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(Guid id)
        {
            m_FreeOfCharge m_FreeOfCharge = db.m_FreeOfCharge.Find(id);

            // A false result adds an error that blocks the delete.
            if (!CommonAction.CheckDeleteData("m_FreeOfCharge", id))
            {
                ModelState.AddModelError("", "Không thể xóa dữ liệu do đã có các dữ liệu liên quan. Bạn cần kiểm tra lại thông tin trước khi xóa dữ liệu.");
            }

            if (ModelState.IsValid)
            {
                // Only the flag is set, so the row and its details stay in the database.
                // DataHandler and Export skip it from now on.
                m_FreeOfCharge.IsDelete = true;
                m_FreeOfCharge.UpdatedDate = DateTime.Now;
                m_FreeOfCharge.UpdatedBy = HttpContext.User.Identity.Name;
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            return View(m_FreeOfCharge);
        }

        /// <summary>
        /// Closes the shared context once the controller is disposed.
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
