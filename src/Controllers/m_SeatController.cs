/*
 * Serves the admin screens for seats: a paged JSON feed for a grid, an Excel export, and create,
 * view, edit and soft-delete actions over the m_Seat table, all through one Entity Framework
 * context held for the controller's life. DataHandler and Export read the same per-column search
 * values and apply nearly the same case-insensitive substring filters. DataHandler returns one
 * page as JSON, while Export writes every match to a worksheet. Create and Edit fill the ZoneID
 * dropdown from active zones and stamp audit fields from the signed-in user and the server clock.
 * Deletion only sets IsDelete, after a related-data check, and both list queries leave such rows
 * out.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.Mvc;
using System.Web.UI.WebControls;
using WebsiteProject.Helper;
using WebsiteProject.Models;
using Newtonsoft.Json;
using OfficeOpenXml;

namespace WebsiteProject.Controllers
{
    [AuthorizeController]
    public class m_SeatController : BaseController
    {
        /// <summary>
        /// Created once per controller instance and shared by every action below. It is released in
        /// Dispose, so entities loaded here must not be used after the request ends.
        /// </summary>
        private ezTicketEntities db = new ezTicketEntities();

        // GET: m_Seat
        public ActionResult Index(string flag, string name, string state = "false")
        {
            // The three query values go to the view unchanged. The page itself loads rows later
            // through DataHandler. When no state is passed, the view receives the string "false",
            // not a bool.
            ViewBag.Name = name;
            ViewBag.Flag = flag;
            ViewBag.State = state;
            return View();
        }

        /// <summary>
        /// Feeds the grid one page at a time. Every filter and the sort run in memory after
        /// AsEnumerable, so each call reads the whole m_Seat table. The grid must send at least 11
        /// columns, because indexes up to 10 are read and a shorter list throws into the catch
        /// below.
        /// </summary>
        public JsonResult DataHandler(DTParameters param)
        {
            try
            {
                // Positions follow the grid's column order. Index 0 is never filtered.
                var columnSearch = new List<string>();

                //Get parameter Post
                foreach (var item in param.Columns)
                {
                    // A null Search.Value means that column has no filter. Export instead treats
                    // an empty string as no filter.
                    columnSearch.Add(item.Search.Value);
                }

                List<m_Seat> seats = new List<m_Seat>();
                // Para0 only chooses the branch. When it is set, Para1 adds a case-insensitive
                // SeatCode match on top of the same column filters. Unlike Export, neither branch
                // tests Inactive, so inactive seats still show in the grid.
                if (param.Para0 == null)
                {
                    // Each text test lowercases both sides and uses Contains, so a search of "a1"
                    // matches SeatCode "SA10". Dates are matched as dd/MM/yyyy text, so a partial
                    // day/month/year string matches. Columns 5 and 6 filter on the zone's code and
                    // its site's code, reached through ZoneID.
                    seats = db.m_Seat.AsEnumerable().Where(x => (x.IsDelete == null || x.IsDelete == false) && (columnSearch[1] == null || (x.SeatCode != null && x.SeatCode.ToLower().Contains(columnSearch[1].ToLower()))) && (columnSearch[2] == null || (x.SeatNumber != null && x.SeatNumber.ToLower().Contains(columnSearch[2].ToLower()))) && (columnSearch[3] == null || (x.Status != null && x.Status.ToLower().Contains(columnSearch[3].ToLower()))) && (columnSearch[4] == null || (x.SeatType != null && x.SeatType.ToLower().Contains(columnSearch[4].ToLower()))) && (columnSearch[5] == null || (x.ZoneID != null && x.m_Zone.ZoneCode.ToLower().Contains(columnSearch[5].ToLower()))) && (columnSearch[6] == null || (x.ZoneID != null && x.m_Zone.m_Site.SiteCode.ToLower().Contains(columnSearch[6].ToLower()))) && (columnSearch[7] == null || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[7].ToLower()))) && (columnSearch[8] == null || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[8]))) && (columnSearch[9] == null || (x.UpdateBy != null && x.UpdateBy.ToLower().Contains(columnSearch[9].ToLower()))) && (columnSearch[10] == null || (x.UpdateDate != null && x.UpdateDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[10])))).AsQueryable().SortBy(param.SortOrder).ToList();
                }
                else
                {
                    seats = db.m_Seat.AsEnumerable().Where(x => (x.IsDelete == null || x.IsDelete == false) && (param.Para1 == null || (x.SeatCode != null && x.SeatCode.ToLower().Contains(param.Para1.ToLower()))) && (columnSearch[1] == null || (x.SeatCode != null && x.SeatCode.ToLower().Contains(columnSearch[1].ToLower()))) && (columnSearch[2] == null || (x.SeatNumber != null && x.SeatNumber.ToLower().Contains(columnSearch[2].ToLower()))) && (columnSearch[3] == null || (x.Status != null && x.Status.ToLower().Contains(columnSearch[3].ToLower()))) && (columnSearch[4] == null || (x.SeatType != null && x.SeatType.ToLower().Contains(columnSearch[4].ToLower()))) && (columnSearch[5] == null || (x.ZoneID != null && x.m_Zone.ZoneCode.ToLower().Contains(columnSearch[5].ToLower()))) && (columnSearch[6] == null || (x.ZoneID != null && x.m_Zone.m_Site.SiteCode.ToLower().Contains(columnSearch[6].ToLower()))) && (columnSearch[7] == null || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[7].ToLower()))) && (columnSearch[8] == null || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[8]))) && (columnSearch[9] == null || (x.UpdateBy != null && x.UpdateBy.ToLower().Contains(columnSearch[9].ToLower()))) && (columnSearch[10] == null || (x.UpdateDate != null && x.UpdateDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[10])))).AsQueryable().SortBy(param.SortOrder).ToList();
                }

                // Paging happens after filtering and sorting. For example, with 45 matches, Start
                // 20 and Length 10, rows 21 to 30 are returned. Both counts are 45, because the
                // total is taken from the filtered list, not the whole table.
                var data = new DTResult<ezSeat>
                {
                    draw = param.Draw,
                    data = seats.Select(x => new ezSeat()
                    {
                        ID = x.ID,
                        SeatCode = x.SeatCode,
                        SeatNumber = x.SeatNumber,
                        Status = x.Status,
                        SeatType = x.SeatType,
                        ZoneCode = x.m_Zone.ZoneCode,
                        SiteCode = x.m_Zone.m_Site.SiteCode,
                        CreatedBy = x.CreatedBy,
                        CreatedDate = x.CreatedDate,
                        UpdateBy = x.UpdateBy,
                        UpdateDate = x.UpdateDate
                    }).Skip(param.Start).Take(param.Length).ToList(),
                    recordsFiltered = seats.Count(),
                    recordsTotal = seats.Count()
                };

                var json = this.Json(data);
                // Raised to the maximum so that a large page does not exceed the serializer's
                // default length limit. The default JsonRequestBehavior is kept, so this action
                // answers POST requests only.
                json.MaxJsonLength = Int32.MaxValue;
                return json;
            }
            catch (Exception ex)
            {
                // Any failure still returns a normal JSON response, holding only Message and no
                // draw or data, so the caller must check for Message.
                return this.Json(new { ex.Message });
            }
        }

        [HttpGet]
        public FileContentResult Export(string data)
        {
            // The grid state arrives as a JSON string that may be quoted and escaped. Removing
            // every backslash and the outer quotes turns "{\"Draw\":1}" into {"Draw":1} before
            // deserializing. Any backslash inside a search value is removed too.
            data = data.Replace(@"\", string.Empty);
            data = data.Trim('"');
            DTParameters param = JsonConvert.DeserializeObject<DTParameters>(data);
            var columnSearch = new List<string>();

            //Get parameter Post
            foreach (var item in param.Columns)
            {
                columnSearch.Add(item.Search.Value);
            }
            // Empty and null Para0 both take this branch. Here a column is unfiltered when its
            // value is "". Column 6, the site code, is not filtered in either export branch.
            if (string.IsNullOrEmpty(param.Para0))
            {
                // Rows are kept by Inactive == false and IsDelete not set.
                var query = db.m_Seat.AsEnumerable().Where(x => x.Inactive == false && (x.IsDelete == null || x.IsDelete == false) && (columnSearch[1] == "" || (x.SeatCode != null && x.SeatCode.ToLower().Contains(columnSearch[1].ToLower()))) && (columnSearch[2] == "" || (x.SeatNumber != null && x.SeatNumber.ToLower().Contains(columnSearch[2].ToLower()))) && (columnSearch[3] == "" || (x.Status != null && x.Status.ToLower().Contains(columnSearch[3].ToLower()))) && (columnSearch[4] == "" || (x.SeatType != null && x.SeatType.ToLower().Contains(columnSearch[4].ToLower()))) && (columnSearch[5] == "" || (x.ZoneID != null && x.m_Zone.ZoneCode.ToLower().Contains(columnSearch[5].ToLower()))) && (columnSearch[7] == "" || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[7].ToLower()))) && (columnSearch[8] == "" || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[8]))) && (columnSearch[9] == "" || (x.UpdateBy != null && x.UpdateBy.ToLower().Contains(columnSearch[9].ToLower()))) && (columnSearch[10] == "" || (x.UpdateDate != null && x.UpdateDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[10])))).AsQueryable().SortBy(param.SortOrder);
                // Sets the worksheet's columns in this order. UpdateBy and UpdateDate are renamed,
                // so the headers read UpdatedBy and UpdatedDate. No site column is written. All
                // matching rows are exported, with no Start or Length paging.
                var Table = query.Select(x => new
                {
                    x.SeatCode,
                    x.SeatNumber,
                    x.Status,
                    x.SeatType,
                    x.m_Zone.ZoneCode,
                    x.CreatedBy,
                    x.CreatedDate,
                    UpdatedBy = x.UpdateBy,
                    UpdatedDate = x.UpdateDate
                });
                byte[] content = null;
                // The workbook is built in memory. With true, the property names become headers in
                // row 1 and the data starts at row 2. The bytes are copied out before the package
                // is disposed.
                using (var package = new ExcelPackage())
                {
                    package.Workbook.Worksheets.Add("Sheet1").Cells["A1"].LoadFromCollection(Table, true);
                    content = package.GetAsByteArray();
                }
                // Every export gets the same fixed file name. Format with no arguments returns the
                // text unchanged.
                var name = string.Format("ExportData.xlsx");
                return File(content, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", name);
            }
            else
            {
                // Same as the branch above, plus the Para1 SeatCode match used in DataHandler.
                var query = db.m_Seat.AsEnumerable().Where(x => x.Inactive == false && (x.IsDelete == null || x.IsDelete == false) && (param.Para1 == null || (x.SeatCode != null && x.SeatCode.ToLower().Contains(param.Para1.ToLower()))) && (columnSearch[1] == "" || (x.SeatCode != null && x.SeatCode.ToLower().Contains(columnSearch[1].ToLower()))) && (columnSearch[2] == "" || (x.SeatNumber != null && x.SeatNumber.ToLower().Contains(columnSearch[2].ToLower()))) && (columnSearch[3] == "" || (x.Status != null && x.Status.ToLower().Contains(columnSearch[3].ToLower()))) && (columnSearch[4] == "" || (x.SeatType != null && x.SeatType.ToLower().Contains(columnSearch[4].ToLower()))) && (columnSearch[5] == "" || (x.ZoneID != null && x.m_Zone.ZoneCode.ToLower().Contains(columnSearch[5].ToLower()))) && (columnSearch[7] == "" || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[7].ToLower()))) && (columnSearch[8] == "" || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[8]))) && (columnSearch[9] == "" || (x.UpdateBy != null && x.UpdateBy.ToLower().Contains(columnSearch[9].ToLower()))) && (columnSearch[10] == "" || (x.UpdateDate != null && x.UpdateDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[10])))).AsQueryable().SortBy(param.SortOrder);
                var Table = query.Select(x => new
                {
                    x.SeatCode,
                    x.SeatNumber,
                    x.Status,
                    x.SeatType,
                    x.m_Zone.ZoneCode,
                    x.CreatedBy,
                    x.CreatedDate,
                    UpdatedBy = x.UpdateBy,
                    UpdatedDate = x.UpdateDate
                });
                byte[] content = null;
                using (var package = new ExcelPackage())
                {
                    package.Workbook.Worksheets.Add("Sheet1").Cells["A1"].LoadFromCollection(Table, true);
                    content = package.GetAsByteArray();
                }
                var name = string.Format("ExportData.xlsx");
                return File(content, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", name);
            }
        }

        // GET: m_Seat/Details/5
        public ActionResult Details(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            // Find looks up by key alone, so a seat already marked IsDelete still opens here, as
            // it does in Edit and Delete.
            m_Seat m_Seat = db.m_Seat.Find(id);
            if (m_Seat == null)
            {
                return HttpNotFound();
            }
            return View(m_Seat);
        }

        // GET: m_Seat/Create
        public ActionResult Create()
        {
            // Lists only zones whose Inactive and IsDelete are both false. A zone with IsDelete
            // null is therefore left out, unlike seats, where null counts as not deleted. Option
            // values are zone IDs and the text is ZoneCode.
            ViewBag.ZoneID = new SelectList(db.m_Zone.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.ZoneCode), "ID", "ZoneCode");
            return View();
        }

        // POST: m_Seat/Create
        // Để bảo vệ khỏi các cuộc tấn công vượt quá giới hạn, hãy bật các thuộc tính cụ thể mà bạn muốn ràng buộc. Xem 
        // http://go.microsoft.com/fwlink/?LinkId=317598.
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(m_Seat m_Seat)
        {
            if (ModelState.IsValid)
            {
                // These server values replace whatever the form posted for the same fields, so a
                // new seat always starts active, not deleted, and stamped with the current user
                // and the local server time.
                m_Seat.ID = Guid.NewGuid();
                m_Seat.Inactive = false;
                m_Seat.CreatedDate = DateTime.Now;
                m_Seat.IsDelete = false;
                m_Seat.CreatedBy = HttpContext.User.Identity.Name;
                db.m_Seat.Add(m_Seat);
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            // ViewBag does not survive the POST, so the dropdown is rebuilt before the form is
            // shown again with its errors.
            ViewBag.ZoneID = new SelectList(db.m_Zone.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.ZoneCode), "ID", "ZoneCode");
            return View(m_Seat);
        }

        // GET: m_Seat/Edit/5
        public ActionResult Edit(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            var m_Seat = db.m_Seat.Find(id);
            if (m_Seat == null)
            {
                return HttpNotFound();
            }
            // The seat's current ZoneID is preselected. If that zone is now inactive or deleted,
            // it is missing from the list.
            ViewBag.ZoneID = new SelectList(db.m_Zone.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.ZoneCode), "ID", "ZoneCode", m_Seat.ZoneID);
            return View(m_Seat);
        }

        // POST: m_Seat/Edit/5
        // Để bảo vệ khỏi các cuộc tấn công vượt quá giới hạn, hãy bật các thuộc tính cụ thể mà bạn muốn ràng buộc. Xem 
        // http://go.microsoft.com/fwlink/?LinkId=317598.
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(m_Seat m_Seat, Guid id, string ExpirationDateStr, string IssuedDateStr)
        {
            // The row is found by the id route value, not by the posted m_Seat.ID. A missing row
            // returns 404 even when validation would also fail.
            var Row = db.m_Seat.FirstOrDefault(x => x.ID == id);
            if (Row == null)
            {
                return HttpNotFound();
            }
            if (ModelState.IsValid)
            {
                // Only these fields are copied onto the stored row. CreatedBy, CreatedDate and
                // IsDelete keep their stored values whatever the form sends.
                Row.SeatCode = m_Seat.SeatCode;
                Row.SeatNumber = m_Seat.SeatNumber;
                Row.Status = m_Seat.Status;
                Row.SeatType = m_Seat.SeatType;
                Row.ZoneID = m_Seat.ZoneID;
                Row.Inactive = m_Seat.Inactive;
                Row.UpdateDate = DateTime.Now;
                Row.UpdateBy = HttpContext.User.Identity.Name;
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            ViewBag.ZoneID = new SelectList(db.m_Zone.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.ZoneCode), "ID", "ZoneCode", m_Seat.ZoneID);
            return View(m_Seat);
        }

        // GET: m_Seat/Delete/5
        public ActionResult Delete(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_Seat m_Seat = db.m_Seat.Find(id);
            if (m_Seat == null)
            {
                return HttpNotFound();
            }
            return View(m_Seat);
        }

        // POST: m_Seat/Delete/5
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(Guid id)
        {
            m_Seat m_Seat = db.m_Seat.Find(id);
            // If the helper reports related data for this seat, a model error blocks the delete
            // and the confirmation view is shown again with that message.
            if (!WebsiteProject.Helper.CommonAction.CheckDeleteData("m_Seat", id))
            {
                ModelState.AddModelError("", "Không thể xóa dữ liệu do đã có các dữ liệu liên quan. Bạn cần kiểm tra lại thông tin trước khi xóa dữ liệu.");
            }
            if (ModelState.IsValid)
            {
                // A soft delete: the row stays in the table and is hidden from DataHandler and
                // Export by their IsDelete test.
                m_Seat.IsDelete = true;
                m_Seat.UpdateDate = DateTime.Now;
                m_Seat.UpdateBy = HttpContext.User.Identity.Name;
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            return View(m_Seat);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Frees the shared context when MVC disposes the controller at the end of the
                // request.
                db.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
