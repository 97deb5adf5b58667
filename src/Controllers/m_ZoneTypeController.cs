/*
 * Serves the list, Excel export, create, edit and soft-delete screens for zone type records
 * through one Entity Framework context held by the controller. The grid posts DataTables
 * parameters to DataHandler, which filters rows in memory by per-column search text, sorts, pages
 * and returns JSON. Export takes the same parameters as a JSON string and writes every matching
 * row to a worksheet. Create and Edit check that the name is unique before saving and stamp the
 * current user and time. Delete sets IsDelete after a related-data check, and both listing paths
 * leave such rows out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.UI.WebControls;
using System.Net;
using System.Data.Entity;
using Newtonsoft.Json;
using OfficeOpenXml;
using WebsiteProject.Models;
using System.Linq.Dynamic.Core;
using WebsiteProject.Helper;
using System.IO;

namespace WebsiteProject.Controllers
{
    [AuthorizeController]
    public class m_ZoneTypeController : BaseController
    {
        /// <summary>
        /// Every action of this controller instance uses this context, and Dispose releases it, so
        /// rows loaded in an action stay tracked until SaveChanges in that same request.
        /// </summary>
        private ezTicketEntities db = new ezTicketEntities();

        // GET: m_ZoneType
        public ActionResult Index(string state = "false")
        {
            // Only hands the state string to the view; no data is read here.
            ViewBag.State = state;
            return View();
        }

        #region Binder       


        /// <summary>
        /// Search values are read by position: index 0 is ignored and indexes 1 to 7 map to Name,
        /// Description, Type, CreatedBy, CreatedDate, UpdatedBy and UpdatedDate, so fewer than
        /// eight columns makes the lookup fail and the catch return its message.
        /// </summary>
        public JsonResult DataHandler(DTParameters param)
        {
            try
            {
                JsonResult result = new JsonResult();

                List<string> columnSearch = new List<string>();
                foreach (DTColumn column in param.Columns)
                {
                    columnSearch.Add(column.Search.Value);
                }
                List<m_ZoneType> ListData = new List<m_ZoneType>();

                // AsEnumerable loads the whole table before filtering, so ToLower and date
                // formatting run in memory rather than in SQL. A null search value skips its
                // column, Type must equal the lowercased text exactly, and dates match as
                // substrings of dd/MM/yyyy, so '/03/' finds any March date.
                ListData = db.m_ZoneType.AsEnumerable().
                    Where(
                            x =>
                            (x.IsDelete == null || (x.IsDelete == false)) &&
                            (columnSearch[1] == null || (x.Name != null && x.Name.ToLower().Contains(columnSearch[1].ToLower()))) &&
                            (columnSearch[2] == null || (x.Description != null && x.Description.ToLower().Contains(columnSearch[2].ToLower()))) &&
                            (columnSearch[3] == null || ((x.Type.ToString()) == columnSearch[3].ToLower())) &&
                            (columnSearch[4] == null || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[4].ToLower()))) &&
                            (columnSearch[5] == null || (x.CreatedDate != null && (x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[5])))) &&
                            (columnSearch[6] == null || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[6].ToLower()))) &&
                            (columnSearch[7] == null || (x.UpdatedDate != null && (x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[7]))))
                       ).
                     AsQueryable().SortBy(param.SortOrder).ToList();

                // Paging follows filtering and sorting: Start 20 with Length 10 returns rows 21 to
                // 30. Both counts below use the filtered list, so the grid shows the filtered
                // count as the total.
                var filteredResult = ListData.Select(
                        x =>
                        new ezZoneType
                        {
                            ID = x.ID,
                            Name = x.Name,
                            Description = x.Description,
                            Type = x.Type,
                            CreatedBy = x.CreatedBy,
                            CreatedDate = x.CreatedDate,
                            UpdatedBy = x.UpdatedBy,
                            UpdatedDate = x.UpdatedDate,
                        }
                    ).
                    Skip(param.Start).
                    Take(param.Length).
                    ToList();

                // Output
                var myData = new DTResult<ezZoneType>
                {
                    draw = param.Draw,
                    data = filteredResult,
                    recordsFiltered = ListData.Count(),
                    recordsTotal = ListData.Count()
                };

                // Json is called without AllowGet, so MVC rejects GET requests here; the raised
                // MaxJsonLength lets large pages serialize past the default limit.
                result = Json(myData);
                result.MaxJsonLength = int.MaxValue;

                return (result);
            }
            catch (Exception ex)
            {
                // Any failure returns an object with only an error field in place of a DataTables
                // result.
                return Json(new
                {
                    error = ex.Message,
                });
            }
        }

        [HttpGet]
        public FileContentResult Export(string data)
        {
            // The value may arrive quoted and escaped: "{\"Draw\":1}" becomes {"Draw":1} once
            // every backslash and the outer quotes are removed.
            data = data.Replace(@"\", string.Empty).Trim('"');
            DTParameters param = Newtonsoft.Json.JsonConvert.DeserializeObject<DTParameters>(data);

            // Same positional mapping as DataHandler, index 0 ignored.
            List<string> columnSearch = new List<string>();
            foreach (DTColumn column in param.Columns)
            {
                columnSearch.Add(column.Search.Value);
            }

            #region Filter
            // Unlike the grid, rows are also kept by Inactive, and an empty string rather than null
            // means no filter.
            var ListData = db.m_ZoneType
                                .AsEnumerable().
                                Where(
                                        x =>
                                        x.Inactive == false && (x.IsDelete == null || (x.IsDelete == false)) &&
                                        (columnSearch[1] == "" || (x.Name != null && x.Name.ToLower().Contains(columnSearch[1].ToLower()))) &&
                                        (columnSearch[2] == "" || (x.Description != null && x.Description.ToLower().Contains(columnSearch[2].ToLower()))) &&
                                        (columnSearch[3] == "" || ((x.Type.ToString()) == columnSearch[3].ToLower())) &&
                                        (columnSearch[4] == "" || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[4].ToLower()))) &&
                                        (columnSearch[5] == "" || (x.CreatedDate != null && (x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[5])))) &&
                                        (columnSearch[6] == "" || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[6].ToLower()))) &&
                                        (columnSearch[7] == "" || (x.UpdatedDate != null && (x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[7]))))
                                   )
                                .AsQueryable()
                                .SortBy(param.SortOrder);

            #endregion              

            // ID is left out, so the sheet has seven columns in this order, and there is no Skip
            // or Take, so every matching row is exported.
            var results = ListData.Select(x => new
            {
                Name = x.Name,
                Description = x.Description,
                Type = x.Type,
                CreatedBy = x.CreatedBy,
                CreatedDate = x.CreatedDate,
                UpdatedBy = x.UpdatedBy,
                UpdatedDate = x.UpdatedDate,
            });

            using (ExcelPackage excelPackage = new ExcelPackage())
            {
                // Passing true writes property names as a header row at A1 with data below; the
                // bytes are taken before the package is disposed.
                excelPackage.Workbook.Worksheets.Add("Sheet1").Cells["A1"].LoadFromCollection(results, true);
                return File(excelPackage.GetAsByteArray(), "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", string.Format("ExportData.xlsx"));
            }
        }
        #endregion

        #region Detail

        // GET: m_ZoneType/Details/5
        public ActionResult Details(Guid? id)
        {
            // A missing id gives 400 and an unknown id gives 404, as in Edit and Delete.
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_ZoneType m_ZoneType = db.m_ZoneType.Find(id);
            if (m_ZoneType == null)
            {
                return HttpNotFound();
            }
            return View(m_ZoneType);
        }
        #endregion

        #region Create

        // GET: m_ZoneType/Create
        public ActionResult Create()
        {
            return View();
        }

        // POST: m_ZoneType/Create
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(m_ZoneType m_ZoneType, string ExpirationDateStr, string IssuedDateStr)
        {
            // The name check covers every row, soft-deleted ones included, and runs before
            // ModelState is tested so a duplicate sends the form back.
            if (db.m_ZoneType.Where(x => x.Name == m_ZoneType.Name).Count() > 0)
            {
                ModelState.AddModelError("", "ZoneType đã tồn tại. Hãy chọn tên ZoneType khác.");
            }
            if (ModelState.IsValid)
            {
                // Key, flags, creation time and creator are set here, overriding anything posted
                // for them.
                m_ZoneType.ID = Guid.NewGuid();
                m_ZoneType.Inactive = false;
                m_ZoneType.CreatedDate = DateTime.Now;
                m_ZoneType.IsDelete = false;
                m_ZoneType.CreatedBy = HttpContext.User.Identity.Name;

                db.m_ZoneType.Add(m_ZoneType);
                db.SaveChanges();
                return RedirectToAction("Index");
            }

            return View(m_ZoneType);
        }
        #endregion

        #region Edit

        // GET: m_ZoneType/Edit/5
        public ActionResult Edit(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_ZoneType m_ZoneType = db.m_ZoneType.Find(id);
            if (m_ZoneType == null)
            {
                return HttpNotFound();
            }
            return View(m_ZoneType);
        }

        // POST: m_ZoneType/Edit/5     
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(m_ZoneType m_ZoneType, Guid id)
        {
            // The stored row is found by the route id and only the fields below are copied, so
            // CreatedBy, CreatedDate and IsDelete cannot change through this form.
            var DataOld = db.m_ZoneType.FirstOrDefault(x => x.ID == id);
            if (DataOld == null) { return HttpNotFound(); }
            // Checking only on a changed name stops the row's own name from counting as a clash.
            if (DataOld.Name != m_ZoneType.Name)
            {
                if (db.m_ZoneType.Where(x => x.Name == m_ZoneType.Name).Count() > 0)
                {
                    ModelState.AddModelError("", "ZoneType đã tồn tại. Hãy chọn tên ZoneType khác.");
                }
            }

            if (ModelState.IsValid)
            {
                DataOld.Name = m_ZoneType.Name;
                DataOld.Description = m_ZoneType.Description;
                DataOld.Type = m_ZoneType.Type;
                DataOld.Inactive = m_ZoneType.Inactive;
                DataOld.UpdatedDate = DateTime.Now;
                DataOld.UpdatedBy = HttpContext.User.Identity.Name;

                db.SaveChanges();
                return RedirectToAction("Index");
            }
            // The posted model is shown again so the user keeps their edits.
            return View(m_ZoneType);
        }
        #endregion

        #region Delete

        // GET: m_ZoneType/Delete/5
        public ActionResult Delete(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_ZoneType m_ZoneType = db.m_ZoneType.Find(id);
            if (m_ZoneType == null)
            {
                return HttpNotFound();
            }
            return View(m_ZoneType);
        }

        // POST: m_ZoneType/Delete/5
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(Guid id)
        {
            m_ZoneType m_ZoneType = db.m_ZoneType.Find(id);
            // A false result from CommonAction.CheckDeleteData invalidates ModelState and so
            // blocks the delete.
            if (!CommonAction.CheckDeleteData("m_ZoneType", id, null))
            {
                ModelState.AddModelError("", "Không thể xóa dữ liệu do đã có các dữ liệu liên quan. Bạn cần kiểm tra lại thông tin trước khi xóa dữ liệu.");
            }
            if (ModelState.IsValid)
            {
                // The row stays in the table with IsDelete set, hidden from both listing paths but
                // still reserving its name for Create.
                m_ZoneType.IsDelete = true;
                m_ZoneType.UpdatedDate = DateTime.Now;
                m_ZoneType.UpdatedBy = HttpContext.User.Identity.Name;
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            return View(m_ZoneType);
        }
        #endregion
        /// <summary>
        /// Releases the shared context when MVC disposes the controller.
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
