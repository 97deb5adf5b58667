/*
 * Serves the admin grid, Excel export and create/edit/delete pages for m_ServiceGenerate rows, all
 * through one ezTicketEntities context owned by the controller. The grid view calls DataHandler
 * with DataTables parameters and gets back one page of filtered, sorted rows as JSON. Export takes
 * the same parameters as a JSON string in the query and builds an .xlsx workbook from matching
 * rows. Create and Edit fill their dropdowns from m_Service and CommonData lists on every render,
 * including re-renders after failed validation. Grid and export hide rows flagged IsDelete, but
 * DeleteConfirmed removes the row itself.
 */
namespace WebsiteProject.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web;
    using System.Web.Mvc;
    using WebsiteProject.Models;
    using WebsiteProject.Helper;
    using OfficeOpenXml;
    using System.IO;
    using Newtonsoft.Json;
    using System.Web.UI.WebControls;
   
    [AuthorizeController]
    public class m_ServiceGenerateController : BaseController
    {

        /// <summary>
        /// One Entity Framework context per controller instance, used by every action and released
        /// in Dispose; MVC builds a new controller for each request, so the context lasts one
        /// request.
        /// </summary>
        private ezTicketEntities db = new ezTicketEntities();

        //
        // GET: /m_ServiceGenerate/

        public ActionResult Index(string flag, string name, string state = "false")
        {
            // The three query values go to the view unchanged; state arrives as a string and
            // defaults to the text "false", not a boolean.
            ViewBag.Name = name;
            ViewBag.Flag = flag;
            ViewBag.State = state;
            return View();
        }

        /// <summary>
        /// Returns one page for a server-side DataTables grid: reads each column's search text,
        /// filters and sorts all non-deleted rows in memory, then slices out the requested page.
        /// Any exception, including a short Columns list, is caught and sent back as a JSON object
        /// with an err field instead of grid data.
        /// </summary>
        public JsonResult DataHandler(DTParameters param)
        {
            try
            {
                JsonResult resultDT = new JsonResult();
                // Position i holds the search text of grid column i; the filters read positions 1
                // through 11 and never 0, so the request must carry at least 12 columns or
                // indexing throws and the catch returns err.
                var columnSearch = new List<string>();
                foreach (var item in param.Columns)
                {
                    columnSearch.Add(item.Search.Value);
                }

                // Each branch builds this list; both apply the same filter, projection and sort,
                // so a change to one must be mirrored in the other to keep results the same
                // whatever Para0 is.
                List<ezServiceGenerate> data = new List<ezServiceGenerate>();
                // A null search value means no filter for that column; MVC model binding turns
                // empty strings into null, which is why this method tests for null while Export
                // tests for "".
                if (param.Para0 == null)
                {
                    // AsEnumerable loads every m_ServiceGenerate row and filters in memory, since
                    // the string.Join of i18n titles has no SQL form. Text columns match
                    // case-insensitively by substring, Rate and RateOrder only by exact ToString
                    // text, and dates by substring of their dd/MM/yyyy form, so "/03/" matches any
                    // day in March. A service name joins all its titles, e.g. "Wash" and "Lavage"
                    // give "Wash/Lavage".
                    data = db.m_ServiceGenerate.AsEnumerable().Where(x => (x.IsDelete == null || x.IsDelete == false)
                                                   && (columnSearch[1] == null || (x.ServiceID.HasValue && string.Join("/", x.m_Service.m_Service_i18n.Select(y => y.Title)).ToLower().Contains(columnSearch[1].ToLower())))
                                                   && (columnSearch[2] == null || (x.OriginServiceID.HasValue && string.Join("/", x.m_Service1.m_Service_i18n.Select(y => y.Title)).ToLower().Contains(columnSearch[2].ToLower())))
                                                   && (columnSearch[3] == null || (x.Type != null && x.Type.ToLower().Contains(columnSearch[3].ToLower())))
                                                   && (columnSearch[4] == null || (x.Rate.HasValue && x.Rate.Value.ToString() == columnSearch[4]))
                                                   && (columnSearch[5] == null || (x.UDFFunction != null && x.UDFFunction.ToLower().Contains(columnSearch[5].ToLower())))
                                                   && (columnSearch[6] == null || x.RateOrder.ToString() == columnSearch[6])
                                                   && (columnSearch[7] == null || (x.CalculationType != null && x.CalculationType.ToLower().Contains(columnSearch[7].ToLower())))
                                                   && (columnSearch[8] == null || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[8].ToLower())))
                                                   && (columnSearch[9] == null || (x.CreatedDate.HasValue && ((DateTime)x.CreatedDate).ToString("dd/MM/yyyy").Contains(columnSearch[9])))
                                                   && (columnSearch[10] == null || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[10].ToLower())))
                                                   && (columnSearch[11] == null || (x.UpdatedDate.HasValue && ((DateTime)x.UpdatedDate).ToString("dd/MM/yyyy").Contains(columnSearch[11])))

                                                   )
                    .Select(x => new ezServiceGenerate
                    {
                        ID = x.ID,
                        Service = x.ServiceID.HasValue ? string.Join("/", x.m_Service.m_Service_i18n.Select(y => y.Title)) : "",
                        OriginService = x.OriginServiceID.HasValue ? string.Join("/", x.m_Service1.m_Service_i18n.Select(y => y.Title)) : "",
                        Type = x.Type,
                        Rate = x.Rate,
                        UDFFunction = x.UDFFunction,
                        RateOrder = x.RateOrder,
                        CalculationType = x.CalculationType,
                        CreatedBy = x.CreatedBy,
                        CreatedDate = x.CreatedDate,
                        UpdatedBy = x.UpdatedBy,
                        UpdatedDate = x.UpdatedDate
                    }).AsQueryable().SortBy(param.SortOrder).ToList();
                }
                else
                {
                    // Same filter and projection as the branch above, used when Para0 has a value.
                    data = db.m_ServiceGenerate.AsEnumerable().Where(x => (x.IsDelete == null || x.IsDelete == false)
                                                   && (columnSearch[1] == null || (x.ServiceID.HasValue && string.Join("/", x.m_Service.m_Service_i18n.Select(y => y.Title)).ToLower().Contains(columnSearch[1].ToLower())))
                                                   && (columnSearch[2] == null || (x.OriginServiceID.HasValue && string.Join("/", x.m_Service1.m_Service_i18n.Select(y => y.Title)).ToLower().Contains(columnSearch[2].ToLower())))
                                                   && (columnSearch[3] == null || (x.Type != null && x.Type.ToLower().Contains(columnSearch[3].ToLower())))
                                                   && (columnSearch[4] == null || (x.Rate.HasValue && x.Rate.Value.ToString() == columnSearch[4]))
                                                   && (columnSearch[5] == null || (x.UDFFunction != null && x.UDFFunction.ToLower().Contains(columnSearch[5].ToLower())))
                                                   && (columnSearch[6] == null || x.RateOrder.ToString() == columnSearch[6])
                                                   && (columnSearch[7] == null || (x.CalculationType != null && x.CalculationType.ToLower().Contains(columnSearch[7].ToLower())))
                                                   && (columnSearch[8] == null || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[8].ToLower())))
                                                   && (columnSearch[9] == null || (x.CreatedDate.HasValue && ((DateTime)x.CreatedDate).ToString("dd/MM/yyyy").Contains(columnSearch[9])))
                                                   && (columnSearch[10] == null || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[10].ToLower())))
                                                   && (columnSearch[11] == null || (x.UpdatedDate.HasValue && ((DateTime)x.UpdatedDate).ToString("dd/MM/yyyy").Contains(columnSearch[11])))

                                                   )
                   .Select(x => new ezServiceGenerate
                   {
                       ID = x.ID,
                       Service = x.ServiceID.HasValue ? string.Join("/", x.m_Service.m_Service_i18n.Select(y => y.Title)) : "",
                       OriginService = x.OriginServiceID.HasValue ? string.Join("/", x.m_Service1.m_Service_i18n.Select(y => y.Title)) : "",
                       Type = x.Type,
                       Rate = x.Rate,
                       UDFFunction = x.UDFFunction,
                       RateOrder = x.RateOrder,
                       CalculationType = x.CalculationType,
                       CreatedBy = x.CreatedBy,
                       CreatedDate = x.CreatedDate,
                       UpdatedBy = x.UpdatedBy,
                       UpdatedDate = x.UpdatedDate
                   }).AsQueryable().SortBy(param.SortOrder).ToList();
                }

                // Paging runs after the full filtered list is built: Start 20 and Length 10 return
                // rows 21 to 30. Both recordsFiltered and recordsTotal report the count after
                // filtering.
                var results = new DTResult<ezServiceGenerate>
                {
                    draw = param.Draw,
                    data = data.Skip(param.Start).Take(param.Length).ToList(),
                    recordsFiltered = data.Count(),
                    recordsTotal = data.Count()
                };
                // Json here uses the default request behaviour, which refuses GET, so the grid
                // must post to this action.
                resultDT = Json(results);
                // The default JsonResult length limit throws on large payloads; raising it lets
                // big pages serialize.
                resultDT.MaxJsonLength = int.MaxValue;
                return resultDT;
            }
            catch (Exception ex)
            {
                // Errors return HTTP 200 with an err message, so the caller must check for err
                // rather than for a failed status.
                return Json(new { err = ex.Message });
            }
        }

        /// <summary>
        /// Builds an .xlsx file of every row matching the grid's current column searches and sort
        /// order, with no paging applied.
        /// </summary>
        [HttpGet]
        public FileContentResult Export(string data)
        {
            // The parameter arrives as a quoted, escaped JSON string; removing every backslash and
            // the outer quotes gives plain JSON. Backslashes inside search values are removed too.
            data = data.Replace("\\", string.Empty);
            data = data.Trim('"');

            // Newtonsoft keeps empty search strings as "", so the filters below treat "" as no
            // filter; a null search value would fail the "" test and then throw on ToLower.
            DTParameters param = JsonConvert.DeserializeObject<DTParameters>(data);

            // Same column layout as DataHandler: positions 1 through 11 are read, so at least 12
            // columns are needed, and there is no catch here, so a short list fails the request.
            var columnSearch = new List<string>();
            foreach (var item in param.Columns)
            {
                columnSearch.Add(item.Search.Value);
            }

            // Unlike DataHandler, an empty Para0 counts the same as a null one; both branches
            // build the same query and workbook.
            if (string.IsNullOrEmpty(param.Para0))
            {

                // Export selects rows by Inactive == false as well as by the IsDelete the grid
                // filters on, so inactive rows the grid shows are left out.
                var q = db.m_ServiceGenerate.AsEnumerable().Where(x => x.Inactive == false && (x.IsDelete == null || x.IsDelete == false)
                                                             && (columnSearch[1] == "" || (x.ServiceID.HasValue && string.Join("/", x.m_Service.m_Service_i18n.Select(y => y.Title)).ToLower().Contains(columnSearch[1].ToLower())))
                                                             && (columnSearch[2] == "" || (x.OriginServiceID.HasValue && string.Join("/", x.m_Service1.m_Service_i18n.Select(y => y.Title)).ToLower().Contains(columnSearch[2].ToLower())))
                                                             && (columnSearch[3] == "" || (x.Type != null && x.Type.ToLower().Contains(columnSearch[3].ToLower())))
                                                             && (columnSearch[4] == "" || (x.Rate.HasValue && x.Rate.Value.ToString() == columnSearch[4]))
                                                             && (columnSearch[5] == "" || (x.UDFFunction != null && x.UDFFunction.ToLower().Contains(columnSearch[5].ToLower())))
                                                             && (columnSearch[6] == "" || x.RateOrder.ToString() == columnSearch[6])
                                                             && (columnSearch[7] == "" || (x.CalculationType != null && x.CalculationType.ToLower().Contains(columnSearch[7].ToLower())))
                                                             && (columnSearch[8] == "" || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[8].ToLower())))
                                                             && (columnSearch[9] == "" || (x.CreatedDate.HasValue && ((DateTime)x.CreatedDate).ToString("dd/MM/yyyy").Contains(columnSearch[9])))
                                                             && (columnSearch[10] == "" || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[10].ToLower())))
                                                             && (columnSearch[11] == "" || (x.UpdatedDate.HasValue && ((DateTime)x.UpdatedDate).ToString("dd/MM/yyyy").Contains(columnSearch[11])))

                ).AsQueryable().SortBy(param.SortOrder);

                // The projection drops ID, so the sheet has 11 columns, Service through
                // UpdatedDate, in this property order.
                var r = q.AsQueryable().Select(x => new
                {
                    Service = x.ServiceID.HasValue ? string.Join("/", x.m_Service.m_Service_i18n.Select(y => y.Title)) : "",
                    OriginService = x.OriginServiceID.HasValue ? string.Join("/", x.m_Service1.m_Service_i18n.Select(y => y.Title)) : "",
                    x.Type,
                    x.Rate,
                    x.UDFFunction,
                    x.RateOrder,
                    x.CalculationType,
                    x.CreatedBy,
                    x.CreatedDate,
                    x.UpdatedBy,
                    x.UpdatedDate
                });

                byte[] fileBytes = null;
                // The package is disposed when the block ends, so the bytes must be taken inside
                // it.
                using (ExcelPackage package = new ExcelPackage())
                {
                    ExcelWorksheet oSheet = package.Workbook.Worksheets.Add("Sheet1");
                    // With headers on, row 1 holds the property names and data starts on row 2,
                    // columns A through K.
                    oSheet.Cells["A1"].LoadFromCollection(r, true);

                    // Serializes the whole workbook into memory; the file is sent as one byte
                    // array.
                    fileBytes = package.GetAsByteArray();
                }

                // Every export has the same download name, whatever filters were used.
                string fileName = string.Format("ExportData.xlsx");
                return File(fileBytes, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", fileName);
            }
            else
            {
                // Same filter, sort and columns as the branch above.
                var q = db.m_ServiceGenerate.AsEnumerable().Where(x => x.Inactive == false && (x.IsDelete == null || x.IsDelete == false)
                                                            && (columnSearch[1] == "" || (x.ServiceID.HasValue && string.Join("/", x.m_Service.m_Service_i18n.Select(y => y.Title)).ToLower().Contains(columnSearch[1].ToLower())))
                                                            && (columnSearch[2] == "" || (x.OriginServiceID.HasValue && string.Join("/", x.m_Service1.m_Service_i18n.Select(y => y.Title)).ToLower().Contains(columnSearch[2].ToLower())))
                                                            && (columnSearch[3] == "" || (x.Type != null && x.Type.ToLower().Contains(columnSearch[3].ToLower())))
                                                            && (columnSearch[4] == "" || (x.Rate.HasValue && x.Rate.Value.ToString() == columnSearch[4]))
                                                            && (columnSearch[5] == "" || (x.UDFFunction != null && x.UDFFunction.ToLower().Contains(columnSearch[5].ToLower())))
                                                            && (columnSearch[6] == "" || x.RateOrder.ToString() == columnSearch[6])
                                                            && (columnSearch[7] == "" || (x.CalculationType != null && x.CalculationType.ToLower().Contains(columnSearch[7].ToLower())))
                                                            && (columnSearch[8] == "" || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[8].ToLower())))
                                                            && (columnSearch[9] == "" || (x.CreatedDate.HasValue && ((DateTime)x.CreatedDate).ToString("dd/MM/yyyy").Contains(columnSearch[9])))
                                                            && (columnSearch[10] == "" || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[10].ToLower())))
                                                            && (columnSearch[11] == "" || (x.UpdatedDate.HasValue && ((DateTime)x.UpdatedDate).ToString("dd/MM/yyyy").Contains(columnSearch[11])))
               ).AsQueryable().SortBy(param.SortOrder);

                // Same 11-column projection as the other branch; the workbook steps below repeat
                // unchanged.
                var r = q.AsQueryable().Select(x => new
                {
                    Service = x.ServiceID.HasValue ? string.Join("/", x.m_Service.m_Service_i18n.Select(y => y.Title)) : "",
                    OriginService = x.OriginServiceID.HasValue ? string.Join("/", x.m_Service1.m_Service_i18n.Select(y => y.Title)) : "",
                    x.Type,
                    x.Rate,
                    x.UDFFunction,
                    x.RateOrder,
                    x.CalculationType,
                    x.CreatedBy,
                    x.CreatedDate,
                    x.UpdatedBy,
                    x.UpdatedDate
                });

                byte[] fileBytes = null;
                using (ExcelPackage package = new ExcelPackage())
                {
                    ExcelWorksheet oSheet = package.Workbook.Worksheets.Add("Sheet1");
                    oSheet.Cells["A1"].LoadFromCollection(r, true);

                    fileBytes = package.GetAsByteArray();
                }

                string fileName = string.Format("ExportData.xlsx");
                return File(fileBytes, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", fileName);
            }
        }

        //
        // GET: /m_ServiceGenerate/Details/5

        public ActionResult Details(Guid? id)
        {
            // A missing id gives 400 and an unknown id gives 404, the same checks Edit and Delete
            // use.
            if (id == null)
            {
                return new HttpStatusCodeResult(System.Net.HttpStatusCode.BadRequest);
            }
            // Find checks entities the context already tracks before querying the database.
            m_ServiceGenerate m_servicegenerate = db.m_ServiceGenerate.Find(id);
            if (m_servicegenerate == null)
            {
                return HttpNotFound();
            }
            return View(m_servicegenerate);
        }

        //
        // GET: /m_ServiceGenerate/Create

        public ActionResult Create()
        {

            // Target services are those with no AdjustServiceCode; the option value is the service
            // ID and the text is its i18n titles joined by "/". Only services with Inactive and
            // IsDelete both false appear.
            ViewBag.ServiceID = new SelectList(db.m_Service.AsEnumerable().Where(x => x.Inactive == false && x.AdjustServiceCode == null && x.IsDelete == false).Select(x => new { K = x.ID, V = string.Join("/", x.m_Service_i18n.Select(y => y.Title)) }), "K", "V");

            // Origin choices are the opposite set: active, undeleted services that do have an
            // AdjustServiceCode.
            ViewBag.OriginServiceID = new SelectList(db.m_Service.AsEnumerable().Where(x => x.Inactive == false && x.AdjustServiceCode != null && x.IsDelete == false).Select(x => new { K = x.ID, V = string.Join("/", x.m_Service_i18n.Select(y => y.Title)) }), "K", "V");

            // CommonData entries are tuples; Item1 is the stored value and Item2 the shown text,
            // for this list and the two below.
            ViewBag.RateOrder = new SelectList(CommonData.RATE_ORDER, "Item1", "Item2");

            ViewBag.Type = new SelectList(CommonData.SERVICE_GENERATE_TYPE, "Item1", "Item2");

            ViewBag.CalculationType = new SelectList(CommonData.SERVICE_GENERATE_CALCULATIONTYPE, "Item1", "Item2");

            return View();
        }

        //
        // POST: /m_ServiceGenerate/Create

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(m_ServiceGenerate m_ServiceGenerate)
        {
            // On failure the same form is shown again with the posted values; the dropdowns are
            // rebuilt below because ViewBag does not survive between requests.
            if (ModelState.IsValid)
            {
                // The key is set on the server, so any posted ID is overwritten.
                m_ServiceGenerate.ID = Guid.NewGuid();

                // The type decides which value is kept: PERCENT and AMOUNT keep Rate and clear
                // UDFFunction, UDF keeps UDFFunction and clears Rate; any other type keeps both as
                // posted.
                if (m_ServiceGenerate.Type == "PERCENT" || m_ServiceGenerate.Type == "AMOUNT")
                {
                    m_ServiceGenerate.UDFFunction = null;
                }
                else if (m_ServiceGenerate.Type == "UDF")
                {
                    m_ServiceGenerate.Rate = null;
                }

                // New rows start active and not deleted, so they show in both the grid and the
                // export at once.
                m_ServiceGenerate.Inactive = false;
                m_ServiceGenerate.CreatedDate = DateTime.Now;
                m_ServiceGenerate.IsDelete = false;
                m_ServiceGenerate.CreatedBy = HttpContext.User.Identity.Name;

                db.m_ServiceGenerate.Add(m_ServiceGenerate);
                db.SaveChanges();
                return RedirectToAction("Index");
            }



            // Same lists as the GET action, this time preselecting the posted values so the user's
            // choices stay on the failed form.
            ViewBag.ServiceID = new SelectList(db.m_Service.AsEnumerable().Where(x => x.Inactive == false && x.AdjustServiceCode == null && x.IsDelete == false).Select(x => new { K = x.ID, V = string.Join("/", x.m_Service_i18n.Select(y => y.Title)) }), "K", "V", m_ServiceGenerate.ServiceID);

            ViewBag.OriginServiceID = new SelectList(db.m_Service.AsEnumerable().Where(x => x.Inactive == false && x.AdjustServiceCode != null && x.IsDelete == false).Select(x => new { K = x.ID, V = string.Join("/", x.m_Service_i18n.Select(y => y.Title)) }), "K", "V", m_ServiceGenerate.OriginServiceID);

            ViewBag.RateOrder = new SelectList(CommonData.RATE_ORDER, "Item1", "Item2", m_ServiceGenerate.RateOrder);

            ViewBag.Type = new SelectList(CommonData.SERVICE_GENERATE_TYPE, "Item1", "Item2", m_ServiceGenerate.Type);

            ViewBag.CalculationType = new SelectList(CommonData.SERVICE_GENERATE_CALCULATIONTYPE, "Item1", "Item2", m_ServiceGenerate.CalculationType);

            return View(m_ServiceGenerate);
        }

        //
        // GET: /m_ServiceGenerate/Edit/5

        public ActionResult Edit(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(System.Net.HttpStatusCode.BadRequest);
            }
            m_ServiceGenerate m_servicegenerate = db.m_ServiceGenerate.Find(id);
            if (m_servicegenerate == null)
            {
                return HttpNotFound();
            }


            ViewBag.ServiceID = new SelectList(db.m_Service.AsEnumerable().Where(x => x.Inactive == false && x.AdjustServiceCode == null && x.IsDelete == false).Select(x => new { K = x.ID, V = string.Join("/", x.m_Service_i18n.Select(y => y.Title)) }), "K", "V", m_servicegenerate.ServiceID);

            ViewBag.OriginServiceID = new SelectList(db.m_Service.AsEnumerable().Where(x => x.Inactive == false && x.AdjustServiceCode != null && x.IsDelete == false).Select(x => new { K = x.ID, V = string.Join("/", x.m_Service_i18n.Select(y => y.Title)) }), "K", "V", m_servicegenerate.OriginServiceID);

            ViewBag.RateOrder = new SelectList(CommonData.RATE_ORDER, "Item1", "Item2", m_servicegenerate.RateOrder);

            ViewBag.Type = new SelectList(CommonData.SERVICE_GENERATE_TYPE, "Item1", "Item2", m_servicegenerate.Type);

            ViewBag.CalculationType = new SelectList(CommonData.SERVICE_GENERATE_CALCULATIONTYPE, "Item1", "Item2", m_servicegenerate.CalculationType);

            return View(m_servicegenerate);
        }

        //
        // POST: /m_ServiceGenerate/Edit/5

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(m_ServiceGenerate m_ServiceGenerate, Guid id)
        {
            // The tracked row is loaded before validation; only the fields copied below change, so
            // ID, CreatedBy, CreatedDate and IsDelete keep their stored values.
            var temp = db.m_ServiceGenerate.Find(id);
            if (ModelState.IsValid)
            {
                // Fields are copied one by one onto the tracked entity; SaveChanges then writes
                // only what changed.
                temp.ServiceID = m_ServiceGenerate.ServiceID;
                temp.OriginServiceID = m_ServiceGenerate.OriginServiceID;
                temp.Type = m_ServiceGenerate.Type;

                // Same rule as Create, but for a type other than these three, Rate and UDFFunction
                // both keep their stored values instead of the posted ones.
                if (m_ServiceGenerate.Type == "PERCENT" || m_ServiceGenerate.Type == "AMOUNT")
                {
                    temp.Rate = m_ServiceGenerate.Rate;
                    temp.UDFFunction = null;
                }
                else if (m_ServiceGenerate.Type == "UDF")
                {
                    temp.Rate = null;
                    temp.UDFFunction = m_ServiceGenerate.UDFFunction;
                }
                // RateOrder, CalculationType and Inactive are taken from the form for every type.
                temp.RateOrder = m_ServiceGenerate.RateOrder;
                temp.CalculationType = m_ServiceGenerate.CalculationType;
                // Setting Inactive to true here keeps the row in the grid but drops it from the
                // export, which selects only Inactive == false.
                temp.Inactive = m_ServiceGenerate.Inactive;
                temp.UpdatedDate = DateTime.Now;
                temp.UpdatedBy = HttpContext.User.Identity.Name;

                db.SaveChanges();
                return RedirectToAction("Index");
            }


            ViewBag.ServiceID = new SelectList(db.m_Service.AsEnumerable().Where(x => x.Inactive == false && x.AdjustServiceCode == null && x.IsDelete == false).Select(x => new { K = x.ID, V = string.Join("/", x.m_Service_i18n.Select(y => y.Title)) }), "K", "V", m_ServiceGenerate.ServiceID);

            ViewBag.OriginServiceID = new SelectList(db.m_Service.AsEnumerable().Where(x => x.Inactive == false && x.AdjustServiceCode != null && x.IsDelete == false).Select(x => new { K = x.ID, V = string.Join("/", x.m_Service_i18n.Select(y => y.Title)) }), "K", "V", m_ServiceGenerate.OriginServiceID);

            ViewBag.RateOrder = new SelectList(CommonData.RATE_ORDER, "Item1", "Item2", m_ServiceGenerate.RateOrder);

            ViewBag.Type = new SelectList(CommonData.SERVICE_GENERATE_TYPE, "Item1", "Item2", m_ServiceGenerate.Type);

            ViewBag.CalculationType = new SelectList(CommonData.SERVICE_GENERATE_CALCULATIONTYPE, "Item1", "Item2", m_ServiceGenerate.CalculationType);

            return View(m_ServiceGenerate);
        }

        //
        // GET: /m_ServiceGenerate/Delete/5

        public ActionResult Delete(Guid? id)
        {

            if (id == null)
            {
                return new HttpStatusCodeResult(System.Net.HttpStatusCode.BadRequest);
            }
            m_ServiceGenerate m_servicegenerate = db.m_ServiceGenerate.Find(id);
            if (m_servicegenerate == null)
            {
                return HttpNotFound();
            }
            return View(m_servicegenerate);
        }

        //
        // POST: /m_ServiceGenerate/Delete/5

        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(Guid id)
        {
            // The row is removed from the table, not flagged with IsDelete as the grid filters
            // expect.
            m_ServiceGenerate m_servicegenerate = db.m_ServiceGenerate.Find(id);
            // ActionName makes this the POST handler for /Delete; it needs the anti-forgery token
            // that the confirmation view's form posts.
            db.m_ServiceGenerate.Remove(m_servicegenerate);
            db.SaveChanges();
            return RedirectToAction("Index");
        }

        /// <summary>
        /// Disposes the shared context with the controller, so the context must not be kept after
        /// the request ends.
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
