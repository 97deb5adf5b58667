/*
 * Manages m_SyncByTable records and their ordered m_SyncByTableRef child rows through a grid
 * listing, an Excel export, and details, create, edit and soft-delete screens. One entity context,
 * held in a field, serves every action and is released in Dispose. DataHandler and Export load the
 * whole table into memory, then apply the same positional per-column filters and sorting; both
 * branches of each Para0 check build the same query. Create and Edit save the parent row first and
 * then each child row; Edit first hard-deletes every existing child of the parent with raw SQL and
 * then re-inserts the posted rows. Delete only sets IsDelete, and only after
 * CommonAction.CheckDeleteData allows it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.UI.WebControls;
using System.Net;
using WebsiteProject.Models;
using OfficeOpenXml;
using WebsiteProject.Helper;
using System.IO;
using WebsiteProject.Models.Editors;
using Newtonsoft.Json;
using System.Data.SqlClient;

namespace WebsiteProject.Controllers
{
    [AuthorizeController]
    public class m_SyncByTableController : BaseController
    {
        /// <summary>
        /// Created once per controller instance and shared by every action; Dispose below releases
        /// it.
        /// </summary>
        private ezTicketEntities db = new ezTicketEntities();
        #region initialization
        /// <summary>
        /// Loads no data itself; it only passes flag and name to the view through ViewBag, and the
        /// grid rows come from DataHandler.
        /// </summary>
        public ActionResult Index(string flag, string name)
        {
            ViewBag.Name = name;
            ViewBag.Flag = flag;
            return View();
        }
        //datahandler
        
        public JsonResult DataHandler(DTParameters param)
        {
            try
            {
                // Search values are collected by column position. The filters read indexes 1 to 8,
                // so the request must carry at least nine columns, and index 0 is never used. A
                // shorter list raises an out-of-range error that the catch below turns into a JSON
                // message.
                var columnSearch = new List<string>();
                foreach (var column in param.Columns)
                {
                    columnSearch.Add(column.Search.Value);
                }
                #region search with value multiple
                List<ezSyncByTable> query_results = new List<ezSyncByTable>();
                if (param.Para0 == null)
                {
                    // AsEnumerable pulls every row into memory, so all filtering runs in C#. A
                    // null search value disables that column's filter. A non-null value drops
                    // every row whose field is null, even when the value is an empty string. Text
                    // fields match case-insensitive substrings, and IsHaveSiteID must equal its
                    // ToString() text exactly, for example "True". Dates are formatted dd/MM/yyyy
                    // before the substring test, so a month/year fragment matches every day in
                    // that month.
                    query_results = (from x in db.m_SyncByTable.AsEnumerable()
                                     where (x.IsDelete == false || x.IsDelete == null)
                                     && (columnSearch[1] != null ? (x.TableName != null ? x.TableName.ToLower().Contains(columnSearch[1].ToLower()) : false) : true)
                                     && (columnSearch[2] != null ? (x.Description != null ? x.Description.ToLower().Contains(columnSearch[2].ToLower()) : false) : true)
                                     && (columnSearch[3] != null ? (x.IsHaveSiteID != null ? x.IsHaveSiteID.ToString() == columnSearch[3] : false) : true)
                                     && (columnSearch[4] != null ? (x.GroupBy != null ? x.GroupBy.ToLower().Contains(columnSearch[4].ToLower()) : false) : true)
                                     && (columnSearch[5] != null ? (x.CreatedBy != null ? x.CreatedBy.ToLower().Contains(columnSearch[5].ToLower()) : false) : true)
                                     && (columnSearch[6] != null ? (x.CreatedDate != null ? x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[6]) : false) : true)
                                     && (columnSearch[7] != null ? (x.UpdatedBy != null ? x.UpdatedBy.ToLower().Contains(columnSearch[7].ToLower()) : false) : true)
                                     && (columnSearch[8] != null ? (x.UpdatedDate != null ? x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[8]) : false) : true)
                                     select new ezSyncByTable { ID = x.ID, TableName = x.TableName, Description = x.Description, IsHaveSiteID = x.IsHaveSiteID, GroupBy = x.GroupBy, CreatedBy = x.CreatedBy, CreatedDate = x.CreatedDate, UpdatedBy = x.UpdatedBy, UpdatedDate = x.UpdatedDate }).AsQueryable().SortBy(param.SortOrder).ToList();
                }
                else
                {
                    // Same filters, projection and sort as the branch above.
                    query_results = (from x in db.m_SyncByTable.AsEnumerable()
                                     where (x.IsDelete == false || x.IsDelete == null)
                                     && (columnSearch[1] != null ? (x.TableName != null ? x.TableName.ToLower().Contains(columnSearch[1].ToLower()) : false) : true)
                                     && (columnSearch[2] != null ? (x.Description != null ? x.Description.ToLower().Contains(columnSearch[2].ToLower()) : false) : true)
                                     && (columnSearch[3] != null ? (x.IsHaveSiteID != null ? x.IsHaveSiteID.ToString() == columnSearch[3] : false) : true)
                                     && (columnSearch[4] != null ? (x.GroupBy != null ? x.GroupBy.ToLower().Contains(columnSearch[4].ToLower()) : false) : true)
                                     && (columnSearch[5] != null ? (x.CreatedBy != null ? x.CreatedBy.ToLower().Contains(columnSearch[5].ToLower()) : false) : true)
                                     && (columnSearch[6] != null ? (x.CreatedDate != null ? x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[6]) : false) : true)
                                     && (columnSearch[7] != null ? (x.UpdatedBy != null ? x.UpdatedBy.ToLower().Contains(columnSearch[7].ToLower()) : false) : true)
                                     && (columnSearch[8] != null ? (x.UpdatedDate != null ? x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[8]) : false) : true)
                                     select new ezSyncByTable { ID = x.ID, TableName = x.TableName, Description = x.Description, IsHaveSiteID = x.IsHaveSiteID, GroupBy = x.GroupBy, CreatedBy = x.CreatedBy, CreatedDate = x.CreatedDate, UpdatedBy = x.UpdatedBy, UpdatedDate = x.UpdatedDate }).AsQueryable().SortBy(param.SortOrder).ToList();
                }
                #endregion
                // Paging happens on the full filtered list. With 45 matches, Start 20 and Length
                // 10, rows 21 to 30 are returned, and recordsFiltered and recordsTotal are both
                // 45, because each comes from the filtered count. Draw is echoed back so the
                // client can pair responses with requests.
                DTResult<ezSyncByTable> results = new DTResult<ezSyncByTable>
                {
                    draw = param.Draw,
                    data = query_results.Skip(param.Start).Take(param.Length).ToList(),
                    recordsFiltered = query_results.Count(),
                    recordsTotal = query_results.Count()
                };
                JsonResult returnResult = Json(results);
                // Raises the serializer's length cap so a large page is not rejected during
                // serialization.
                returnResult.MaxJsonLength = int.MaxValue;
                return returnResult;
            }
            catch (Exception ex)
            {
                // Any failure is returned as an ordinary JSON body holding only the exception
                // message, not as an error status.
                return Json(new { message = ex.Message });
            }
        }
        [HttpGet]
        public FileContentResult Export(string data)
        {
            // The parameters arrive as quoted, escaped JSON text. Every backslash is stripped,
            // including any inside search values, and the outer quotes are trimmed before
            // deserializing.
            data = data.Replace("\\", string.Empty).Trim('"');
            var param = JsonConvert.DeserializeObject<DTParameters>(data);
            var columnSearch = new List<string>();
            foreach (var column in param.Columns)
            {
                columnSearch.Add(column.Search.Value);
            }
            // Here an empty Para0 also takes the first branch, whereas DataHandler tests only for
            // null.
            if (String.IsNullOrEmpty(param.Para0))
            {
            // Unlike DataHandler, a column filter is skipped only when its search value is exactly
            // the empty string. The projection leaves out ID, so the sheet has these eight columns
            // in this order.
            var results = (from x in db.m_SyncByTable.AsEnumerable()
                           where (x.IsDelete == false || x.IsDelete == null)
                           && ((columnSearch[1] != "") ? (x.TableName != null ? x.TableName.ToLower().Contains(columnSearch[1].ToLower()) : false) : true)
                           && ((columnSearch[2] != "") ? (x.Description != null ? x.Description.ToLower().Contains(columnSearch[2].ToLower()) : false) : true)
                           && ((columnSearch[3] != "") ? (x.IsHaveSiteID != null ? x.IsHaveSiteID.ToString() == columnSearch[3] : false) : true)
                           && ((columnSearch[4] != "") ? (x.GroupBy != null ? x.GroupBy.ToLower().Contains(columnSearch[4].ToLower()) : false) : true)
                           && ((columnSearch[5] != "") ? (x.CreatedBy != null ? x.CreatedBy.ToLower().Contains(columnSearch[5].ToLower()) : false) : true)
                           && ((columnSearch[6] != "") ? (x.CreatedDate != null ? x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[6]) : false) : true)
                           && ((columnSearch[7] != "") ? (x.UpdatedBy != null ? x.UpdatedBy.ToLower().Contains(columnSearch[7].ToLower()) : false) : true)
                           && ((columnSearch[8] != "") ? (x.UpdatedDate != null ? x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[8]) : false) : true)
                           select new { x.TableName, x.Description, x.IsHaveSiteID, x.GroupBy, x.CreatedBy, x.CreatedDate, x.UpdatedBy, x.UpdatedDate }).AsQueryable().SortBy(param.SortOrder);
                byte[] packageBytes = null;
                // LoadFromCollection with true writes a header row from the property names,
                // starting at A1, followed by one row per record. The bytes are taken before the
                // using block disposes the package.
                using (ExcelPackage package = new ExcelPackage())
                {
                    ExcelWorksheet oSheet = package.Workbook.Worksheets.Add("Sheet1");
                    oSheet.Cells[1, 1].LoadFromCollection(results, true);

                    packageBytes = package.GetAsByteArray();
                }
                var fileName = string.Format("ExportData.xlsx");
                // Always returns a download with the fixed name ExportData.xlsx and the
                // spreadsheet content type.
                return File(packageBytes, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", fileName);
            }
            else
            {
                // Same query and workbook building as the branch above.
                var results = (from x in db.m_SyncByTable.AsEnumerable()
                               where (x.IsDelete == false || x.IsDelete == null)
                               && ((columnSearch[1] != "") ? (x.TableName != null ? x.TableName.ToLower().Contains(columnSearch[1].ToLower()) : false) : true)
                               && ((columnSearch[2] != "") ? (x.Description != null ? x.Description.ToLower().Contains(columnSearch[2].ToLower()) : false) : true)
                               && ((columnSearch[3] != "") ? (x.IsHaveSiteID != null ? x.IsHaveSiteID.ToString() == columnSearch[3] : false) : true)
                               && ((columnSearch[4] != "") ? (x.GroupBy != null ? x.GroupBy.ToLower().Contains(columnSearch[4].ToLower()) : false) : true)
                               && ((columnSearch[5] != "") ? (x.CreatedBy != null ? x.CreatedBy.ToLower().Contains(columnSearch[5].ToLower()) : false) : true)
                               && ((columnSearch[6] != "") ? (x.CreatedDate != null ? x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[6]) : false) : true)
                               && ((columnSearch[7] != "") ? (x.UpdatedBy != null ? x.UpdatedBy.ToLower().Contains(columnSearch[7].ToLower()) : false) : true)
                               && ((columnSearch[8] != "") ? (x.UpdatedDate != null ? x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[8]) : false) : true)
                               select new { x.TableName, x.Description, x.IsHaveSiteID, x.GroupBy, x.CreatedBy, x.CreatedDate, x.UpdatedBy, x.UpdatedDate }).AsQueryable().SortBy(param.SortOrder);
                byte[] packageBytes = null;
                using (ExcelPackage package = new ExcelPackage())
                {
                    ExcelWorksheet oSheet = package.Workbook.Worksheets.Add("Sheet1");
                    oSheet.Cells[1, 1].LoadFromCollection(results, true);

                    packageBytes = package.GetAsByteArray();
                }
                var fileName = string.Format("ExportData.xlsx");
                return File(packageBytes, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", fileName);
            }
        }
        #endregion
        #region FunctionAction
        #region FunctionViewAll
        [AllowAnonymous]
        public ActionResult GetSyncByTableRefEditor()
        {
            // Returns the child-row editor partial bound to a new, empty SyncByTableRefModel.
            // Because of AllowAnonymous it can be requested without signing in.
            return PartialView("Editors/_SyncByTableRefEditor", new SyncByTableRefModel());
        }

        public ActionResult Details(Guid? id)
        {
            // A missing id gives 400 and an unknown id gives 404. The same pattern is used in Edit
            // and Delete.
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_SyncByTable m_SyncByTable = db.m_SyncByTable.Find(id);
            if (m_SyncByTable == null)
            {
                return HttpNotFound();
            }
            var ret = m_SyncByTable.ForceType<ezSyncByTable>();
            // Lists every child row of the parent, including ones flagged IsDelete, ordered by
            // Seq, with a null Seq shown as 0. The query is not materialized here; it runs when
            // the view enumerates it, while the shared context is still open.
            ret.Details = db.m_SyncByTableRef.Where(x => x.SyncByTableID == id).OrderBy(x => x.Seq).Select(x => new SyncByTableRefModel()
            {
                ID = x.ID,
                JoinPart = x.JoinPart,
                Seq = x.Seq ?? 0,
                SyncByTableID = x.SyncByTableID,
                TableName = x.TableName,
                WherePart = x.WherePart
            });
            return View(ret);
        }
        #endregion
        #region FunctionOfThread

        public ActionResult Create()
        {
            // The create form starts from an empty model.
            var ret = new ezSyncByTable();
            return View(ret);
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(ezSyncByTable ezSyncByTable)
        {
            if (ModelState.IsValid)
            {
                // The key is generated on the server, and the creation stamp, IsDelete = false and
                // the current user name are set here, so these values never come from the form.
                var newID = Guid.NewGuid();
                var Save_Data = ezSyncByTable.ForceType<m_SyncByTable>();
                Save_Data.ID = newID;
                Save_Data.CreatedDate = DateTime.Now;
                Save_Data.IsDelete = false;
                Save_Data.CreatedBy = System.Web.HttpContext.Current.User.Identity.Name;
                db.m_SyncByTable.Add(Save_Data);
                // The parent is saved before its children, so the ID they reference already exists
                // when they are inserted.
                db.SaveChanges();
                // Skipping when Details is null or empty creates a parent with no child rows.
                if (ezSyncByTable.Details != null && ezSyncByTable.Details.Count() > 0)
                {
                    foreach(var item in ezSyncByTable.Details)
                    {
                        // Seq is stored exactly as posted, without renumbering, and ordering
                        // everywhere depends on it.
                        var save_detail = new m_SyncByTableRef()
                        {
                            ID = Guid.NewGuid(),
                            CreatedBy = System.Web.HttpContext.Current.User.Identity.Name,
                            CreatedDate = DateTime.Now,
                            IsDelete = false,
                            JoinPart = item.JoinPart,
                            WherePart = item.WherePart,
                            Seq = item.Seq,
                            TableName = item.TableName,
                            SyncByTableID = newID
                        };
                        db.m_SyncByTableRef.Add(save_detail);
                        // Each child is committed on its own. If one save fails, the parent and
                        // every child saved before it stay in the database.
                        db.SaveChanges();
                    }
                }
                return RedirectToAction("Index");
            }

            // An invalid model redisplays the form with the posted values.
            return View(ezSyncByTable);
        }

        public ActionResult Edit(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_SyncByTable m_SyncByTable = db.m_SyncByTable.Find(id);
            if (m_SyncByTable == null)
            {
                return HttpNotFound();
            }
            var ret = m_SyncByTable.ForceType<ezSyncByTable>();
            // Unlike Details, only children with IsDelete == false are loaded, so rows whose
            // IsDelete is null are left out too.
            ret.Details = db.m_SyncByTableRef.Where(x => x.SyncByTableID == id && x.IsDelete == false).OrderBy(x => x.Seq).Select(x=> new SyncByTableRefModel()
            {
                ID= x.ID, JoinPart = x.JoinPart, Seq = x.Seq ?? 0, SyncByTableID= x.SyncByTableID, TableName = x.TableName, WherePart = x.WherePart
            });
            return View(ret);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(ezSyncByTable m_SyncByTable, Guid id)
        {
            var edit_data = db.m_SyncByTable.Find(id);
            if (ModelState.IsValid)
            {
                // Fields are copied one at a time, so CreatedBy, CreatedDate and IsDelete keep
                // their stored values. Any new editable column must be added here to be saved.
                edit_data.TableName = m_SyncByTable.TableName;
                edit_data.TableFK = m_SyncByTable.TableFK;
                edit_data.TableSelect = m_SyncByTable.TableSelect;
                edit_data.Description = m_SyncByTable.Description;
                edit_data.IsHaveSiteID = m_SyncByTable.IsHaveSiteID;
                edit_data.GroupBy = m_SyncByTable.GroupBy;
                edit_data.Seq = m_SyncByTable.Seq;
                edit_data.UpdatedDate = DateTime.Now;
                edit_data.UpdatedBy = System.Web.HttpContext.Current.User.Identity.Name;
                db.SaveChanges();
                // Runs at once as a hard delete of every child row for this parent, outside the
                // entity change tracker and after the parent update is committed. The posted rows
                // are then inserted with new IDs and new creation stamps, so child IDs change on
                // every edit. Posting no Details leaves the parent with no children.
                db.Database.ExecuteSqlCommand($"DELETE FROM m_SyncByTableRef WHERE SyncByTableID = @pID", new SqlParameter("@pID", id));
                if (m_SyncByTable.Details != null && m_SyncByTable.Details.Count() > 0)
                {
                    foreach (var item in m_SyncByTable.Details)
                    {
                        var save_detail = new m_SyncByTableRef()
                        {
                            ID = Guid.NewGuid(),
                            CreatedBy = System.Web.HttpContext.Current.User.Identity.Name,
                            CreatedDate = DateTime.Now,
                            IsDelete = false,
                            JoinPart = item.JoinPart,
                            WherePart = item.WherePart,
                            Seq = item.Seq,
                            TableName = item.TableName,
                            SyncByTableID = id
                        };
                        db.m_SyncByTableRef.Add(save_detail);
                        db.SaveChanges();
                    }
                }
                return RedirectToAction("Index");
            }

            // The form is redisplayed with the posted model, with no child rows reloaded from the
            // database.
            return View(m_SyncByTable);
        }

        public ActionResult Delete(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_SyncByTable m_SyncByTable = db.m_SyncByTable.Find(id);
            if (m_SyncByTable == null)
            {
                return HttpNotFound();
            }
            // Shows the confirmation page for the record.
            return View(m_SyncByTable);
        }

        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(Guid id)
        {
            m_SyncByTable m_SyncByTable = db.m_SyncByTable.Find(id);
            // When the helper returns false, a model error is added. Its message says the record
            // cannot be deleted because related data exists, and the error makes ModelState
            // invalid, so the view is shown again instead.
            if (!CommonAction.CheckDeleteData("m_SyncByTable", id, null))
            {
                ModelState.AddModelError("", "Không thể xóa dữ liệu do đã có các dữ liệu liên quan. Bạn cần kiểm tra lại thông tin trước khi xóa dữ liệu.");
            }
            if (ModelState.IsValid)
            {
                // This is a soft delete: child rows are untouched. The row disappears from
                // DataHandler and Export through their IsDelete filter, but Find still returns it,
                // so Details and Edit still open it by id.
                m_SyncByTable.IsDelete = true;
                m_SyncByTable.UpdatedDate = DateTime.Now;
                m_SyncByTable.UpdatedBy = System.Web.HttpContext.Current.User.Identity.Name;
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            return View(m_SyncByTable);
        }
        #endregion
        #endregion
        #region disposing
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Releases the shared context when the controller is disposed.
                db.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
    
}
