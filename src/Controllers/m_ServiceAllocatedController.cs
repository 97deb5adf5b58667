/*
 * Manages how a revenue service's rate is split across zones: each stored row pairs one service
 * with one zone and a rate, and the rows sharing a service are created, edited and soft-deleted
 * together. DataHandler and Export read the same non-deleted, active rows, filter them in memory
 * by per-column search text, sort them and either page them into a grid response or write them to
 * an Excel sheet. Create and Edit check that the posted zone rates add up to exactly 100 and then
 * insert or update one row per zone. ZoneBind feeds the forms with the zones configured for a
 * chosen service. Every action works through the single entity context held in the db field, which
 * Dispose releases.
 */
using FormsAuthenticationExtensions;
using Newtonsoft.Json;
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using WebsiteProject.Helper;
using WebsiteProject.Models;

namespace WebsiteProject.Controllers
{
    /// <summary>
    /// Index, Details, Edit and Delete take the ID of a single row, but Details, Edit and
    /// DeleteConfirmed then work on every non-deleted row that shares that row's ServiceID.
    /// </summary>
    [AuthorizeController]
    public class m_ServiceAllocatedController : BaseController
    {
        /// <summary>
        /// Hands the query values to the view through ViewBag unchanged; state is a string, not a
        /// bool, so it defaults to the text "false".
        /// </summary>
        public ActionResult Index(string flag, string name, string state = "false")
        {
            ViewBag.Name = name;
            ViewBag.Flag = flag;
            ViewBag.State = state;
            return View();
        }
        /// <summary>
        /// Answers a grid request: it reads the whole table, filters and sorts in memory, then
        /// returns one page together with the counts the grid needs.
        /// </summary>
        public JsonResult DataHandler(DTParameters param)
        {
            try
            {
                // Collects each column's search text by position, so columnSearch[1] to
                // columnSearch[7] line up with the grid's columns Service, Zone, Rate, CreatedBy,
                // CreatedDate, UpdatedBy and UpdatedDate; column 0 is never read. If fewer than
                // eight columns are posted, the indexing throws and the catch below returns the
                // message.
                List<string> columnSearch = new List<string>();
                foreach (var colm in param.Columns)
                {
                    columnSearch.Add(colm.Search.Value);
                }
                List<ezServiceAllocated> _list = new List<ezServiceAllocated>();
                // Para0 picks the branch, and both branches build _list with the same filter,
                // projection and sort.
                if (param.Para0 == null)
                {
                    // AsEnumerable brings every row into memory, so the string building with
                    // ToLower, string.Join and ToString below runs in .NET rather than in SQL. A
                    // null search value means that column is not filtered. Service and zone match
                    // on a case-insensitive substring of "code - vi titles". Rate needs an exact
                    // text match. Dates match on a substring of their dd/MM/yyyy form, so a
                    // partial entry such as "/2" matches any date whose text contains it.
                    _list = db.m_ServiceAllocated.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete != true && (columnSearch[1] == null || x.ServiceID.HasValue && (x.m_Service.ServiceCode + " - " + string.Join("", x.m_Service.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title))).ToLower().Contains(columnSearch[1].ToLower()))
                && (columnSearch[2] == null || x.ZoneID.HasValue && (x.m_Zone.ZoneCode + " - " + string.Join("", x.m_Zone.m_Zone_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title))).ToLower().Contains(columnSearch[2].ToLower()))
                && (columnSearch[3] == null || x.Rate.HasValue && x.Rate.Value.ToString() == columnSearch[3])
                && (columnSearch[4] == null || x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[4].ToLower()))
                && (columnSearch[5] == null || x.CreatedDate.HasValue && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[5]))
                && (columnSearch[6] == null || x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[6].ToLower()))
                && (columnSearch[7] == null || x.UpdatedDate.HasValue && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[7]))


                ).Select(x => new ezServiceAllocated
                {
                    ID = x.ID,
                    Zone = x.ZoneID.HasValue ? x.m_Zone.ZoneCode + " - " + string.Join("", x.m_Zone.m_Zone_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)) : "",
                    Service = x.ServiceID.HasValue ? x.m_Service.ServiceCode + " - " + string.Join("", x.m_Service.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)) : "",
                    Rate = x.Rate,
                    CreatedBy = x.CreatedBy,
                    CreatedDate = x.CreatedDate,
                    UpdatedBy = x.UpdatedBy,
                    UpdatedDate = x.UpdatedDate,
                }).AsQueryable().SortBy(param.SortOrder).ToList();
                }
                else
                {
                    // The Service and Zone display strings join only the titles whose LangCode is
                    // "vi", in lower case; if there are several, they are concatenated with no
                    // separator, and a missing link gives an empty string.
                    _list = db.m_ServiceAllocated.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete != true && (columnSearch[1] == null || x.ServiceID.HasValue && (x.m_Service.ServiceCode + " - " + string.Join("", x.m_Service.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title))).ToLower().Contains(columnSearch[1].ToLower()))
                && (columnSearch[2] == null || x.ZoneID.HasValue && (x.m_Zone.ZoneCode + " - " + string.Join("", x.m_Zone.m_Zone_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title))).ToLower().Contains(columnSearch[2].ToLower()))
                && (columnSearch[3] == null || x.Rate.HasValue && x.Rate.Value.ToString() == columnSearch[3])
                && (columnSearch[4] == null || x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[4].ToLower()))
                && (columnSearch[5] == null || x.CreatedDate.HasValue && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[5]))
                && (columnSearch[6] == null || x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[6].ToLower()))
                && (columnSearch[7] == null || x.UpdatedDate.HasValue && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[7]))


                ).Select(x => new ezServiceAllocated
                {
                    ID = x.ID,
                    Zone = x.ZoneID.HasValue ? x.m_Zone.ZoneCode + " - " + string.Join("", x.m_Zone.m_Zone_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)) : "",
                    Service = x.ServiceID.HasValue ? x.m_Service.ServiceCode + " - " + string.Join("", x.m_Service.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)) : "",
                    Rate = x.Rate,
                    CreatedBy = x.CreatedBy,
                    CreatedDate = x.CreatedDate,
                    UpdatedBy = x.UpdatedBy,
                    UpdatedDate = x.UpdatedDate,
                }).AsQueryable().SortBy(param.SortOrder).ToList();
                }
                // Both counts are the size of the filtered list, so the grid shows no separate
                // unfiltered total. Paging is applied last: with Start 20 and Length 10, rows 21
                // to 30 of the sorted list are returned.
                var result = new DTResult<ezServiceAllocated>
                {
                    draw = param.Draw,
                    data = _list.Skip(param.Start).Take(param.Length).ToList(),
                    recordsFiltered = _list.Count(),
                    recordsTotal = _list.Count()
                };
                // Json is called without AllowGet, so MVC refuses this response to a GET request;
                // the grid has to post its parameters.
                var jsonRs = Json(result);
                // Raising MaxJsonLength to int.MaxValue stops the serializer from failing when a
                // large page is turned into JSON.
                jsonRs.MaxJsonLength = int.MaxValue;
                return jsonRs;
            }
            catch (Exception ex)
            {
                // Any failure, including a bad column index, still returns JSON, holding only the
                // exception message, so the caller gets no grid fields in that case.
                return Json(new { Message = ex.Message });
            }
        }
        /// <summary>
        /// Rebuilds the grid's current filter and sort from a query-string value and returns all
        /// matching rows, not just one page, as an .xlsx download.
        /// </summary>
        [HttpGet]
        public FileContentResult Export(string data)
        {
            // The value arrives as a JSON string that has been escaped and quoted; removing
            // backslashes and the outer quotes turns it back into plain JSON. This also strips any
            // backslash that was part of real search text.
            data = data.Replace("\\", string.Empty).Trim('\"');
            DTParameters param = JsonConvert.DeserializeObject<DTParameters>(data);
            // Here an unfiltered column is recognised by an empty string, not null as in
            // DataHandler. A null search value would therefore reach ToLower and throw, and
            // nothing in this action catches it.
            List<string> columnSearch = new List<string>();
            foreach (var colm in param.Columns)
            {
                columnSearch.Add(colm.Search.Value);
            }
            if(string.IsNullOrEmpty(param.Para0))
            {
                // SortBy runs on the entity rows before the projection, so the sort keys are
                // entity property names. The anonymous type's property order sets the sheet's
                // column order: Zone, Service, Rate, CreatedBy, CreatedDate, UpdatedBy,
                // UpdatedDate.
                var list = db.m_ServiceAllocated.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete != true && (columnSearch[1] == "" || x.ServiceID.HasValue && (x.m_Service.ServiceCode + " - " + string.Join("", x.m_Service.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title))).ToLower().Contains(columnSearch[1].ToLower()))
                && (columnSearch[2] == "" || x.ZoneID.HasValue && (x.m_Zone.ZoneCode + " - " + string.Join("", x.m_Zone.m_Zone_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title))).ToLower().Contains(columnSearch[2].ToLower()))
                && (columnSearch[3] == "" || x.Rate.HasValue && x.Rate.Value.ToString() == columnSearch[3])
                && (columnSearch[4] == "" || x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[4].ToLower()))
                && (columnSearch[5] == "" || x.CreatedDate.HasValue && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[5]))
                && (columnSearch[6] == "" || x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[6].ToLower()))
                && (columnSearch[7] == "" || x.UpdatedDate.HasValue && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[7]))


                ).AsQueryable().SortBy(param.SortOrder).Select(x => new
                {
                    Zone = x.ZoneID.HasValue ? x.m_Zone.ZoneCode + " - " + string.Join("", x.m_Zone.m_Zone_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)) : "",
                    Service = x.ServiceID.HasValue ? x.m_Service.ServiceCode + " - " + string.Join("", x.m_Service.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)) : "",
                    Rate = x.Rate,
                    CreatedBy = x.CreatedBy,
                    CreatedDate = x.CreatedDate,
                    UpdatedBy = x.UpdatedBy,
                    UpdatedDate = x.UpdatedDate,
                });
                // LoadFromCollection with true writes the property names as a header row in A1,
                // with the data starting on row 2. The bytes are taken inside the using block,
                // before the package is disposed.
                byte[] filecontent = null;
                using (ExcelPackage package = new ExcelPackage())
                {
                    package.Workbook.Worksheets.Add("Sheet1").Cells["A1"].LoadFromCollection(list, true);
                    filecontent = package.GetAsByteArray();
                }
                // The download name is always ExportData.xlsx; string.Format has no placeholders
                // here and only returns the joined text.
                string fileName = string.Format("ExportData" + ".xlsx");
                return File(filecontent, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", fileName);
            }
            else
            {
                // This branch runs when Para0 is set and produces the same sheet the same way as
                // the branch above.
                var list = db.m_ServiceAllocated.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete != true && (columnSearch[1] == "" || x.ServiceID.HasValue && (x.m_Service.ServiceCode + " - " + string.Join("", x.m_Service.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title))).ToLower().Contains(columnSearch[1].ToLower()))
                && (columnSearch[2] == "" || x.ZoneID.HasValue && (x.m_Zone.ZoneCode + " - " + string.Join("", x.m_Zone.m_Zone_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title))).ToLower().Contains(columnSearch[2].ToLower()))
                && (columnSearch[3] == "" || x.Rate.HasValue && x.Rate.Value.ToString() == columnSearch[3])
                && (columnSearch[4] == "" || x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[4].ToLower()))
                && (columnSearch[5] == "" || x.CreatedDate.HasValue && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[5]))
                && (columnSearch[6] == "" || x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[6].ToLower()))
                && (columnSearch[7] == "" || x.UpdatedDate.HasValue && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[7]))


                ).AsQueryable().SortBy(param.SortOrder).Select(x => new
                {
                    Zone = x.ZoneID.HasValue ? x.m_Zone.ZoneCode + " - " + string.Join("", x.m_Zone.m_Zone_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)) : "",
                    Service = x.ServiceID.HasValue ? x.m_Service.ServiceCode + " - " + string.Join("", x.m_Service.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)) : "",
                    Rate = x.Rate,
                    CreatedBy = x.CreatedBy,
                    CreatedDate = x.CreatedDate,
                    UpdatedBy = x.UpdatedBy,
                    UpdatedDate = x.UpdatedDate,
                });
                byte[] filecontent = null;
                using (ExcelPackage package = new ExcelPackage())
                {
                    package.Workbook.Worksheets.Add("Sheet1").Cells["A1"].LoadFromCollection(list, true);
                    filecontent = package.GetAsByteArray();
                }
                string fileName = string.Format("ExportData" + ".xlsx");
                return File(filecontent, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", fileName);
            }

        }
        /// <summary>
        /// Shows the row found by id together with every non-deleted allocation of its service, so
        /// the view shows the whole split across zones.
        /// </summary>
        public ActionResult Details(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            // Find looks up by primary key and returns null when no row has that ID, which leads
            // to the 404 below.
            var m_ServiceAllocated = db.m_ServiceAllocated.Find(id);
            if (m_ServiceAllocated == null)
            {
                return HttpNotFound();
            }
            var ezmodel = m_ServiceAllocated.ForceType<ezServiceAllocated>();
            // The filter does not check Inactive, so inactive rows are listed too. ZoneID.Value
            // throws if any matching row has no zone.
            ezmodel.Detail = db.m_ServiceAllocated.AsEnumerable().Where(x => x.ServiceID == m_ServiceAllocated.ServiceID && x.IsDelete != true).Select(x => new ezServiceAllocatedDetail
            {
                ID = x.ZoneID.Value,
                Rate = x.Rate,
                Zone = x.m_Zone.ZoneCode + " - " + string.Join("", x.m_Zone.m_Zone_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)),
            }).ToList();
            // The service label is empty when the row has no linked service; otherwise it is "code
            // - vi titles", like in the grid.
            ViewBag.ServiceInfo = m_ServiceAllocated.m_Service == null ? "" : m_ServiceAllocated.m_Service.ServiceCode + " - " + string.Join("", m_ServiceAllocated.m_Service.m_Service_i18n.Where(x => x.LangCode.ToLower() == "vi").Select(x => x.Title));
            return View(ezmodel);
        }
        /// <summary>
        /// Fills the service drop-down for a new allocation, offering only active, non-deleted
        /// services of the signed-in user's site whose group type is "REVENUES".
        /// </summary>
        public ActionResult Create()
        {
            // The site comes from the structured user data in the forms authentication ticket.
            // Guid.Parse throws if the "Site" entry is missing or is not a GUID, and the cast
            // requires a forms-authenticated identity.
            NameValueCollection nvc = ((FormsIdentity)System.Web.HttpContext.Current.User.Identity).Ticket.GetStructuredUserData();
            Guid aSiteID = Guid.Parse(nvc["Site"]);
            ViewBag.ServiceID = new SelectList(db.m_Service.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false && x.SiteID == aSiteID && x.m_ServiceGroup != null && x.m_ServiceGroup.Type == "REVENUES").Select(x => new { K = x.ID, V = x.ServiceCode + " - " + string.Join("", x.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)) }), "K", "V");
            return View();
        }

        /// <summary>
        /// Called from the Create and Edit forms when a service is chosen; it returns the zones
        /// configured for that service in m_ConfigServiceZone, open to GET and without sign-in.
        /// </summary>
        [AllowAnonymous]
        public JsonResult ZoneBind(Guid ServiceID)
        {

            var listZone = db.m_ConfigServiceZone.AsEnumerable().Where(x => x.ServiceID == ServiceID && x.Inactive == false && x.IsDelete == false).Select(x => new
            {
                II = x.ZoneID,
                IT = x.m_Zone.ZoneCode + "-" + string.Join("", x.m_Zone.m_Zone_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)),
                I = string.Join("/", x.m_Zone.m_Zone_i18n.Select(y => y.Title)),
            }).ToList();

            return Json(listZone, JsonRequestBehavior.AllowGet);

        }

        /// <summary>
        /// Saves a new split: one row per posted zone, all under the chosen service.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(ezServiceAllocated m_ServiceAllocated)
        {
            // The site ID is read before validation because only the failure path, which rebuilds
            // the drop-down, uses it.
            NameValueCollection nvc = ((FormsIdentity)System.Web.HttpContext.Current.User.Identity).Ticket.GetStructuredUserData();
            Guid aSiteID = Guid.Parse(nvc["Site"]);
            // At least one zone line is required; with no lines the sum check is skipped and the
            // model error alone blocks saving.
            if (m_ServiceAllocated.Detail == null || m_ServiceAllocated.Detail.Count == 0)
            {
                ModelState.AddModelError("", "Không có danh sách zone. Hãy kiểm tra thông tin dịch vụ.");
            }
            else
            {
                // A missing rate counts as 0, and the total must be exactly 100: 60 + 40 passes,
                // while 60 + 30 + an empty rate sums to 90 and fails.
                decimal? total = 0;
                foreach (var item in m_ServiceAllocated.Detail)
                {
                    total = total + (item.Rate ?? 0);
                }
                if (total != 100)
                {
                    ModelState.AddModelError("", "Tổng tỉ lệ phải bằng 100%");
                }
            }
            if (ModelState.IsValid)
            {
                // Each line gets a new Guid as its ID and is saved on its own, so a failure
                // partway through leaves the earlier rows stored.
                foreach (var item in m_ServiceAllocated.Detail)
                {
                    var model = new WebsiteProject.Models.m_ServiceAllocated();
                    model.ID = Guid.NewGuid();
                    model.Rate = item.Rate;
                    // The detail's ID holds the zone ID, as Details and Edit fill it, not the ID
                    // of an allocation row.
                    model.ZoneID = item.ID;
                    model.ServiceID = m_ServiceAllocated.ServiceID;
                    model.Inactive = false;
                    model.CreatedDate = DateTime.Now;
                    model.IsDelete = false;
                    model.CreatedBy = System.Web.HttpContext.Current.User.Identity.Name;

                    db.m_ServiceAllocated.Add(model);
                    db.SaveChanges();
                }

                return RedirectToAction("Index");

            }

            // On failure the drop-down is rebuilt with the posted ServiceID preselected, so the
            // form keeps the user's choice.
            ViewBag.ServiceID = new SelectList(db.m_Service.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false && x.SiteID == aSiteID && x.m_ServiceGroup != null && x.m_ServiceGroup.Type == "REVENUES").Select(x => new { K = x.ID, V = x.ServiceCode + " - " + string.Join("", x.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)) }), "K", "V", m_ServiceAllocated.ServiceID);
            return View(m_ServiceAllocated);
        }

        /// <summary>
        /// Loads the same service-wide split as Details so that all zone rates can be edited
        /// together.
        /// </summary>
        public ActionResult Edit(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            var m_ServiceAllocated = db.m_ServiceAllocated.Find(id);
            if (m_ServiceAllocated == null)
            {
                return HttpNotFound();
            }
            var ezmodel = m_ServiceAllocated.ForceType<ezServiceAllocated>();
            ezmodel.Detail = db.m_ServiceAllocated.AsEnumerable().Where(x => x.ServiceID == m_ServiceAllocated.ServiceID && x.IsDelete != true).Select(x => new ezServiceAllocatedDetail
            {
                ID = x.ZoneID.Value,
                Rate = x.Rate,
                Zone = x.m_Zone.ZoneCode + " - " + string.Join("", x.m_Zone.m_Zone_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)),
            }).ToList();
            ViewBag.ServiceInfo = m_ServiceAllocated.m_Service == null ? "" : m_ServiceAllocated.m_Service.ServiceCode + " - " + string.Join("", m_ServiceAllocated.m_Service.m_Service_i18n.Where(x => x.LangCode.ToLower() == "vi").Select(x => x.Title));
            return View(ezmodel);
        }

        /// <summary>
        /// Updates the split of the service that row id belongs to, changing existing zone rows and
        /// inserting rows for zones that have none yet.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(ezServiceAllocated m_ServiceAllocated, Guid id)
        {
            if (m_ServiceAllocated.Detail == null || m_ServiceAllocated.Detail.Count == 0)
            {
                ModelState.AddModelError("", "Không có danh sách zone. Hãy kiểm tra thông tin dịch vụ.");
            }
            else
            {
                decimal? total = 0;
                foreach (var item in m_ServiceAllocated.Detail)
                {
                    total = total + (item.Rate ?? 0);
                }
                if (total != 100)
                {
                    ModelState.AddModelError("", "Tổng tỉ lệ phải bằng 100%");
                }
            }
            // The single posted Inactive value is applied to every zone row touched below.
            bool? inactive = m_ServiceAllocated.Inactive;
            // Looked up before validation because both the save path and the failure path need its
            // ServiceID or service label; an unknown id gives null and the later member access
            // throws.
            var aCurrentServiceAllocated = db.m_ServiceAllocated.Find(id);
            if (ModelState.IsValid)
            {
                foreach (var item in m_ServiceAllocated.Detail)
                {
                    // Existing rows are matched by zone and by the stored row's ServiceID. Zones
                    // left out of the posted list keep their old rows and rates, so the stored
                    // rates can still add up to something other than 100.
                    var exist = db.m_ServiceAllocated.FirstOrDefault(x => x.ZoneID == item.ID && x.ServiceID == aCurrentServiceAllocated.ServiceID && x.IsDelete != true);
                    if (exist == null)
                    {
                        var model = new WebsiteProject.Models.m_ServiceAllocated();
                        model.ID = Guid.NewGuid();
                        model.Rate = item.Rate;
                        model.ZoneID = item.ID;
                        // New rows take ServiceID from the posted model, while the lookup above
                        // uses the stored row's ServiceID.
                        model.ServiceID = m_ServiceAllocated.ServiceID;
                        model.Inactive = inactive;
                        model.CreatedDate = DateTime.Now;
                        model.IsDelete = false;
                        model.CreatedBy = System.Web.HttpContext.Current.User.Identity.Name;

                        db.m_ServiceAllocated.Add(model);
                        db.SaveChanges();
                    }
                    else
                    {
                        // Created fields are left as they were; only the state, rate and update
                        // stamp change.
                        exist.Inactive = inactive;
                        exist.Rate = item.Rate;
                        exist.UpdatedDate = DateTime.Now;
                        exist.UpdatedBy = System.Web.HttpContext.Current.User.Identity.Name;

                        db.SaveChanges();
                    }

                }

                return RedirectToAction("Index");

            }
            // On failure only the service label is rebuilt; the posted details go back to the view
            // as they were sent.
            ViewBag.ServiceInfo = aCurrentServiceAllocated.m_Service == null ? "" : aCurrentServiceAllocated.m_Service.ServiceCode + " - " + string.Join("", aCurrentServiceAllocated.m_Service.m_Service_i18n.Where(x => x.LangCode.ToLower() == "vi").Select(x => x.Title));
            return View(m_ServiceAllocated);
        }
        /// <summary>
        /// Shows the confirmation page for one row; the post that follows removes the whole
        /// service's split.
        /// </summary>
        public ActionResult Delete(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            var m_ServiceAllocated = db.m_ServiceAllocated.Find(id);
            if (m_ServiceAllocated == null)
            {
                return HttpNotFound();
            }
            return View(m_ServiceAllocated);
        }

        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(Guid id)
        {
            // CommonAction.CheckDeleteData decides whether deletion may go ahead; when it returns
            // false, a model error stops the delete and the confirmation view is shown again.
            var m_ServiceAllocated = db.m_ServiceAllocated.Find(id);
            if (!CommonAction.CheckDeleteData("m_ServiceAllocated", id))
                ModelState.AddModelError("",
                    "Không thể xóa dữ liệu do đã có các dữ liệu liên quan. Bạn cần kiểm tra lại thông tin trước khi xóa dữ " +
                    "liệu.");

            if (ModelState.IsValid)
            {
                // Soft-deletes every row of the service, including rows already marked deleted, by
                // setting IsDelete and the update stamp; nothing is removed from the table. One
                // SaveChanges at the end writes all the flags together.
                foreach (var item in db.m_ServiceAllocated.Where(x => x.ServiceID == m_ServiceAllocated.ServiceID))
                {
                    var model = db.m_ServiceAllocated.Find(item.ID);
                    model.IsDelete = true;
                    model.UpdatedDate = DateTime.Now;
                    model.UpdatedBy = System.Web.HttpContext.Current.User.Identity.Name;
                }

                db.SaveChanges();

                return RedirectToAction("Index");
            }
            return View(m_ServiceAllocated);
        }

        /// <summary>
        /// The context is disposed only on an explicit dispose, after which no action on this
        /// instance can use db.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// One context per controller instance, created when the instance is built and shared by
        /// all of its actions.
        /// </summary>
        private ezTicketEntities db = new ezTicketEntities();
    }
}
