/*
 * Serves list, export, details, create, edit and soft-delete actions for m_SystemInfo records,
 * which hold KeyName, KeyValue, Description, flags and audit fields. DataHandler and Export both
 * read per-column search strings into a list indexed by column position, filter the rows in memory
 * and sort them through SortBy. DataHandler then returns one page as JSON, while Export writes the
 * rows to a worksheet. Create and Edit stamp the current user and time. Deleting only sets
 * IsDelete, and the grid and export leave out rows marked that way. All actions share one context
 * field, which Dispose releases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using WebsiteProject.Models;
using System.Web.UI;
using System.Web.UI.WebControls;
using WebsiteProject.Helper;
using OfficeOpenXml;
using System.IO;
using Newtonsoft.Json;

namespace WebsiteProject.Controllers
{
    [AuthorizeController]
    public class m_SystemInfoController : BaseController
    {
        #region Views
        /// <summary>
        /// One context per controller instance, so every action reads and saves through it.
        /// Entities loaded in an action stay tracked until SaveChanges in the same request.
        /// </summary>
        private ezTicketEntities db = new ezTicketEntities();

        /// <summary>
        /// Passes the three query values to the view unchanged through ViewBag. state stays a
        /// string and is "false" when absent, not a bool.
        /// </summary>
        public ActionResult Index(string flag, string name, string state = "false")
        {
            ViewBag.Name = name;

            ViewBag.Flag = flag;

            ViewBag.State = state;

            return View();
        }

        /// <summary>
        /// Feeds the grid by collecting the search values, then filtering and sorting all
        /// non-deleted rows and returning one page with counts. Any exception, including a Columns
        /// list shorter than ten entries, comes back as a JSON object that holds only the exception
        /// message instead of grid data.
        /// </summary>
        public JsonResult DataHandler(DTParameters param)
        {
            try
            {
                // Position i holds column i's search text. Index 0 is never read, and indexes 1 to
                // 9 map in order to KeyName, KeyValue, Description, Status, IsAllowEdit,
                // CreatedBy, CreatedDate, UpdatedBy and UpdatedDate.
                List<string> columnSearch = new List<string>();

                foreach (var column in param.Columns)
                {
                    columnSearch.Add(column.Search.Value);
                }

                List<m_SystemInfo> datasource = new List<m_SystemInfo>();

                if (param.Para0 == null) //Lọc theo cột          
                {

                    // AsEnumerable loads every row, and the Where runs in memory. A null search
                    // value means no filter for that column. Text columns match by substring,
                    // ignoring case. Status and IsAllowEdit must equal the value's ToString
                    // exactly, case included. Dates are rendered dd/MM/yyyy and matched by
                    // substring, so a four-digit year alone matches every record of that year. A
                    // null field fails any active filter on it. Inactive rows are not excluded
                    // here.
                    datasource = db.m_SystemInfo.AsEnumerable().Where(x => x.IsDelete != true && (columnSearch[1] == null || ((x.KeyName != null && x.KeyName.ToLower().Contains(columnSearch[1].ToLower())))) && (columnSearch[2] == null || ((x.KeyValue != null && x.KeyValue.ToLower().Contains(columnSearch[2].ToLower())))) && (columnSearch[3] == null || ((x.Description != null && x.Description.ToLower().Contains(columnSearch[3].ToLower())))) && (columnSearch[4] == null || ((x.Status != null && x.Status.Value.ToString() == columnSearch[4]))) && (columnSearch[5] == null || (x.IsAllowEdit != null && x.IsAllowEdit.Value.ToString() == columnSearch[5])) && (columnSearch[6] == null || ((x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[6].ToLower())))) && (columnSearch[7] == null || ((x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[7])))) && (columnSearch[8] == null || ((x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[8].ToLower())))) && (columnSearch[9] == null || ((x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[9]))))).AsQueryable().SortBy(param.SortOrder).ToList();
                }
                else //Lọc theo lọc nhanh trên lưới
                {
                    // Works like the column branch, but the quick-filter text in Para1 must also
                    // appear in KeyName. A row that passes Para1 still has to pass every active
                    // column filter.
                    datasource = db.m_SystemInfo.AsEnumerable().Where(x => x.IsDelete != true && (param.Para1 == null || ((x.KeyName != null && x.KeyName.ToLower().Contains(param.Para1.ToLower())))) && (columnSearch[1] == null || ((x.KeyName != null && x.KeyName.ToLower().Contains(columnSearch[1].ToLower())))) && (columnSearch[2] == null || ((x.KeyValue != null && x.KeyValue.ToLower().Contains(columnSearch[2].ToLower())))) && (columnSearch[3] == null || ((x.Description != null && x.Description.ToLower().Contains(columnSearch[3].ToLower())))) && (columnSearch[4] == null || ((x.Status != null && x.Status.Value.ToString() == columnSearch[4]))) && (columnSearch[5] == null || (x.IsAllowEdit != null && x.IsAllowEdit.Value.ToString() == columnSearch[5])) && (columnSearch[6] == null || ((x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[6].ToLower())))) && (columnSearch[7] == null || ((x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[7])))) && (columnSearch[8] == null || ((x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[8].ToLower())))) && (columnSearch[9] == null || ((x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[9]))))).AsQueryable().SortBy(param.SortOrder).ToList();
                }

                // Skip and Take run after mapping, so with Start 20 and Length 10 the page holds
                // rows 21 to 30 of the sorted list. Both counts report the full filtered count,
                // for example 57, rather than the table size.
                DTResult<ezSystemInfo> data = new DTResult<ezSystemInfo>()
                {
                    draw = param.Draw,
                    data = datasource.Select(x => new ezSystemInfo
                    {
                        ID = x.ID,
                        KeyName = x.KeyName,
                        KeyValue = x.KeyValue,
                        Description = x.Description,
                        Status = x.Status,
                        IsAllowEdit = x.IsAllowEdit,
                        CreatedBy = x.CreatedBy,
                        CreatedDate = x.CreatedDate,
                        UpdatedBy = x.UpdatedBy,
                        UpdatedDate = x.UpdatedDate,
                    }).Skip(param.Start).Take(param.Length).ToList(),
                    recordsFiltered = datasource.Count(),
                    recordsTotal = datasource.Count()
                };

                var result = Json(data);

                // Lifts the serializer's length limit so that large pages are not rejected during
                // serialization.
                result.MaxJsonLength = int.MaxValue;

                return result;
            }
            catch (Exception e)
            {

                return Json(new
                {
                    message = e.Message
                });
            }
        }

        /// <summary>
        /// Rebuilds grid parameters from a JSON string in the query and returns the matching rows
        /// as an .xlsx download. There is no try/catch, so a malformed payload or a short Columns
        /// list surfaces as a server error.
        /// </summary>
        [HttpGet]
        public FileContentResult Export(string data)
        {
            // Removes every backslash and then the surrounding quotes, so an escaped, quoted JSON
            // string becomes plain JSON before deserializing. Backslashes inside search text are
            // removed as well.
            data = data.Replace("\\", string.Empty).Trim('\"');

            DTParameters param = JsonConvert.DeserializeObject<DTParameters>(data);

            List<string> columnSearch = new List<string>();

            foreach (var column in param.Columns)
            {
                columnSearch.Add(column.Search.Value);
            }

            // A null or empty Para0 chooses the column-only branch, whereas DataHandler switches
            // only on null.
            if (string.IsNullOrEmpty(param.Para0))
            {
                // Here an empty search value means no filter, and rows with Inactive true are left
                // out. Otherwise matching follows DataHandler's rules. The projection drops ID, so
                // the sheet has nine columns.
                var datasource = db.m_SystemInfo.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete != true && (columnSearch[1] == "" || ((x.KeyName != null && x.KeyName.ToLower().Contains(columnSearch[1].ToLower())))) && (columnSearch[2] == "" || ((x.KeyValue != null && x.KeyValue.ToLower().Contains(columnSearch[2].ToLower())))) && (columnSearch[3] == "" || ((x.Description != null && x.Description.ToLower().Contains(columnSearch[3].ToLower())))) && (columnSearch[4] == "" || ((x.Status != null && x.Status.Value.ToString() == columnSearch[4]))) && (columnSearch[5] == "" || (x.IsAllowEdit != null && x.IsAllowEdit.Value.ToString() == columnSearch[5])) && (columnSearch[6] == "" || ((x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[6].ToLower())))) && (columnSearch[7] == "" || ((x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[7])))) && (columnSearch[8] == "" || ((x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[8].ToLower())))) && (columnSearch[9] == "" || ((x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[9]))))).AsQueryable().SortBy(param.SortOrder)
                    .Select(x => new
                    {
                        KeyName = x.KeyName,
                        KeyValue = x.KeyValue,
                        Description = x.Description,
                        Status = x.Status,
                        IsAllowEdit = x.IsAllowEdit,
                        CreatedBy = x.CreatedBy,
                        CreatedDate = x.CreatedDate,
                        UpdatedBy = x.UpdatedBy,
                        UpdatedDate = x.UpdatedDate
                    });

                byte[] fileBytes = null;

                using (ExcelPackage xp = new ExcelPackage())
                {
                    // LoadFromCollection with true writes a header row at A1 from the anonymous
                    // type's property names, then one row per record beneath it.
                    xp.Workbook.Worksheets.Add("Sheet1").Cells["A1"].LoadFromCollection(datasource, true);
                    // The bytes are taken inside the using block because the package is disposed
                    // when it ends.
                    fileBytes = xp.GetAsByteArray();
                }

                // Fixed download name; the format string has no placeholders.
                string name = string.Format("ExportData.xlsx");

                return File(fileBytes, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", name);
            }
            else
            {
                // Para1 is tested against null, not empty, so an empty Para1 matches every
                // non-null KeyName through Contains.
                var datasource = db.m_SystemInfo.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete != true && (param.Para1 == null || ((x.KeyName != null && x.KeyName.ToLower().Contains(param.Para1.ToLower())))) && (columnSearch[1] == "" || ((x.KeyName != null && x.KeyName.ToLower().Contains(columnSearch[1].ToLower())))) && (columnSearch[2] == "" || ((x.KeyValue != null && x.KeyValue.ToLower().Contains(columnSearch[2].ToLower())))) && (columnSearch[3] == "" || ((x.Description != null && x.Description.ToLower().Contains(columnSearch[3].ToLower())))) && (columnSearch[4] == "" || ((x.Status != null && x.Status.Value.ToString() == columnSearch[4]))) && (columnSearch[5] == "" || (x.IsAllowEdit != null && x.IsAllowEdit.Value.ToString() == columnSearch[5])) && (columnSearch[6] == "" || ((x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[6].ToLower())))) && (columnSearch[7] == "" || ((x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[7])))) && (columnSearch[8] == "" || ((x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[8].ToLower())))) && (columnSearch[9] == "" || ((x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[9]))))).AsQueryable().SortBy(param.SortOrder)
                    .Select(x => new
                    {

                        KeyName = x.KeyName,
                        KeyValue = x.KeyValue,
                        Description = x.Description,
                        Status = x.Status,
                        IsAllowEdit = x.IsAllowEdit,
                        CreatedBy = x.CreatedBy,
                        CreatedDate = x.CreatedDate,
                        UpdatedBy = x.UpdatedBy,
                        UpdatedDate = x.UpdatedDate
                    });
                
                byte[] fileBytes = null;

                using (var xp = new ExcelPackage())
                {
                    // Same workbook build as the column-only branch: header row at A1, then the
                    // filtered rows.
                    xp.Workbook.Worksheets.Add("Sheet1").Cells["A1"].LoadFromCollection(datasource, true);
                    fileBytes = xp.GetAsByteArray();
                }

                string name = string.Format("ExportData.xlsx");

                return File(fileBytes, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", name);
            }
        }

        /// <summary>
        /// Find looks up by primary key, so records marked IsDelete still open here. A missing id
        /// gives 400, and an unknown id gives 404.
        /// </summary>
        public ActionResult Details(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(System.Net.HttpStatusCode.BadRequest);
            }
            m_SystemInfo m_SystemInfo = db.m_SystemInfo.Find(id);
            if (m_SystemInfo == null)
            {
                return HttpNotFound();
            }
            return View(m_SystemInfo);
        }

        public ActionResult Create()
        {
            return View();
        }

        
        /// <summary>
        /// Bind lists the audit fields, but ID, Inactive, CreatedDate, IsDelete and CreatedBy are
        /// overwritten below. Only KeyName, KeyValue, Description, Status, IsAllowEdit, UpdatedBy
        /// and UpdatedDate keep their posted values. Invalid input shows the form again with what
        /// was posted.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create([Bind(Include = "ID,KeyName,KeyValue,Description,Status,IsAllowEdit,Inactive,CreatedBy,CreatedDate,IsDelete,UpdatedBy,UpdatedDate")] m_SystemInfo m_SystemInfo)
        {
            if (ModelState.IsValid)
            {
                // A new Guid is assigned after validation, so a posted ID never reaches the
                // database.
                m_SystemInfo.ID = Guid.NewGuid();

                m_SystemInfo.Inactive = false;

                m_SystemInfo.CreatedDate = DateTime.Now;

                m_SystemInfo.IsDelete = false;

                // The creator is the authenticated user name from the current HTTP context, not a
                // form value.
                m_SystemInfo.CreatedBy = System.Web.HttpContext.Current.User.Identity.Name;

                db.m_SystemInfo.Add(m_SystemInfo);

                db.SaveChanges();

                return RedirectToAction("Index");
            }
            return View(m_SystemInfo);
        }

        /// <summary>
        /// Uses the same lookup as Details: 400 for a missing id, 404 for an unknown one, and
        /// records marked IsDelete still load.
        /// </summary>
        public ActionResult Edit(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(System.Net.HttpStatusCode.BadRequest);
            }
            m_SystemInfo m_SystemInfo = db.m_SystemInfo.Find(id);
            if (m_SystemInfo == null)
            {
                return HttpNotFound();
            }
            return View(m_SystemInfo);
        }
        
        /// <summary>
        /// Loads the stored record by the route id and copies only the editable fields onto that
        /// tracked entity. CreatedBy, CreatedDate and IsDelete keep their stored values whatever
        /// the form sends.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit([Bind(Include = "ID,KeyName,KeyValue,Description,Status,IsAllowEdit,Inactive,CreatedBy,CreatedDate,IsDelete,UpdatedBy,UpdatedDate")] m_SystemInfo m_SystemInfo, Guid id)
        {
            var getData = db.m_SystemInfo.FirstOrDefault(x => x.ID == id);

            // This 404 check runs before validation, so a missing record is reported even when the
            // form is also invalid.
            if(getData == null)
            {
                return HttpNotFound();
            }

            if (ModelState.IsValid)
            {
                getData.KeyName = m_SystemInfo.KeyName;

                getData.KeyValue = m_SystemInfo.KeyValue;

                getData.Description = m_SystemInfo.Description;

                getData.Status = m_SystemInfo.Status;

                getData.IsAllowEdit = m_SystemInfo.IsAllowEdit;

                getData.Inactive = m_SystemInfo.Inactive;

                getData.UpdatedDate = DateTime.Now;

                getData.UpdatedBy = System.Web.HttpContext.Current.User.Identity.Name;

                // Saves the changes made to getData, which the context tracks. The bound
                // m_SystemInfo object is never attached.
                db.SaveChanges();

                return RedirectToAction("Index");
            }
            // On invalid input the view receives the posted object, not the stored record.
            return View(m_SystemInfo);
        }

        /// <summary>
        /// GET confirmation page, with the same 400 and 404 handling as Details and Edit.
        /// </summary>
        public ActionResult Delete(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(System.Net.HttpStatusCode.BadRequest);
            }
            m_SystemInfo m_SystemInfo = db.m_SystemInfo.Find(id);
            if (m_SystemInfo == null)
            {
                return HttpNotFound();
            }
            return View(m_SystemInfo);
        }

        /// <summary>
        /// Soft delete: sets IsDelete and stamps the updater and time. The row stays in the table
        /// and drops out only through the grid and export filters.
        /// </summary>
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(Guid id)
        {
            m_SystemInfo m_SystemInfo = db.m_SystemInfo.Find(id);

            // When CheckDeleteData returns false, the added model error makes ModelState invalid.
            // The record is then left unmarked and the confirmation view shows the message.
            if (CommonAction.CheckDeleteData("m_SystemInfo", id, null) == false)
            {
                ModelState.AddModelError("", "Không thể xóa dữ liệu do đã có các dữ liệu liên quan. Bạn cần kiểm tra lại thông tin trước khi xóa dữ liệu.");
            }
            if (ModelState.IsValid)
            {
                m_SystemInfo.IsDelete = true;

                m_SystemInfo.UpdatedDate = DateTime.Now;

                m_SystemInfo.UpdatedBy = System.Web.HttpContext.Current.User.Identity.Name;

                db.SaveChanges();

                return RedirectToAction("Index");
            }

            return View(m_SystemInfo);
        }

        /// <summary>
        /// Releases the shared context when the controller is disposed, then lets the base class do
        /// its own cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
