/*
 * Serves the admin screens for links between a service and a camera: an index page whose grid
 * pulls rows through DataHandler, an Excel export of the same filtered and sorted rows, and
 * create, edit, details and delete pages. Every action shares the one entity context held in db,
 * which Dispose releases. DataHandler and Export both read all m_ConfigServiceCamera rows, drop
 * soft-deleted ones, apply per-column substring filters and project each row into
 * ezConfigServiceCamera, showing the service code and camera URL in place of their IDs. Delete
 * never removes a row; it sets IsDelete, which hides the row from both listings.
 */
using FormsAuthenticationExtensions;
using Newtonsoft.Json;
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.Mvc;
using System.Web.UI.WebControls;
using WebsiteProject.Models;

namespace WebsiteProject.Controllers
{
    [AuthorizeController]
    public class m_ConfigServiceCameraController : WebsiteProject.Helper.BaseController
    {
        /// <summary>
        /// One context per controller instance, used by every action and disposed in Dispose, so
        /// entities found in one action are tracked and saved through this same context.
        /// </summary>
        private ezTicketEntities db = new ezTicketEntities();

        /// <summary>
        /// Only hands flag, name and state to the view through ViewBag; state arrives as text and
        /// defaults to the string "false", not a bool.
        /// </summary>
        public ActionResult Index(string flag, string name, string state = "false")
        {
            ViewBag.Name = name;
            ViewBag.Flag = flag;
            ViewBag.State = state;
            return View();
        }

        /// <summary>
        /// Answers the grid's paging request: filters and sorts the full table in memory, then
        /// returns one page plus counts in a DTResult, or a Msg holding the exception text if
        /// anything throws.
        /// </summary>
        public JsonResult DataHandler(DTParameters param)
        {
            try
            {
                JsonResult json = new JsonResult();
                // Holds each column's search text by column position, so columnSearch[1] filters
                // the service code, [2] the camera URL, [3]/[4] creator and created date, [5]/[6]
                // updater and updated date; a null value turns that column's filter off.
                List<string> columnSearch = new List<string>();
                foreach (DTColumn itemCol in param.Columns)
                {
                    columnSearch.Add(itemCol.Search.Value);
                }
                List<ezConfigServiceCamera> Data = new List<ezConfigServiceCamera>();
                if (param.Para0 == null)
                {
                    // AsEnumerable reads every row first, so the filters, the ToLower comparisons
                    // and the sort below all run in memory. Text columns match case-insensitively
                    // by substring; dates are formatted as dd/MM/yyyy before matching, so typing
                    // "05/" matches day 05 or month 05. A row with a null field never matches a
                    // filter set on that column.
                    Data = db.m_ConfigServiceCamera.AsEnumerable()
                  .Where(x =>
                  (x.IsDelete == null || x.IsDelete == false) &&
                  (columnSearch[1] == null || (x.ServiceID != null && x.m_Service.ServiceCode.ToLower().Contains(columnSearch[1].ToLower()))) &&
                  (columnSearch[2] == null || (x.CameraID != null && x.m_Camera.URL.ToLower().Contains(columnSearch[2].ToLower()))) &&
                  (columnSearch[3] == null || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[3].ToLower()))) &&
                  (columnSearch[4] == null || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[4]))) &&
                  (columnSearch[5] == null || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[5].ToLower()))) &&
                  (columnSearch[6] == null || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[6])))
                  ).Select(x => new ezConfigServiceCamera
                  {
                      ID = x.ID,
                      Service = x.ServiceID != null ? x.m_Service.ServiceCode : "",
                      Camera = x.CameraID != null ? x.m_Camera.URL : "",
                      CreatedBy = x.CreatedBy,
                      CreatedDate = x.CreatedDate,
                      UpdatedBy = x.UpdatedBy,
                      UpdatedDate = x.UpdatedDate,
                  }).AsQueryable().SortBy(param.SortOrder).ToList();
                }
                else
                {
                    // Para0 only picks the branch; the query here is the same as the one above, so
                    // a change to the filter or projection must be made in both.
                    Data = db.m_ConfigServiceCamera.AsEnumerable()
                  .Where(x =>
                  (x.IsDelete == null || x.IsDelete == false) &&
                  (columnSearch[1] == null || (x.ServiceID != null && x.m_Service.ServiceCode.ToLower().Contains(columnSearch[1].ToLower()))) &&
                  (columnSearch[2] == null || (x.CameraID != null && x.m_Camera.URL.ToLower().Contains(columnSearch[2].ToLower()))) &&
                  (columnSearch[3] == null || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[3].ToLower()))) &&
                  (columnSearch[4] == null || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[4]))) &&
                  (columnSearch[5] == null || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[5].ToLower()))) &&
                  (columnSearch[6] == null || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[6])))
                  ).Select(x => new ezConfigServiceCamera
                  {
                      ID = x.ID,
                      Service = x.ServiceID != null ? x.m_Service.ServiceCode : "",
                      Camera = x.CameraID != null ? x.m_Camera.URL : "",
                      CreatedBy = x.CreatedBy,
                      CreatedDate = x.CreatedDate,
                      UpdatedBy = x.UpdatedBy,
                      UpdatedDate = x.UpdatedDate,
                  }).AsQueryable().SortBy(param.SortOrder).ToList();
                }
                // Paging happens on the sorted list: Start 20 with Length 10 returns the 21st to
                // 30th rows. recordsFiltered and recordsTotal are both the size of the filtered
                // list, so the grid reports the filtered count as the total.
                var result = new DTResult<ezConfigServiceCamera>
                {
                    draw = param.Draw,
                    data = Data.Skip(param.Start).Take(param.Length).ToList(),
                    recordsFiltered = Data.Count(),
                    recordsTotal = Data.Count()
                };
                json = Json(result);
                // Lifts JsonResult's default length limit so a large page does not fail during
                // serialization.
                json.MaxJsonLength = int.MaxValue;
                return json;
            }
            catch (Exception ex)
            {
                // The error reply has a different shape from DTResult, so the grid sees no data,
                // draw or count fields when this path is taken.
                return Json(new Msg<string>(ex.Message));
            }
        }

        /// <summary>
        /// Builds an .xlsx file of all rows that match the grid's current filters and sort order,
        /// without paging.
        /// </summary>
        [HttpGet]
        public FileContentResult Export(string data)
        {
            // The grid state arrives as a JSON text that was escaped and quoted; removing every
            // backslash and the outer quotes turns it back into plain JSON before deserializing. A
            // backslash inside a search value is dropped too.
            data = data.Replace("\\", string.Empty).Trim('"');
            DTParameters param = JsonConvert.DeserializeObject<DTParameters>(data);
            List<string> columnSearch = new List<string>();
            foreach (DTColumn itemCol in param.Columns)
            {
                columnSearch.Add(itemCol.Search.Value);
            }
            // Unlike DataHandler, a column's filter is off here when its search text is the empty
            // string rather than null.
            if (string.IsNullOrEmpty(param.Para0))
            {
                // Same in-memory filter, projection and sort as DataHandler, so the export rows
                // match what the grid shows, only unpaged.
                var Data = db.m_ConfigServiceCamera.AsEnumerable()
                  .Where(x =>
                   (x.IsDelete == null || x.IsDelete == false) &&
                  (columnSearch[1] == "" || (x.ServiceID != null && x.m_Service.ServiceCode.ToLower().Contains(columnSearch[1].ToLower())))&&
                  (columnSearch[2] == "" || (x.CameraID != null && x.m_Camera.URL.ToLower().Contains(columnSearch[2].ToLower())))&&
                  (columnSearch[3] == "" || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[3].ToLower())))&&
                  (columnSearch[4] == "" || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[4])))&&
                  (columnSearch[5] == "" || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[5].ToLower())))&&
                  (columnSearch[6] == "" || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[6])))
                  ).Select(x => new ezConfigServiceCamera
                  {
                      ID = x.ID,
                      Service = x.ServiceID != null ? x.m_Service.ServiceCode : "",
                      Camera = x.CameraID != null ? x.m_Camera.URL : "",
                      CreatedBy = x.CreatedBy,
                      CreatedDate = x.CreatedDate,
                      UpdatedBy = x.UpdatedBy,
                      UpdatedDate = x.UpdatedDate,
                  }).AsQueryable().SortBy(param.SortOrder).ToList();

                using (var package = new ExcelPackage())
                {
                    var workSheet = package.Workbook.Worksheets.Add("Sheet1");

                    // Writes a header row taken from the ezConfigServiceCamera property names at
                    // A1, then one row per item beneath it.
                    workSheet.Cells[1, 1].LoadFromCollection(Data, true);

                    var arrByte = package.GetAsByteArray();
                    var fileName = string.Format("ExportData.xlsx");
                    return File(arrByte,
                        "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
                        fileName);
                }
            }
            else
            {
                // Para0 only picks the branch; this query and the workbook code below repeat the
                // block above and must be kept in step with it.
                var Data = db.m_ConfigServiceCamera.AsEnumerable()
                .Where(x =>
                 (x.IsDelete == null || x.IsDelete == false) &&
                 (columnSearch[1] == "" || (x.ServiceID != null && x.m_Service.ServiceCode.ToLower().Contains(columnSearch[1].ToLower())))&&
                 (columnSearch[2] == "" || (x.CameraID != null && x.m_Camera.URL.ToLower().Contains(columnSearch[2].ToLower())))&&
                 (columnSearch[3] == "" || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[3].ToLower())))&&
                 (columnSearch[4] == "" || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[4])))&&
                 (columnSearch[5] == "" || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[5].ToLower())))&&
                 (columnSearch[6] == "" || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[6])))
                 ).Select(x => new ezConfigServiceCamera
                 {
                     ID = x.ID,
                     Service = x.ServiceID != null ? x.m_Service.ServiceCode : "",
                     Camera = x.CameraID != null ? x.m_Camera.URL : "",
                     CreatedBy = x.CreatedBy,
                     CreatedDate = x.CreatedDate,
                     UpdatedBy = x.UpdatedBy,
                     UpdatedDate = x.UpdatedDate,
                 }).AsQueryable().SortBy(param.SortOrder).ToList();            
                using (var package = new ExcelPackage())
                {
                    var workSheet = package.Workbook.Worksheets.Add("Sheet1");

                    workSheet.Cells[1, 1].LoadFromCollection(Data, true);

                    var arrByte = package.GetAsByteArray();
                    var fileName = string.Format("ExportData.xlsx");
                    return File(arrByte,
                        "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
                        fileName);
                }
            }            
        }

        /// <summary>
        /// Find looks up by key without checking IsDelete, so a soft-deleted row still shows here.
        /// </summary>
        public ActionResult Details(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_ConfigServiceCamera m_ConfigServiceCamera = db.m_ConfigServiceCamera.Find(id);
            if (m_ConfigServiceCamera == null)
            {
                return HttpNotFound();
            }
            return View(m_ConfigServiceCamera);
        }

        public ActionResult Create()
        {
            // The user's site is read from the structured user data in the forms ticket;
            // Guid.Parse throws if that value is not GUID text, so the page fails for users
            // without a site.
            var userData = ((System.Web.Security.FormsIdentity)System.Web.HttpContext.Current.User.Identity).Ticket.GetStructuredUserData();
            Guid aSiteID = Guid.Parse(userData["Site"]);
            // Offers only active, non-deleted services of the user's site, labelled as the code, "
            // - ", then the title of the i18n row whose LangCode is "vi" in any case; with no such
            // row the label ends in "code - ". "K" and "V" name the KeyValueItem properties used
            // as value and text.
            ViewBag.ServiceID = new SelectList(db.m_Service.AsEnumerable().Where(x => x.Inactive == false && x.SiteID == aSiteID && x.IsDelete == false).Select(x => new KeyValueItem<Guid, string>(x.ID, x.ServiceCode + " - " + x.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title).FirstOrDefault())), "K", "V");
            // Cameras are not filtered by site; every active, non-deleted camera is listed,
            // ordered by URL.
            ViewBag.CameraID = new SelectList(db.m_Camera.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.URL), "ID", "URL");
            return View();
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(m_ConfigServiceCamera m_ConfigServiceCamera)
        {
            var userData = ((System.Web.Security.FormsIdentity)System.Web.HttpContext.Current.User.Identity).Ticket.GetStructuredUserData();
            Guid aSiteID = Guid.Parse(userData["Site"]);
            if (ModelState.IsValid)
            {
                // ID, flags and audit fields are set here on the server, overriding whatever the
                // form posted for them.
                m_ConfigServiceCamera.ID = Guid.NewGuid();
                m_ConfigServiceCamera.Inactive = false;
                m_ConfigServiceCamera.CreatedDate = DateTime.Now;
                m_ConfigServiceCamera.IsDelete = false;
                m_ConfigServiceCamera.CreatedBy = System.Web.HttpContext.Current.User.Identity.Name;
                db.m_ConfigServiceCamera.Add(m_ConfigServiceCamera);
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            // ViewBag does not survive the post, so both drop-downs are rebuilt with the same
            // rules as the GET action, keeping the posted choices selected when the form is shown
            // again.
            ViewBag.ServiceID = new SelectList(db.m_Service.AsEnumerable().Where(x => x.Inactive == false && x.SiteID == aSiteID && x.IsDelete == false).Select(x => new KeyValueItem<Guid, string>(x.ID, x.ServiceCode + " - " + x.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title).FirstOrDefault())), "K", "V", m_ConfigServiceCamera.ServiceID);
            ViewBag.CameraID = new SelectList(db.m_Camera.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.URL), "ID", "URL", m_ConfigServiceCamera.CameraID);
            return View(m_ConfigServiceCamera);
        }

        /// <summary>
        /// Like Details, this finds soft-deleted rows too; the drop-downs preselect the stored
        /// service and camera.
        /// </summary>
        public ActionResult Edit(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_ConfigServiceCamera m_ConfigServiceCamera = db.m_ConfigServiceCamera.Find(id);
            if (m_ConfigServiceCamera == null)
            {
                return HttpNotFound();
            }

            var userData = ((System.Web.Security.FormsIdentity)System.Web.HttpContext.Current.User.Identity).Ticket.GetStructuredUserData();
            Guid aSiteID = Guid.Parse(userData["Site"]);
            ViewBag.ServiceID = new SelectList(db.m_Service.AsEnumerable().Where(x => x.Inactive == false && x.SiteID == aSiteID && x.IsDelete == false).Select(x => new KeyValueItem<Guid, string>(x.ID, x.ServiceCode + " - " + x.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title).FirstOrDefault())), "K", "V", m_ConfigServiceCamera.ServiceID);
            ViewBag.CameraID = new SelectList(db.m_Camera.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.URL), "ID", "URL", m_ConfigServiceCamera.CameraID);
            return View(m_ConfigServiceCamera);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(m_ConfigServiceCamera m_ConfigServiceCamera, Guid id)
        {
            var userData = ((System.Web.Security.FormsIdentity)System.Web.HttpContext.Current.User.Identity).Ticket.GetStructuredUserData();
            Guid aSiteID = Guid.Parse(userData["Site"]);
            // The id must match a stored row; the stored entity is the one that gets updated, not
            // the posted object.
            m_ConfigServiceCamera item = db.m_ConfigServiceCamera.Find(id);
            if (ModelState.IsValid)
            {
                // Only ServiceID, CameraID and Inactive are copied from the form; ID, creation
                // fields and IsDelete keep their stored values.
                item.ServiceID = m_ConfigServiceCamera.ServiceID;
                item.CameraID = m_ConfigServiceCamera.CameraID;
                item.Inactive = m_ConfigServiceCamera.Inactive;

                // Because item is tracked by db, setting its fields and calling SaveChanges is
                // enough to write the update.
                item.UpdatedDate = DateTime.Now;
                item.UpdatedBy = System.Web.HttpContext.Current.User.Identity.Name;
                db.SaveChanges();
                return RedirectToAction("Index");
            }            
            // On a validation failure the posted object, not the stored item, is shown again, so
            // the user keeps their edits.
            ViewBag.ServiceID = new SelectList(db.m_Service.AsEnumerable().Where(x => x.Inactive == false && x.SiteID == aSiteID && x.IsDelete == false).Select(x => new KeyValueItem<Guid, string>(x.ID, x.ServiceCode + " - " + x.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title).FirstOrDefault())), "K", "V", m_ConfigServiceCamera.ServiceID);
            ViewBag.CameraID = new SelectList(db.m_Camera.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.URL), "ID", "URL", m_ConfigServiceCamera.CameraID);
            return View(m_ConfigServiceCamera);
        }

        /// <summary>
        /// Shows the confirmation page; the actual removal happens in DeleteConfirmed, reached
        /// through the ActionName("Delete") post.
        /// </summary>
        public ActionResult Delete(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_ConfigServiceCamera m_ConfigServiceCamera = db.m_ConfigServiceCamera.Find(id);
            if (m_ConfigServiceCamera == null)
            {
                return HttpNotFound();
            }
            return View(m_ConfigServiceCamera);
        }

        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(Guid id)
        {
            m_ConfigServiceCamera m_ConfigServiceCamera = db.m_ConfigServiceCamera.Find(id);
            // When CheckDeleteData returns false, a model error is added, which makes ModelState
            // invalid below, so the row is left unchanged and the confirmation view is shown again
            // with the message.
            if (!WebsiteProject.Helper.CommonAction.CheckDeleteData("m_ConfigServiceCamera", id))
            {
                ModelState.AddModelError("", "Không thể xóa dữ liệu do đã có các dữ liệu liên quan. Bạn cần kiểm tra lại thông tin trước khi xóa dữ liệu.");
            }
            if (ModelState.IsValid)
            {
                // A soft delete: the row stays in the table with IsDelete set, which removes it
                // from DataHandler and Export, and UpdatedDate/UpdatedBy record who deleted it.
                m_ConfigServiceCamera.IsDelete = true;

                m_ConfigServiceCamera.UpdatedDate = DateTime.Now;
                m_ConfigServiceCamera.UpdatedBy = System.Web.HttpContext.Current.User.Identity.Name;
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            return View(m_ConfigServiceCamera);
        }

        /// <summary>
        /// Disposing the controller also disposes db, so no action may use the context after the
        /// request ends.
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
