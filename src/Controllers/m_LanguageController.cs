/*
 * Serves an admin screen over the m_Language table. Index renders the page, DataHandler answers
 * paged grid requests with filtered and sorted rows as JSON, and Export turns the same kind of
 * filter parameters into an .xlsx download. Create, Edit and DeleteConfirmed all write through the
 * one db context shared by every action, and Dispose releases it along with the controller.
 * Deletion is soft: DeleteConfirmed only sets IsDelete, and both listing paths drop rows whose
 * IsDelete is true. Each filter reads the column search values by position, so the client's column
 * order must match the indexes used here.
 */
using Newtonsoft.Json;
using OfficeOpenXml;
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.UI.WebControls;
using WebsiteProject.Models;

namespace WebsiteProject.Controllers
{
    /// <summary>
    /// Holds the create, read, update, soft-delete and export actions for m_Language records, and
    /// every action runs under the AuthorizeController attribute.
    /// </summary>
    [AuthorizeController]
    public class m_LanguageController : WebsiteProject.Helper.BaseController
    {
        /// <summary>
        /// There is one context per controller instance. Every action reads and saves through it,
        /// and Dispose releases it.
        /// </summary>
        private Models.ezTicketEntities db = new Models.ezTicketEntities();

        // GET: m_Language
        public ActionResult Index(string flag, string lang, string state = "false")
        {
            // Index only passes its query values to the view through ViewBag. The state value is a
            // string and defaults to "false" when it is not supplied.
            ViewBag.Lang = lang;
               
            ViewBag.Flag = flag;

            ViewBag.State = state;

            return View();
        }
        /// <summary>
        /// Builds one page of grid data from DTParameters. Draw is echoed back, Columns supplies
        /// the search text for each column, SortOrder sets the ordering, and Start and Length
        /// choose the page. Any exception becomes a JSON object that carries only its message.
        /// </summary>
        public JsonResult DataHandler(DTParameters param)
        {
            try
            {
                var finaldata = new JsonResult();
                // Search values are kept in column order. Indexes 1 to 8 are read below, so
                // Columns must have at least nine entries, and index 0 never acts as a filter.
                var columnSearch = new System.Collections.Generic.List<string>();
                foreach (var item in param.Columns)
                {
                    columnSearch.Add(item.Search.Value);
                }
                
                var query = new System.Collections.Generic.List<m_Language>();
                // A null Para0 selects the plain filter. Any other value switches to the branch
                // that also filters by Para1.
                if (param.Para0 == null)
                {
                    // AsEnumerable loads every m_Language row into memory, so the filters run in
                    // C# rather than in the database. A null search value means that column is not
                    // filtered. Text matches are case-insensitive substring tests: a search of
                    // "US" is lowered to "us" and matches LangCode "en-US" through "en-us". Dates
                    // are compared as dd/MM/yyyy text, so a partial value such as "MM/yyyy"
                    // matches every day of that month.
                    query = db.m_Language.AsEnumerable()
                            .Where(x => ((x.IsDelete == null || x.IsDelete == false) && (
                            (columnSearch[1] == null || x.LangCode != null && x.LangCode.ToLower().Contains(columnSearch[1].ToLower())) &&
                            (columnSearch[2] == null || x.Currency != null && x.Currency.ToLower().Contains(columnSearch[2].ToLower())) &&
                            (columnSearch[3] == null || x.Title != null && x.Title.ToLower().Contains(columnSearch[3].ToLower())) &&
                            (columnSearch[4] == null || x.ImgURL != null && x.ImgURL.ToLower().Contains(columnSearch[4].ToLower())) &&
                            (columnSearch[5] == null || x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[5].ToLower())) &&
                            (columnSearch[6] == null || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[6]))) &&
                            (columnSearch[7] == null || x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[7].ToLower())) &&
                            (columnSearch[8] == null || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[8])))
                            ))).AsQueryable().SortBy(param.SortOrder).ToList();
                }
                else
                {
                    // Uses the same column filters as above. When Para1 is not null, it also keeps
                    // only rows whose LangCode contains Para1, ignoring case.
                    query = db.m_Language.AsEnumerable()
                            .Where(x => ((x.IsDelete == null || x.IsDelete == false) &&
                            (param.Para1 == null || (x.LangCode != null && x.LangCode.ToLower().Contains(param.Para1.ToLower()))) &&
                            (columnSearch[1] == null || x.LangCode != null && x.LangCode.ToLower().Contains(columnSearch[1].ToLower())) &&
                            (columnSearch[2] == null || x.Currency != null && x.Currency.ToLower().Contains(columnSearch[2].ToLower())) &&
                            (columnSearch[3] == null || x.Title != null && x.Title.ToLower().Contains(columnSearch[3].ToLower())) &&
                            (columnSearch[4] == null || x.ImgURL != null && x.ImgURL.ToLower().Contains(columnSearch[4].ToLower())) &&
                            (columnSearch[5] == null || x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[5].ToLower())) &&
                            (columnSearch[6] == null || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[6]))) &&
                            (columnSearch[7] == null || x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[7].ToLower())) &&
                            (columnSearch[8] == null || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[8])))
                            )).AsQueryable().SortBy(param.SortOrder).ToList();
                }

                // Rows are copied into ezLanguage so that only these columns are serialized back
                // to the grid.
                DTResult<ezLanguage> result = new DTResult<ezLanguage>();
                result.draw = param.Draw;
                // Paging happens after filtering and sorting. For example, Start 20 with Length 10
                // returns the 21st through 30th matching rows.
                result.data = (from x in query
                               select new ezLanguage
                               {
                                   ID = x.ID,
                                   LangCode = x.LangCode,
                                   Currency = x.Currency,
                                   Title = x.Title,
                                   ImgURL = x.ImgURL,
                                   CreatedBy = x.CreatedBy,
                                   CreatedDate = x.CreatedDate,
                                   UpdatedBy = x.UpdatedBy,
                                   UpdatedDate = x.UpdatedDate,
                               }).Skip(param.Start).Take(param.Length).ToList();
                // Both counts hold the filtered match count. The grid's total therefore leaves out
                // soft-deleted rows as well as rows removed by the searches.
                result.recordsFiltered = query.Count();
                result.recordsTotal = query.Count();
                finaldata = Json(result);
                // Lifts the serializer's length limit so that a large page is not rejected when it
                // is turned into JSON.
                finaldata.MaxJsonLength = int.MaxValue;
                return finaldata;
            }
            catch (Exception x)
            {
                // Errors reach the client as an object with an error message instead of a
                // DTResult. This includes a Columns list with fewer than nine entries.
                return Json(new
                {
                    error = x.Message
                });
            }
        }
        /// <summary>
        /// Receives the DTParameters as a JSON string in the query and returns the matching rows as
        /// an Excel workbook. Unlike DataHandler it has no try/catch, so a parse or filter
        /// exception propagates to the caller.
        /// </summary>
        [HttpGet]
        public FileContentResult Export(string data)
        {
            // Removes every backslash and the surrounding double quotes, which turns an escaped,
            // quoted JSON string into plain JSON before parsing. A backslash inside a search value
            // is removed as well.
            data = data.Replace(@"\", string.Empty).Trim('"');

            var param = JsonConvert.DeserializeObject<DTParameters>(data);
            var columnSearch = new System.Collections.Generic.List<string>();
            foreach (var item in param.Columns)
            {
                columnSearch.Add(item.Search.Value);
            }
            // This test uses IsNullOrEmpty, so an empty Para0 also selects the branch without the
            // Para1 filter.
            if (string.IsNullOrEmpty(param.Para0))
            {
                // Unlike DataHandler, this also excludes Inactive rows. An empty string, not null,
                // means a column is not filtered, so a null search value reaches ToLower and
                // throws.
                var dataEx = db.m_Language.AsEnumerable()
                        .Where(x => (x.IsDelete == null || x.IsDelete == false) && (x.Inactive == null || x.Inactive == false) && (
                            (columnSearch[1] == "" || x.LangCode != null && x.LangCode.ToLower().Contains(columnSearch[1].ToLower())) &&
                            (columnSearch[2] == "" || x.Currency != null && x.Currency.ToLower().Contains(columnSearch[2].ToLower())) &&
                            (columnSearch[3] == "" || x.Title != null && x.Title.ToLower().Contains(columnSearch[3].ToLower())) &&
                            (columnSearch[4] == "" || x.ImgURL != null && x.ImgURL.ToLower().Contains(columnSearch[4].ToLower())) &&
                            (columnSearch[5] == "" || x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[5].ToLower())) &&
                            (columnSearch[6] == "" || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[6]))) &&
                            (columnSearch[7] == "" || x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[7].ToLower())) &&
                            (columnSearch[8] == "" || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[8])))
                        )).AsQueryable().SortBy(param.SortOrder);
                // The order of properties in this anonymous type sets the sheet's column order. ID
                // and the two flags are left out of the export.
                var finaldata = from x in dataEx select new { x.LangCode, x.Currency, x.Title, x.ImgURL, x.CreatedBy, x.CreatedDate, x.UpdatedBy, x.UpdatedDate };
                byte[] bytes = null;
                using (ExcelPackage excelPackage = new ExcelPackage())
                {
                    var workSheet = excelPackage.Workbook.Worksheets.Add("Sheet1");
                    // Passing true to LoadFromCollection writes the property names as a header row
                    // at A1, then one row per record starting at row 2.
                    workSheet.Cells[1, 1].LoadFromCollection(finaldata, true);
                    // The bytes are read before the package is disposed at the end of the using
                    // block.
                    bytes = excelPackage.GetAsByteArray();
                }
                var fileDownloadName = string.Format("ExportData.xlsx");
                // The file is sent as a generic octet stream, and the .xlsx file name tells the
                // browser how to save it.
                return File(bytes, System.Net.Mime.MediaTypeNames.Application.Octet, fileDownloadName);
            }
            else
            {
                // Runs the same export as above, with the Para1 language-code filter added.
                var dataEx = db.m_Language.AsEnumerable()
                        .Where(x => (x.IsDelete == null || x.IsDelete == false) && (x.Inactive == null || x.Inactive == false) && (
                            (param.Para1 == null || (x.LangCode != null && x.LangCode.ToLower().Contains(param.Para1.ToLower()))) &&
                            (columnSearch[1] == "" || x.LangCode != null && x.LangCode.ToLower().Contains(columnSearch[1].ToLower())) &&
                            (columnSearch[2] == "" || x.Currency != null && x.Currency.ToLower().Contains(columnSearch[2].ToLower())) &&
                            (columnSearch[3] == "" || x.Title != null && x.Title.ToLower().Contains(columnSearch[3].ToLower())) &&
                            (columnSearch[4] == "" || x.ImgURL != null && x.ImgURL.ToLower().Contains(columnSearch[4].ToLower())) &&
                            (columnSearch[5] == "" || x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[5].ToLower())) &&
                            (columnSearch[6] == "" || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[6]))) &&
                            (columnSearch[7] == "" || x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[7].ToLower())) &&
                            (columnSearch[8] == "" || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[8])))
                        )).AsQueryable().SortBy(param.SortOrder);
                var finaldata = from x in dataEx select new { x.LangCode, x.Currency, x.Title, x.ImgURL, x.CreatedBy, x.CreatedDate, x.UpdatedBy, x.UpdatedDate };
                byte[] bytes = null;
                using (ExcelPackage excelPackage = new ExcelPackage())
                {
                    var workSheet = excelPackage.Workbook.Worksheets.Add("Sheet1");
                    workSheet.Cells[1, 1].LoadFromCollection(finaldata, true);
                    bytes = excelPackage.GetAsByteArray();
                }
                var fileDownloadName = string.Format("ExportData.xlsx");
                return File(bytes, System.Net.Mime.MediaTypeNames.Application.Octet, fileDownloadName);
            }
        }
        /// <summary>
        /// Details, Edit and Delete on GET follow one pattern: a missing id returns 400, an unknown
        /// id returns 404, and otherwise the entity goes to the view. Find does not check IsDelete,
        /// so a soft-deleted record can still be opened through these actions.
        /// </summary>
        public ActionResult Details(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(System.Net.HttpStatusCode.BadRequest);
            }
            m_Language m_Language = db.m_Language.Find(id);
            if (m_Language == null)
            {
                return HttpNotFound();
            }
            return View(m_Language);
        }

        public ActionResult Create()
        {
            return View();
        }

        /// <summary>
        /// The insert runs only when binding and validation succeed; otherwise the posted values
        /// are shown again.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(m_Language m_Language)
        {
            if (ModelState.IsValid)
            {
                // The server sets the key, the audit fields and both flags, overwriting any such
                // values posted by the form. CreatedBy records the signed-in user's name.
                m_Language.ID = Guid.NewGuid();
                m_Language.Inactive = false;
                m_Language.CreatedDate = DateTime.Now;
                m_Language.IsDelete = false;
                m_Language.CreatedBy = HttpContext.User.Identity.Name;

                db.m_Language.Add(m_Language);
                db.SaveChanges();
                return RedirectToAction("Index");
            }

            return View(m_Language);
        }

        public ActionResult Edit(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(System.Net.HttpStatusCode.BadRequest);
            }
            m_Language m_Language = db.m_Language.Find(id);
            if (m_Language == null)
            {
                return HttpNotFound();
            }
            return View(m_Language);
        }

        /// <summary>
        /// Loads the stored row by the posted id and copies only the editable fields onto it.
        /// CreatedBy, CreatedDate and IsDelete therefore keep their stored values whatever the form
        /// sends. The 404 check runs before validation, so an unknown id never shows the form
        /// again.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(m_Language m_Language, Guid id)
        {
            var model = db.m_Language.FirstOrDefault(x => x.ID == id);
            if (model == null)
            {
                return HttpNotFound();
            }

            if (ModelState.IsValid)
            {
                model.LangCode = m_Language.LangCode;
                model.Currency = m_Language.Currency;
                model.Title = m_Language.Title;
                model.ImgURL = m_Language.ImgURL;
                model.Inactive = m_Language.Inactive;
                model.UpdatedDate = DateTime.Now;
                model.UpdatedBy = HttpContext.User.Identity.Name;

                db.SaveChanges();
                return RedirectToAction("Index");
            }
            // When validation fails, the posted object, not the stored one, goes back to the view
            // so the user's input is kept.
            return View(m_Language);
        }

        public ActionResult Delete(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(System.Net.HttpStatusCode.BadRequest);
            }
            m_Language m_Language = db.m_Language.Find(id);
            if (m_Language == null)
            {
                return HttpNotFound();
            }
            return View(m_Language);
        }

        /// <summary>
        /// Deletion is soft: the row stays in the table with IsDelete set, which hides it from
        /// DataHandler and Export.
        /// </summary>
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(Guid id)
        {
            m_Language m_Language = db.m_Language.Find(id);
            if (m_Language == null)
            {
                return HttpNotFound();
            }
            // When CheckDeleteData returns false, a model-level error is added. That makes
            // ModelState invalid, so the user is sent back to the confirmation view and nothing is
            // saved.
            var CheckDelete = Helper.CommonAction.CheckDeleteData("m_Language", id);
            if (CheckDelete == false)
            {
                ModelState.AddModelError("", "Không thể xóa dữ liệu do đã có các dữ liệu liên quan. Bạn cần kiểm tra lại thông tin trước khi xóa dữ liệu.");
            }
            if (ModelState.IsValid)
            {
                m_Language.IsDelete = true;
                m_Language.UpdatedDate = DateTime.Now;
                m_Language.UpdatedBy = HttpContext.User.Identity.Name;
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            return View(m_Language);
        }

        /// <summary>
        /// Disposes the shared context only on an explicit dispose, then lets the base controller
        /// finish its own cleanup.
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
