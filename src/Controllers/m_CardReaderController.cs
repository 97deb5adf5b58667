/*
 * Serves the card reader pages: list, detail, create, edit and soft delete of m_CardReader rows,
 * plus a JSON feed for a paged grid and an Excel export. DataHandler and Export both load all rows
 * into memory and map the stored numeric Type to a label through the shared _type table. They then
 * apply one text filter per grid column and sort by the client's SortOrder, after which
 * DataHandler returns one page and Export writes the whole result. Create, Edit and
 * DeleteConfirmed stamp the audit fields with the current user and local time, and deletion only
 * sets IsDelete, which the list and export queries then skip. One context instance serves all
 * actions of a controller and is released in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.UI.WebControls;
using OfficeOpenXml;
using WebsiteProject.Helper;
using WebsiteProject.Models;

namespace WebsiteProject.Controllers
{
    [AuthorizeController]
    public class m_CardReaderController : BaseController
    {
        /// <summary>
        /// Context shared by every action of this controller instance, so entities loaded by Find
        /// or FirstOrDefault are tracked and saved by this same context; it is disposed in Dispose.
        /// </summary>
        ezTicketEntities db = new ezTicketEntities();
        /// <summary>
        /// Maps the stored Type code (Item1) to its display label (Item2). Lookups index the array
        /// by the code itself, so codes are expected to lie in 0–7 and entries must stay in this
        /// order. Create and Edit build their drop-downs from it, so the value posted back is
        /// Item1.
        /// </summary>
        private Tuple<int, string>[]
            _type = {            
            new Tuple<int, string>( 0, ("RS232")),
            new Tuple<int, string>( 1, ("CV6x")),
            new Tuple<int, string>( 2, ("CN6x")),
            new Tuple<int, string>( 3, ("RS232 - HEXA")),
            new Tuple<int, string>( 4, ("SR10")),
            new Tuple<int, string>( 5, ("CR501AU_V3")),
            new Tuple<int, string>( 6, ("CV6x-COM")),
            new Tuple<int, string>( 7, ("RS232 - HEXA - V2")),
            };
        /// <summary>
        /// Renders the list page; flag, name and state pass through ViewBag unchanged, with state
        /// being a string that defaults to "false".
        /// </summary>
        public ActionResult Index(string flag, string name, string state = "false")
        {
            ViewBag.Name = name;
            ViewBag.Flag = flag;
            ViewBag.State = state;
            return View();
        }

        /// <summary>
        /// Answers the grid's paging request. Column search values are collected by position, so
        /// index 1 is the name, 2 the type label, 3 the length, and so on up to 7 for the update
        /// date; index 0 is collected but never used as a filter. A null value means no filter on
        /// that column.
        /// </summary>
        public JsonResult DataHandler(DTParameters param)
        {
            try
            {
                JsonResult jsonResult = new JsonResult();
                List<string> columnSearch = new List<string>();

                foreach (DTColumn col in param.Columns)
                {
                    columnSearch.Add(col.Search.Value);
                }

                List<ezCardReader> obj = new List<ezCardReader>();

                // With Para0 null only the column filters apply; otherwise Para1 also narrows rows
                // to names containing it, case-insensitively, before the column filters run.
                if (param.Para0 == null)
                {
                    // AsEnumerable pulls every row into memory so that the _type lookup and
                    // ToString formatting can run. The date filters match substrings of a
                    // dd/MM/yyyy string, so a partial entry such as a month and year matches every
                    // day in it, while Length must equal the typed text exactly, so 16 matches 16
                    // but not 160.
                    obj = db.m_CardReader.AsEnumerable().Where(x => (x.IsDelete == null || x.IsDelete == false))
                        .Select(x => new ezCardReader
                        {
                            ID = x.ID,
                            CardReader = x.CardReader,
                            TypeStr = x.Type == null ? "" : _type[x.Type.Value].Item2,
                            Length = x.Length,
                            CreatedBy = x.CreatedBy,
                            CreatedDate = x.CreatedDate,
                            UpdatedBy = x.UpdatedBy,
                            UpdatedDate = x.UpdatedDate,
                        }).AsQueryable().Where(x => (columnSearch[1] == null || (x.CardReader != null && x.CardReader.ToLower().Contains(columnSearch[1].ToLower())))
                        && (columnSearch[2] == null || x.TypeStr != null && x.TypeStr.ToLower().Contains(columnSearch[2].ToLower()))
                        && (columnSearch[3] == null || x.Length != null && x.Length.Value.ToString() == columnSearch[3])
                        && (columnSearch[4] == null || x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[4].ToLower()))
                        && (columnSearch[5] == null || x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[5]))
                        && (columnSearch[6] == null || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[6].ToLower())))
                        && (columnSearch[7] == null || x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[7]))).SortBy(param.SortOrder).ToList()
                        ;

                }
                else {
                    obj = db.m_CardReader.AsEnumerable().Where(x => (param.Para1 == null || (x.CardReader != null && x.CardReader.ToLower().Contains(param.Para1.ToLower()))) && (x.IsDelete == null || x.IsDelete == false)).Select(x => new ezCardReader
                    {
                        ID = x.ID,
                        CardReader = x.CardReader,
                        TypeStr = x.Type == null ? "" : _type[x.Type.Value].Item2,
                        Length = x.Length,
                        CreatedBy = x.CreatedBy,
                        CreatedDate = x.CreatedDate,
                        UpdatedBy = x.UpdatedBy,
                        UpdatedDate = x.UpdatedDate,
                    }).AsQueryable().Where(x => (columnSearch[1] == null || (x.CardReader != null && x.CardReader.ToLower().Contains(columnSearch[1].ToLower())))
                        && (columnSearch[2] == null || x.TypeStr != null && x.TypeStr.ToLower().Contains(columnSearch[2].ToLower()))
                        && (columnSearch[3] == null || x.Length != null && x.Length.Value.ToString() == columnSearch[3])
                        && (columnSearch[4] == null || x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[4].ToLower()))
                        && (columnSearch[5] == null || x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[5]))
                        && (columnSearch[6] == null || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[6].ToLower())))
                        && (columnSearch[7] == null || x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[7]))
                        ).SortBy(param.SortOrder).ToList()
                        ;
                }
                
                // Paging happens after the full filtered list is built: Start rows are skipped and
                // Length rows taken. recordsTotal is also set to the filtered count, so the grid
                // reports the same number for both.
                DTResult<ezCardReader> result = new DTResult<ezCardReader>
                {
                    draw = param.Draw,
                    data = obj.Skip(param.Start).Take(param.Length).ToList(),
                    recordsFiltered = obj.Count,
                    recordsTotal = obj.Count
                };

                jsonResult = Json(result);
                // Raises the serializer's length limit so that a large result does not fail
                // serialization.
                jsonResult.MaxJsonLength = int.MaxValue;

                return jsonResult;
            }
            catch (Exception ex)
            {
                // Only the exception message is returned, with no draw, data or counts.
                return Json(new { error = ex.Message });
            }
        }
        /// <summary>
        /// Builds the same view model as DataHandler, except that a missing Type gives a null
        /// TypeStr here rather than an empty string.
        /// </summary>
        private ezCardReader ToCardReaderModel(m_CardReader x)
        {
            return new ezCardReader()
            {
                ID = x.ID,
                CardReader = x.CardReader,
                TypeStr = x.Type == null ? null : _type[x.Type.Value].Item2,
                Length = x.Length,
                CreatedBy = x.CreatedBy,
                CreatedDate = x.CreatedDate,
                UpdatedBy = x.UpdatedBy,
                UpdatedDate = x.UpdatedDate,
            };
        }

        /// <summary>
        /// Rebuilds the grid's filter state from a JSON string in the query and returns the
        /// matching rows as an .xlsx download. Unlike DataHandler, it drops rows with Inactive set,
        /// treats an empty column search string (not null) as no filter, and writes every matching
        /// row rather than one page.
        /// </summary>
        [HttpGet]
        public FileContentResult Export(string data)
        {
            

            
                // Backslashes are stripped and surrounding quotes trimmed so that JSON which
                // arrived escaped and quoted, such as "{\"Draw\":1}", parses as the object
                // {"Draw":1}.
                data = data.Replace("\\", string.Empty).Trim('"');
                DTParameters param = Newtonsoft.Json.JsonConvert.DeserializeObject<DTParameters>(data);
                List<string> columnSearch = new List<string>();

                foreach (DTColumn col in param.Columns)
                {
                    columnSearch.Add(col.Search.Value);
                }

            // A null or empty Para0 means no quick search; the second query below adds the Para1
            // name filter.
            if (string.IsNullOrEmpty(param.Para0))
            {
                // Filters on the stored Type through _type directly because no view model is built
                // here, so a null Type fails any non-empty type filter. The anonymous projection
                // fixes the spreadsheet's column order and header names.
                var result  = db.m_CardReader.AsEnumerable().Where(x=>x.Inactive == false && (x.IsDelete == null || x.IsDelete == false))
                    .Where(x => (columnSearch[1] == "" || (x.CardReader != null && x.CardReader.ToLower().Contains(columnSearch[1].ToLower())))
                      && (columnSearch[2] == "" || x.Type != null && _type[x.Type.Value].Item2.ToLower().Contains(columnSearch[2].ToLower()))
                      && (columnSearch[3] == "" || x.Length != null && x.Length.Value.ToString() == columnSearch[3])
                      && (columnSearch[4] == "" || x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[4].ToLower()))
                      && (columnSearch[5] == "" || x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[5]))
                      && (columnSearch[6] == "" || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[6].ToLower())))
                      && (columnSearch[7] == "" || x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[7]))


                    )
                    .AsQueryable()
                    .SortBy(param.SortOrder)
                    .Select(x => new
                    {
                        x.CardReader,
                        Type = x.Type == null ? "" : _type[x.Type.Value].Item2,
                        x.Length,
                        x.CreatedBy,
                        x.CreatedDate,
                        x.UpdatedBy,
                        x.UpdatedDate
                    });

                Byte[] file = null;
                // LoadFromCollection with true writes the property names as a header in row 1 and
                // the data from row 2; the bytes are taken before the package is disposed.
                using (ExcelPackage pck = new ExcelPackage())
                {
                    var ws0 = pck.Workbook.Worksheets.Add("Sheet1");
                    ws0.Cells[1, 1].LoadFromCollection(result, true);
                    file = pck.GetAsByteArray();
                }

                var strName = string.Format("{0}", "ExportData.xlsx");


                // The download name is always ExportData.xlsx, whichever filters were applied.
                return File(file, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", strName);

            }

            // Same filters as the branch above plus the Para1 name filter; a null Para1 disables
            // only that part.
            var quickResult = db.m_CardReader.AsEnumerable().Where(x => x.Inactive == false && (x.IsDelete == null || x.IsDelete == false))
                                                        .Where(x => (param.Para1 == null || (x.CardReader != null && x.CardReader.ToLower().Contains(param.Para1.ToLower())))
            && (columnSearch[1] == "" || (x.CardReader != null && x.CardReader.ToLower().Contains(columnSearch[1].ToLower())))
                      && (columnSearch[2] == "" || x.Type != null && _type[x.Type.Value].Item2.ToLower().Contains(columnSearch[2].ToLower()))
                      && (columnSearch[3] == "" || x.Length != null && x.Length.Value.ToString() == columnSearch[3])
                      && (columnSearch[4] == "" || x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[4].ToLower()))
                      && (columnSearch[5] == "" || x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[5]))
                      && (columnSearch[6] == "" || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[6].ToLower())))
                      && (columnSearch[7] == "" || x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[7]))

                      )
                                                        .AsQueryable()
                                                        .SortBy(param.SortOrder)
                                                        .Select(x => new
                                                        {
                                                            x.CardReader,
                                                            Type = x.Type == null ? "" : _type[x.Type.Value].Item2,
                                                            x.Length,
                                                            x.CreatedBy,
                                                            x.CreatedDate,
                                                            x.UpdatedBy,
                                                            x.UpdatedDate
                                                        });

            Byte[] quickFile = null;
            using (ExcelPackage pck = new ExcelPackage())
            {
                var ws0 = pck.Workbook.Worksheets.Add("Sheet1");
                ws0.Cells[1, 1].LoadFromCollection(quickResult, true);
                quickFile = pck.GetAsByteArray();
            }



            var quickStrName = string.Format("{0}", "ExportData.xlsx");

            return File(quickFile, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", quickStrName);
        }

        // GET: /m_CardReader/Details/5
        public ActionResult Details(Guid? id)
        {
            // A missing id gives 400 and an id with no row gives 404. Find does not check
            // IsDelete, so soft-deleted rows still open here.
            if (id == null)
            {
                return new HttpStatusCodeResult(System.Net.HttpStatusCode.BadRequest);
            }

            m_CardReader m_CardReader = db.m_CardReader.Find(id);
            if (m_CardReader == null)
            {
                return HttpNotFound();
            }
            // The view gets the type label, or an empty string when Type is null.
            ViewBag.Type = m_CardReader.Type == null ? "" : _type[m_CardReader.Type.Value].Item2;
            return View(m_CardReader);
        }

        // GET: /m_CardReader/Create

        public ActionResult Create()
        {
            // Drop-down values are the numeric codes and the visible texts are the labels.
            ViewBag.Type = new SelectList(_type, "Item1", "Item2");
            return View();
        }

        // POST: /m_CardReader/Create

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(m_CardReader m_CardReader)
        {
            // Server-side fields are set only after validation passes: a new Guid, not inactive,
            // not deleted, and the current user and local time as creator.
            if (ModelState.IsValid)
            {
                m_CardReader.ID = Guid.NewGuid();
                m_CardReader.Inactive = false;
                m_CardReader.CreatedDate = DateTime.Now;
                m_CardReader.IsDelete = false;
                m_CardReader.CreatedBy = System.Web.HttpContext.Current.User.Identity.Name;
                db.m_CardReader.Add(m_CardReader);
                db.SaveChanges();
                return RedirectToAction("Index");
            }

            // On invalid input the form is shown again with the posted type preselected.
            ViewBag.Type = new SelectList(_type, "Item1", "Item2", m_CardReader.Type);
            return View(m_CardReader);
        }

        // GET: /m_CardReader/Edit/5
        public ActionResult Edit(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(System.Net.HttpStatusCode.BadRequest);
            }

            m_CardReader m_CardReader = db.m_CardReader.Find(id);
            if (m_CardReader == null)
            {
                return HttpNotFound();
            }
            // The row's current Type is preselected in the drop-down.
            ViewBag.Type = new SelectList(_type, "Item1", "Item2", m_CardReader.Type);
            return View(m_CardReader);
        }

        // POST: /m_CardReader/Edit/5

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(m_CardReader m_CardReader, Guid id)
        {
            // The stored row is loaded before validation, so an unknown id returns 404 even when
            // the form is invalid. Only name, type, length and Inactive are copied from the post;
            // creation and deletion fields keep their stored values.
            var Device = db.m_CardReader.FirstOrDefault(x => x.ID == id);
            if (Device == null)
            {
                return HttpNotFound();
            }
            if (ModelState.IsValid)
            {
                Device.CardReader = m_CardReader.CardReader;
                Device.Type = m_CardReader.Type;
                Device.Length = m_CardReader.Length;
                Device.Inactive = m_CardReader.Inactive;
                Device.UpdatedDate = DateTime.Now;
                Device.UpdatedBy = System.Web.HttpContext.Current.User.Identity.Name;
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            // The form is redisplayed with the posted values, not the stored ones.
            ViewBag.Type = new SelectList(_type, "Item1", "Item2", m_CardReader.Type);
            return View(m_CardReader);
        }

        // GET: /m_CardReader/Delete/5
        public ActionResult Delete(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(System.Net.HttpStatusCode.BadRequest);
            }

            m_CardReader m_CardReader = db.m_CardReader.Find(id);
            if (m_CardReader == null)
            {
                return HttpNotFound();
            }
            // Same label lookup as Details, for the confirmation page.
            ViewBag.Type = m_CardReader.Type == null ? "" : _type[m_CardReader.Type.Value].Item2;
            return View(m_CardReader);
        }

        // POST: /m_CardReader/Delete/5

        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(Guid id)
        {
            m_CardReader m_CardReader = db.m_CardReader.Find(id);

            // When CommonAction.CheckDeleteData returns false, a model-level error makes
            // ModelState invalid, so the save below is skipped and the confirmation view is shown
            // again with the message.
            if (!CommonAction.CheckDeleteData("m_CardReader", id))
            {
                ModelState.AddModelError("",
                    "Không thể xóa dữ liệu do đã có các dữ liệu liên quan. Bạn cần kiểm tra lại thông tin trước khi xóa dữ liệu.");
            }

            if (ModelState.IsValid)
            {
                // The row is only marked deleted, not removed; the list and export queries then
                // hide it.
                m_CardReader.IsDelete = true;
                m_CardReader.UpdatedDate = DateTime.Now;
                m_CardReader.UpdatedBy = System.Web.HttpContext.Current.User.Identity.Name;
                db.SaveChanges();
                return RedirectToAction("Index");
            }

            ViewBag.Type = m_CardReader.Type == null ? "" : _type[m_CardReader.Type.Value].Item2;
            return View(m_CardReader);
        }

        /// <summary>
        /// Disposes the shared context together with the controller.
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
