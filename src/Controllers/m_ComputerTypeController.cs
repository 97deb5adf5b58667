/*
 * Manages computer-type records through a grid data feed, an Excel export, and pages to view,
 * create, edit and soft-delete entries. DataHandler and Export both load every row into memory
 * through the shared context field. They keep rows not marked deleted, apply per-column substring
 * filters and sort by the request's SortOrder. DataHandler pages the result into JSON, while
 * Export writes the whole filtered set to a workbook and also leaves out inactive rows. Deletion
 * only sets IsDelete after a related-data check, so deleted rows stay in the table but drop out of
 * both listings. Create and Edit stamp the acting user's name and the current time.
 */
using WebsiteProject.Helper;
using WebsiteProject.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.Mvc;
using System.IO;
using System.Web.UI.WebControls;
using System.ComponentModel;
using Newtonsoft.Json;

namespace WebsiteProject.Controllers
{
    [AuthorizeController]
    public class m_ComputerTypeController : BaseController
    {
        /// <summary>
        /// One context per controller instance, shared by every action below and released in
        /// Dispose.
        /// </summary>
        private ezTicketEntities db = new ezTicketEntities();
        // GET: m_ComputerType
        public ActionResult Index(string flag, String name, string state = "false")
        {
            // Passes the query values to the view unchanged; state arrives as a string and
            // defaults to "false" when absent.
            ViewBag.Name = name;
            ViewBag.Flag = flag;
            ViewBag.State = state;
            return View();
        }

        public JsonResult DataHandler(DTParameters param)
        {
            try
            {
                JsonResult result = new JsonResult();

                // Each entry's position matches the grid column's position. Only entries 1 to 6
                // are read below, so a search on the first column has no effect, and the filters
                // expect at least seven columns.
                List<string> columnSearch = new List<string>();
                foreach (var column in param.Columns)
                {
                    columnSearch.Add(column.Search.Value);

                }

                var list = new List<m_ComputerType>();
                // Only whether Para0 is present matters; its value is never compared. When it is
                // set, the else branch adds a name filter from Para1.
                if (param.Para0 == null)
                {
                    // AsEnumerable switches to in-memory LINQ, so the whole table is read before
                    // filtering. A null search value leaves its column unfiltered. Text matches
                    // ignore case through ToLower, and dates are compared as dd/MM/yyyy text, so a
                    // search of "/05/" matches any day in May.
                    list = db.m_ComputerType.AsEnumerable().
                        Where(x => (x.IsDelete != true) &&
                        ((columnSearch[1] == null || (x.Name != null && x.Name.ToLower().Contains(columnSearch[1].ToLower()))) &&
                        (columnSearch[2] == null || (x.Description != null && x.Description.ToLower().Contains(columnSearch[2].ToLower()))) &&
                        (columnSearch[3] == null || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[3].ToLower()))) &&
                        (columnSearch[4] == null || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[4]))) &&
                        (columnSearch[5] == null || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[5].ToLower()))) &&
                        (columnSearch[6] == null || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[6])))))
                        .AsQueryable().SortBy(param.SortOrder).ToList();
                }
                else
                {
                    // Same filters as the branch above, plus a case-insensitive name substring
                    // match on Para1 when it is not null.
                    list = db.m_ComputerType.AsEnumerable().
                        Where(x => (x.IsDelete != true) &&
                        ((param.Para1 == null || (x.Name != null && x.Name.ToLower().Contains(param.Para1.ToLower()))) &&
                        (columnSearch[1] == null || (x.Name != null && x.Name.ToLower().Contains(columnSearch[1].ToLower()))) &&
                        (columnSearch[2] == null || (x.Description != null && x.Description.ToLower().Contains(columnSearch[2].ToLower()))) &&
                        (columnSearch[3] == null || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[3].ToLower()))) &&
                        (columnSearch[4] == null || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[4]))) &&
                        (columnSearch[5] == null || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[5].ToLower()))) &&
                        (columnSearch[6] == null || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[6])))))
                        .AsQueryable().SortBy(param.SortOrder).ToList();
                }
                // Paging happens after filtering and sorting. With 25 matches, Start 10 and Length
                // 10, rows 11 to 20 are returned, and both counts report 25 because each counts
                // the filtered list.
                DTResult<ezComputerType> response = new DTResult<ezComputerType>
                {
                    draw = param.Draw,
                    data = list.Select(x =>
                    new ezComputerType()
                    {
                        ID = x.ID,
                        Name = x.Name,
                        Description = x.Description,
                        CreatedBy = x.CreatedBy,
                        CreatedDate = x.CreatedDate,
                        UpdatedBy = x.UpdatedBy,
                        UpdatedDate = x.UpdatedDate
                    })
                    .Skip(param.Start)
                    .Take(param.Length)
                    .ToList(),
                    recordsFiltered = list.Count(),
                    recordsTotal = list.Count()
                };

                result = Json(response);
                // Lifts the serializer's length limit so a large page is not rejected when the
                // JSON is written.
                result.MaxJsonLength = Int32.MaxValue;
                return result;
            }
            catch (Exception ex)
            {
                // Any failure, including too few columns for the search indexes, comes back as a
                // JSON object holding the message rather than as an HTTP error status.
                return Json(new
                {
                    error = ex.Message,
                });
            }
        }

        [HttpGet]
        public FileContentResult Export(string data)
        {
            // The parameters arrive as a quoted, escaped JSON string. Removing every backslash and
            // then the outer quotes turns "{\"Draw\":1}" into {"Draw":1}; backslashes inside
            // search values are removed as well.
            data = data.Replace(@"\", string.Empty);
            data = data.Trim('"');
            DTParameters param = JsonConvert.DeserializeObject<DTParameters>(data);
            List<string> columnSearch = new List<string>();
            foreach (var column in param.Columns)
            {
                columnSearch.Add(column.Search.Value);

            }


            // Here an empty Para0 counts the same as a missing one.
            if (string.IsNullOrEmpty(param.Para0))
            {
                // Unlike the grid feed, this also requires Inactive to be false. An unused column
                // search is expected as an empty string rather than null after deserialization.
                var computerTypes = db.m_ComputerType.AsEnumerable().
                        Where(x => (x.Inactive == false) && (x.IsDelete != true) &&
                        ((columnSearch[1] == "" || (x.Name != null && x.Name.ToLower().Contains(columnSearch[1].ToLower()))) &&
                        (columnSearch[2] == "" || (x.Description != null && x.Description.ToLower().Contains(columnSearch[2].ToLower()))) &&
                        (columnSearch[3] == "" || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[3].ToLower()))) &&
                        (columnSearch[4] == "" || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[4]))) &&
                        (columnSearch[5] == "" || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[5].ToLower()))) &&
                        (columnSearch[6] == "" || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[6])))))
                .AsQueryable().SortBy(param.SortOrder);
                // This projection fixes the sheet's columns and their order. ID is left out, and
                // no paging is applied, so every filtered row is written.
                var GridData = computerTypes.Select(x => new { x.Name, x.Description, x.CreatedBy, x.CreatedDate, x.UpdatedBy, x.UpdatedDate });
                byte[] Content = null;
                using (OfficeOpenXml.ExcelPackage p = new OfficeOpenXml.ExcelPackage())
                {
                    var ws = p.Workbook.Worksheets.Add("Sheet1");
                    // The second argument writes a header row taken from the projected property
                    // names, so data starts on row 2.
                    ws.Cells["A1"].LoadFromCollection(GridData, true);
                    // The bytes are taken while the package is still open; the using block
                    // disposes it afterwards.
                    Content = p.GetAsByteArray();
                }
                string fileName = string.Format("ExportData.xlsx");
                return File(Content, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", fileName); ;
            }
            else
            {
                // Same filters as the branch above, plus the Para1 name match used by the grid
                // feed.
                var computerTypes = db.m_ComputerType.AsEnumerable().
                        Where(x => (x.Inactive == false) && (x.IsDelete != true) &&
                        ((param.Para1 == null || (x.Name != null && x.Name.ToLower().Contains(param.Para1.ToLower()))) &&
                        (columnSearch[1] == "" || (x.Name != null && x.Name.ToLower().Contains(columnSearch[1].ToLower()))) &&
                        (columnSearch[2] == "" || (x.Description != null && x.Description.ToLower().Contains(columnSearch[2].ToLower()))) &&
                        (columnSearch[3] == "" || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[3].ToLower()))) &&
                        (columnSearch[4] == "" || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[4]))) &&
                        (columnSearch[5] == "" || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[5].ToLower()))) &&
                        (columnSearch[6] == "" || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[6])))))
                .AsQueryable().SortBy(param.SortOrder);
                var GridData = computerTypes.Select(x => new { x.Name, x.Description, x.CreatedBy, x.CreatedDate, x.UpdatedBy, x.UpdatedDate });
                byte[] Content = null;
                using (OfficeOpenXml.ExcelPackage p = new OfficeOpenXml.ExcelPackage())
                {
                    var ws = p.Workbook.Worksheets.Add("Sheet1");
                    ws.Cells["A1"].LoadFromCollection(GridData, true);
                    Content = p.GetAsByteArray();
                }
                string fileName = string.Format("ExportData.xlsx");
                return File(Content, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", fileName); ;
            }

        }

        // GET: m_ComputerType/Details/5
        public ActionResult Details(Guid? id)
        {
            // A missing id gives 400 and an unknown id gives 404. Find looks up by key only, so a
            // soft-deleted row still opens here.
            if (id == null)
            {
                return new HttpStatusCodeResult(System.Net.HttpStatusCode.BadRequest);
            }
            m_ComputerType m_ComputerType = db.m_ComputerType.Find(id);
            if (m_ComputerType == null)
            {
                return HttpNotFound();
            }
            return View(m_ComputerType);
        }

        // GET: m_ComputerType/Create
        public ActionResult Create()
        {
            return View();
        }

        // POST: m_ComputerType/Create
        // Để tránh các cuộc tấn công vượt quá giới hạn (overposting), hãy bật các 
        // thuộc tính cụ thể mà bạn muốn ràng buộc. Để biết 
        // thêm chi tiết, hãy xem https://go.microsoft.com/fwlink/?LinkId=317598.
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(m_ComputerType m_ComputerType)
        {
            if (ModelState.IsValid)
            {
                // Server-side values overwrite whatever the form posted for the key, flags and
                // creation stamp. Update fields stay empty until the first edit.
                m_ComputerType.ID = Guid.NewGuid();
                m_ComputerType.Inactive = false;
                m_ComputerType.CreatedDate = DateTime.Now;
                m_ComputerType.IsDelete = false;
                m_ComputerType.CreatedBy = HttpContext.User.Identity.Name;
                db.m_ComputerType.Add(m_ComputerType);
                db.SaveChanges();
                return RedirectToAction("Index");
            }

            // On validation failure the form is shown again with the posted values.
            return View(m_ComputerType);
        }

        // GET: m_ComputerType/Edit/5
        public ActionResult Edit(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(System.Net.HttpStatusCode.BadRequest);
            }
            m_ComputerType m_ComputerType = db.m_ComputerType.Find(id);
            if (m_ComputerType == null)
            {
                return HttpNotFound();
            }
            return View(m_ComputerType);
        }

        // POST: m_ComputerType/Edit/5
        // Để tránh các cuộc tấn công vượt quá giới hạn (overposting), hãy bật các 
        // thuộc tính cụ thể mà bạn muốn ràng buộc. 
        // Để biết thêm chi tiết, hãy xem https://go.microsoft.com/fwlink/?LinkId=317598.
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(m_ComputerType m_ComputerType, Guid id)
        {
            // The stored row is loaded before validation, so an unknown id gives 404 even when the
            // posted form is invalid.
            var model = db.m_ComputerType.FirstOrDefault(x => x.ID == id);
            if (model == null)
            {
                return HttpNotFound();
            }
            if (ModelState.IsValid)
            {
                // Only these three fields are copied from the post. The key, creation stamp and
                // IsDelete keep their stored values.
                model.Name = m_ComputerType.Name;
                model.Description = m_ComputerType.Description;
                model.Inactive = m_ComputerType.Inactive;
                model.UpdatedDate = DateTime.Now;
                model.UpdatedBy = HttpContext.User.Identity.Name;
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            // Redisplays the posted object rather than the stored row, so the user's edits are
            // kept.
            return View(m_ComputerType);
        }

        // GET: m_ComputerType/Delete/5
        public ActionResult Delete(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(System.Net.HttpStatusCode.BadRequest);
            }
            m_ComputerType m_ComputerType = db.m_ComputerType.Find(id);
            if (m_ComputerType == null)
            {
                return HttpNotFound();
            }
            return View(m_ComputerType);
        }

        // POST: m_ComputerType/Delete/5
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(Guid id)
        {
            // CommonAction.CheckDeleteData is given the table name and id; a false result adds a
            // model error, which makes the validity check below fail.
            m_ComputerType m_ComputerType = db.m_ComputerType.Find(id);
            if (!CommonAction.CheckDeleteData("m_ComputerType", id))
            {
                ModelState.AddModelError("", "Không thể xóa dữ liệu do đã có các dữ liệu liên quan. Bạn cần kiểm tra lại thông tin trước khi xóa dữ liệu.");
            }
            if (ModelState.IsValid)
            {
                // Soft delete: the row is kept but flagged, which hides it from DataHandler and
                // Export. The update stamp records who deleted it and when.
                m_ComputerType.IsDelete = true;
                m_ComputerType.UpdatedDate = DateTime.Now;
                m_ComputerType.UpdatedBy = HttpContext.User.Identity.Name;
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            // Reached only when the related-data check added an error, so the confirmation view
            // shows that message.
            return View(m_ComputerType);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposes the shared context when the controller itself is disposed.
                db.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
