/*
 * Serves position records to a paged, filterable grid, exports the same filtered rows to an Excel
 * file, and provides create, details, edit and delete pages. The listing and the export both load
 * every position row into memory, then drop soft-deleted rows (IsDelete true) and apply
 * case-insensitive substring filters column by column before sorting. Deletion is soft: it sets
 * IsDelete and the update stamp, and only after CommonAction.CheckDeleteData approves. Every
 * action reads and writes through the one context held by the controller instance, which Dispose
 * releases at the end of the request.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using WebsiteProject.Helper;
using WebsiteProject.Models;
using System.Data.Entity.Infrastructure;
using Newtonsoft.Json;
using System.Net;
using System.Web.UI.WebControls;
using System.Dynamic;
using System.IO;
using OfficeOpenXml;

namespace WebsiteProject.Controllers
{
    [AuthorizeController]
    public class m_PositionController : BaseController
    {
        /// <summary>
        /// Shared by all actions of this controller instance; changes made to tracked entities are
        /// written by SaveChanges in the POST actions.
        /// </summary>
        private ezTicketEntities db = new ezTicketEntities();
        public ActionResult Index(string state = "false")
        {
            // The raw query value goes to the view unchanged; the string "false" is used when the
            // query has none.
            ViewBag.State = state;
            return View();
        }
        public JsonResult DataHandler(DTParameters param)
        {
            try
            {
                JsonResult json = new JsonResult();
                // Search values are read by position: index 0 is never used, and 1 to 6 filter
                // Name, Description, CreatedBy, CreatedDate, UpdatedBy and UpdatedDate. A request
                // with fewer than seven columns throws, and the catch below turns that into an
                // error response.
                List<string> columnSearch = new List<string>();
                foreach (var col in param.Columns)
                {
                    columnSearch.Add(col.Search.Value);
                }

                List<m_Position> source = new List<m_Position>();
                // AsEnumerable makes the filtering run in memory over the whole table. A null
                // search value disables that column's filter, and rows with IsDelete null still
                // pass. Dates are matched as dd/MM/yyyy text, so a search for "03" matches any
                // date whose day, month or year text contains 03.
                source = (from x in db.m_Position.AsEnumerable()
                          where x.IsDelete != true &&
                                  (columnSearch[1] == null || (x.Name != null && x.Name.ToLower().Contains(columnSearch[1].ToLower()))) &&
                                  (columnSearch[2] == null || (x.Description != null && x.Description.ToLower().Contains(columnSearch[2].ToLower()))) &&
                                  (columnSearch[3] == null || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[3].ToLower()))) &&
                                  (columnSearch[4] == null || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[4]))) &&
                                  (columnSearch[5] == null || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[5].ToLower()))) &&
                                  (columnSearch[6] == null || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[6])))
                          select x).AsQueryable().SortBy(param.SortOrder).ToList();

                // Paging runs after sorting, and both counts are the filtered count. With 45
                // matches, Start 20 and Length 10, the response holds matches 21 to 30 and reports
                // 45 twice.
                var data = new DTResult<ezPosition>
                {
                    draw = param.Draw,
                    data = source.Select(x => new ezPosition
                    {
                        ID = x.ID,
                        Name = x.Name,
                        Description = x.Description,
                        CreatedBy = x.CreatedBy,
                        CreatedDate = x.CreatedDate,
                        UpdatedBy = x.UpdatedBy,
                        UpdatedDate = x.UpdatedDate
                    }).Skip(param.Start).Take(param.Length).ToList(),
                    recordsFiltered = source.Count(),
                    recordsTotal = source.Count()
                };
                // Json is called without AllowGet, so MVC refuses a GET to this action and the
                // grid has to post here.
                json = Json(data);
                // Raised so that a large result is not rejected by the serializer's default length
                // limit.
                json.MaxJsonLength = int.MaxValue;
                return json;
            }
            catch (Exception ex)
            {
                // Failures come back as a normal JSON body carrying only the exception message,
                // not as an error status.
                return Json(new { error = ex.Message });
            }
        }

        [HttpGet]
        public FileContentResult Export(string data)
        {
            // The parameter arrives as quoted, escaped JSON text; every backslash is removed and
            // the outer quotes are trimmed so that DeserializeObject sees plain JSON. Backslashes
            // inside search values are removed too.
            data = data.Replace("\\", String.Empty);
            data = data.Trim('"');

            DTParameters param = JsonConvert.DeserializeObject<DTParameters>(data);
            List<string> columnSearch = new List<string>();
            foreach (var col in param.Columns)
            {
                columnSearch.Add(col.Search.Value);
            }

            // The filters match the listing's, except that an empty string, not null, disables a
            // column's filter here.
            var source = (from x in db.m_Position.AsEnumerable()
                          where x.IsDelete != true &&
                                  (columnSearch[1] == "" || (x.Name != null && x.Name.ToLower().Contains(columnSearch[1].ToLower()))) &&
                                  (columnSearch[2] == "" || (x.Description != null && x.Description.ToLower().Contains(columnSearch[2].ToLower()))) &&
                                  (columnSearch[3] == "" || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[3].ToLower()))) &&
                                  (columnSearch[4] == "" || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[4]))) &&
                                  (columnSearch[5] == "" || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[5].ToLower()))) &&
                                  (columnSearch[6] == "" || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[6])))
                          select x).AsQueryable().SortBy(param.SortOrder);

            // The export has no paging, so every filtered row is included, and the ID column is
            // left out.
            var rows = source.Select(x => new { Name = x.Name, Description = x.Description, CreatedBy = x.CreatedBy, CreatedDate = x.CreatedDate, UpdatedBy = x.UpdatedBy, UpdatedDate = x.UpdatedDate });

            byte[] bytes = null;
            using (ExcelPackage excel = new ExcelPackage())
            {
                // Passing true writes the anonymous type's property names as a header row at A1,
                // with the data rows below it.
                excel.Workbook.Worksheets.Add("Sheet1").Cells["A1"].LoadFromCollection(rows, true);
                bytes = excel.GetAsByteArray();
            }
            string fileName = string.Format("ExportData.xlsx");
            return File(bytes, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", fileName);
        }

        /// <summary>
        /// This GET action and the GET Edit and GET Delete actions all answer 400 when no id is
        /// given and 404 when no row matches it.
        /// </summary>
        public ActionResult Details(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_Position m_Position = db.m_Position.Find(id);
            if (m_Position == null)
            {
                return HttpNotFound();
            }
            return View(m_Position);
        }

        public ActionResult Create()
        {
            return View();
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(m_Position m_Position, string ExpirationDateStr, string IssuedDateStr)
        {
            if (ModelState.IsValid)
            {
                // The server assigns the key, the active and not-deleted flags, and the creation
                // stamp, replacing any values posted for them.
                m_Position.ID = Guid.NewGuid();
                m_Position.Inactive = false;
                m_Position.CreatedDate = DateTime.Now;
                m_Position.IsDelete = false;
                m_Position.CreatedBy = System.Web.HttpContext.Current.User.Identity.Name;
                db.m_Position.Add(m_Position);
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            // When validation fails, the posted values are shown again and nothing is saved.
            return View(m_Position);
        }

        public ActionResult Edit(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_Position m_Position = db.m_Position.Find(id);
            if (m_Position == null)
            {
                return HttpNotFound();
            }
            return View(m_Position);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(m_Position m_Position, Guid id)
        {
            // The row to change is chosen by the id parameter, and a missing row gives 404 even
            // before validation.
            var orgData = db.m_Position.FirstOrDefault(x => x.ID == id);

            if (orgData == null)
            {
                return HttpNotFound();
            }
            if (ModelState.IsValid)
            {
                // Only Name, Description and Inactive are copied from the posted model, so the
                // creation stamp and IsDelete keep their stored values.
                orgData.Name = m_Position.Name;
                orgData.Description = m_Position.Description;
                orgData.Inactive = m_Position.Inactive;
                orgData.UpdatedDate = DateTime.Now;
                orgData.UpdatedBy = System.Web.HttpContext.Current.User.Identity.Name;

                db.SaveChanges();
                return RedirectToAction("Index");
            }
            // The form is shown again with the posted model, not with the stored row.
            return View(m_Position);
        }

        public ActionResult Delete(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_Position m_Position = db.m_Position.Find(id);
            if (m_Position == null)
            {
                return HttpNotFound();
            }
            return View(m_Position);
        }

        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(Guid id)
        {
            m_Position m_Position = db.m_Position.Find(id);
            if (m_Position == null)
            {
                return HttpNotFound();
            }

            // When CheckDeleteData reports related data, the model error makes ModelState invalid,
            // so the row is not marked and the delete page is shown again with the message.
            if (!CommonAction.CheckDeleteData("m_Position", id))
            {
                ModelState.AddModelError("", "Không thể xóa dữ liệu do đã có các dữ liệu liên quan. Bạn cần kiểm tra lại thông tin trước khi xóa dữ liệu.");
            }

            if (ModelState.IsValid)
            {
                // The row stays in the table; the listing and the export hide it through their
                // IsDelete filter.
                m_Position.IsDelete = true;

                m_Position.UpdatedDate = DateTime.Now;
                m_Position.UpdatedBy = System.Web.HttpContext.Current.User.Identity.Name;
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            return View(m_Position);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Releases the context shared by all the actions above.
                db.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
