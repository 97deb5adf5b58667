/*
 * Serves the department pages: list, detail, create, edit and soft delete of m_Department rows,
 * plus a JSON feed for a paged data table and an Excel export of the same list. DataHandler and
 * Export both read the per-column search values from a DTParameters request, filter the loaded
 * rows in memory, sort them with the SortBy helper, and then either page the result or write it to
 * a sheet. Create and Edit stamp audit fields from the signed-in user's name. Deletion only sets
 * IsDelete, so both list actions hide those rows. All actions share the one entity context held by
 * the controller, which is released in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.Mvc;
using System.Web.UI.WebControls;
using WebsiteProject.Models;
using WebsiteProject.Helper;
using Newtonsoft.Json;
using OfficeOpenXml;
using System.IO;

namespace WebsiteProject.Controllers
{
    [AuthorizeController]
    public class m_DepartmentController : BaseController
    {
        /// <summary>
        /// One context per controller instance is shared by every action and disposed with the
        /// controller, so entities found in an action stay tracked until SaveChanges in the same
        /// request.
        /// </summary>
        private ezTicketEntities db = new ezTicketEntities();

        public ActionResult Index(string state = "false")
        {
            ViewBag.State = state;
            return View();
        }
        public JsonResult DataHandler(DTParameters param)
        {
            try
            {
                JsonResult result = new JsonResult();

                //Request data_table
                List<string> columnSearch = new List<string>();
                // Column search values are kept by position. The filter below reads indexes 1 to 6
                // and never index 0, so the request must send at least seven columns or the
                // indexing throws and the catch returns the message as JSON.
                foreach (var col in param.Columns)
                {
                    columnSearch.Add(col.Search.Value);
                }

                //Result data_table
                var data = new List<m_Department>();

                // AsEnumerable pulls all department rows into memory, so every filter runs in
                // .NET, not in the database. A null search value skips that column. Otherwise the
                // match is a case-insensitive substring test, and a row whose field is null never
                // matches. Dates are first turned into day/month/year text, so a partial search
                // such as a month and year matches every day in it.
                data = db.m_Department.AsEnumerable()
                    .Where(x =>
                   (x.IsDelete == null || x.IsDelete == false) &&
                   (columnSearch[1] == null || x.Name != null && x.Name.ToLower().Contains(columnSearch[1].ToLower())) &&

                   (columnSearch[2] == null || (x.Description != null && x.Description.ToLower().Contains(columnSearch[2].ToLower()))) &&
                   (columnSearch[3] == null || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[3].ToLower()))) &&

                   (columnSearch[4] == null || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[4]))) &&

                   (columnSearch[5] == null || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[5].ToLower()))) &&

                   (columnSearch[6] == null || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[6])))).AsQueryable().SortBy(param.SortOrder).ToList();
                // Both counts come from the filtered list, so recordsTotal equals recordsFiltered.
                // Paging runs after sorting: with Start 20 and Length 10, rows 21 to 30 of the
                // sorted list are returned.
                var dtResult = new DTResult<ezDepartment>
                {
                    draw = param.Draw,
                    data = data.Select(x => new ezDepartment
                    {
                        ID=x.ID,
                        Name=x.Name,
                        Description=x.Description,
                        CreatedBy=x.CreatedBy,
                        CreatedDate=x.CreatedDate,
                        UpdatedBy=x.UpdatedBy,
                        UpdatedDate=x.UpdatedDate
                    }).Skip(param.Start).Take(param.Length).ToList(),
                    recordsFiltered = data.Count(),
                    recordsTotal = data.Count()
                };
                result = Json(dtResult);
                // Raises the serializer length limit so a large page is not rejected for its size.
                result.MaxJsonLength = int.MaxValue;
                return result;
            }
            catch (Exception e)
            {
                // Any failure, including a column list that is too short, reaches the client as an
                // error field rather than as an HTTP error status.
                return Json(new { error = e.Message });
            }
        }
        [HttpGet]
        public FileContentResult Export(string data)
        {
            // The query string carries the table state as a quoted, escaped JSON string. Removing
            // every backslash and the outer quotes leaves plain JSON, but a backslash inside a
            // search value is removed too.
            data = data.Replace("\\", string.Empty).Trim(new Char[] { '"' });
            DTParameters param = JsonConvert.DeserializeObject<DTParameters>(data);


            List<string> columnSearch = new List<string>();
            // The same positional rule applies as in DataHandler, but here nothing catches a short
            // column list, so the request fails.
            foreach (var col in param.Columns)
            {
                columnSearch.Add(col.Search.Value);
            }

            // This filters on Inactive as well as the IsDelete that DataHandler filters on.
            var query = db.m_Department.AsEnumerable()
                    .Where(x =>
                    (x.Inactive == null || x.Inactive == false) && (x.IsDelete == null || x.IsDelete == false) &&
                    (columnSearch[1] == "" || x.Name != null && x.Name.ToLower().Contains(columnSearch[1].ToLower())) &&

                    (columnSearch[2] == "" || (x.Description != null && x.Description.ToLower().Contains(columnSearch[2].ToLower()))) &&
                    (columnSearch[3] == "" || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[3].ToLower()))) &&
                    (columnSearch[4] == "" || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[4]))) &&
                    (columnSearch[5] == "" || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[5].ToLower()))) &&
                    (columnSearch[6] == "" || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[6]))) ).AsQueryable().SortBy(param.SortOrder);

            // Projects the exported columns. ID is left out, and the property order sets the
            // column order in the sheet.
            var result = query.Select(x => new{
                x.Name,
                x.Description,
                x.CreatedBy,
                x.CreatedDate,
                x.UpdatedBy,
                x.UpdatedDate});

            byte[] bytes = null;
            // LoadFromCollection with true writes a header row of property names at A1 and one row
            // per department below it. The bytes are taken before the package is disposed.
            using (var package = new ExcelPackage())
            {
                package.Workbook.Worksheets.Add("Sheet1").Cells["A1"].LoadFromCollection(result, true);
                bytes = package.GetAsByteArray();
            };
            string name = string.Format("ExportData.xlsx");

            return File(bytes, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", name);
        }

        public ActionResult Details(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            // Find checks tracked entities before the database and ignores IsDelete, so a
            // soft-deleted department still opens here.
            m_Department m_Department = db.m_Department.Find(id);
            if (m_Department == null)
            {
                return HttpNotFound();
            }
            return View(m_Department);
        }

        public ActionResult Create()
        {
            return View();
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(m_Department m_Department,string ExpirationDateStr, string IssuedDateStr)
        {
            if (ModelState.IsValid)
            {
                // The server assigns ID, both flags and the creation audit fields, replacing any
                // posted values for them. UpdatedBy and UpdatedDate are left untouched until the
                // first edit.
                m_Department.ID = Guid.NewGuid();
                m_Department.Inactive = false;
                m_Department.CreatedDate = DateTime.Now;
                m_Department.IsDelete = false;
                m_Department.CreatedBy = HttpContext.User.Identity.Name;
                db.m_Department.Add(m_Department);
                db.SaveChanges();
                return RedirectToAction("Index");
            }

            // With invalid input nothing is saved and the form is shown again with the posted
            // values.
            return View(m_Department);
        }

        public ActionResult Edit(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_Department m_Department = db.m_Department.Find(id);
            if (m_Department == null)
            {
                return HttpNotFound();
            }
            return View(m_Department);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(m_Department m_Department, Guid id)
        {
            // Loads the tracked row by the route id, not the posted ID. Only the editable fields
            // are copied onto it, so the creation audit fields and IsDelete keep their stored
            // values.
            var m_DepartmentData = db.m_Department.Where(x => x.ID == id).FirstOrDefault();

            if (m_DepartmentData == null)
            {
                return HttpNotFound();
            }
            if (ModelState.IsValid)
            {
                m_DepartmentData.Name = m_Department.Name;
                m_DepartmentData.Description = m_Department.Description;
		m_DepartmentData.Inactive = m_Department.Inactive;
                m_DepartmentData.UpdatedDate = System.DateTime.Now;
                m_DepartmentData.UpdatedBy = HttpContext.User.Identity.Name;

                db.SaveChanges();
                return RedirectToAction("Index");
            }

            // On invalid input the posted model, not the stored row, goes back to the view.
            return View(m_Department);
        }

        public ActionResult Delete(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            // Like Details, the confirmation page does not check IsDelete.
            m_Department m_Department = db.m_Department.Find(id);
            if (m_Department == null)
            {
                return HttpNotFound();
            }
            return View(m_Department);
        }


        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(Guid id)
        {
            m_Department m_Department = db.m_Department.Find(id);
            if (m_Department == null)
            {
                return HttpNotFound();
            }
            // When CheckDeleteData returns false for this table and id, the added model error
            // makes ModelState invalid. The row is then left unchanged and the confirmation view
            // is shown with the message.
            if (!CommonAction.CheckDeleteData("m_Department", id))
            {
                ModelState.AddModelError("", "Không thể xóa dữ liệu do đã có các dữ liệu liên quan. Bạn cần kiểm tra lại thông tin trước khi xóa dữ liệu.");
            }
            if (ModelState.IsValid)
            {
                // Deletion is soft: the row stays in the table with IsDelete set, which hides it
                // from both list queries, and the update audit fields record who deleted it.
                m_Department.IsDelete = true;
                m_Department.UpdatedDate = System.DateTime.Now;
                m_Department.UpdatedBy = HttpContext.User.Identity.Name;
                db.SaveChanges();

            
                return RedirectToAction("Index");

            }
            
            return View(m_Department);
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Releases the shared context only on an explicit dispose, not from a finalizer.
                db.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
