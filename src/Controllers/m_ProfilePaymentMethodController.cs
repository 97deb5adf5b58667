/*
 * Manages the links between a profile and a payment service, limited to the site stored in the
 * signed-in user's forms ticket. Every action first reads the "Site" GUID from that ticket.
 * Records are shown or changed only when their service belongs to that site, which IsOfSite and
 * IsServiceOfSite check. DataHandler feeds a paged, filtered, sorted grid as JSON, and Export
 * rebuilds the same filter from a JSON string and returns every match as an Excel workbook.
 * Create, edit and delete follow a GET form then POST save pattern, and delete only sets IsDelete.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using WebsiteProject.Models;
using OfficeOpenXml;
using System.IO;
using Newtonsoft.Json;
using WebsiteProject.Helper;
using System.Data.SqlClient;
using Dapper;
using System.Web.UI.WebControls;
using FormsAuthenticationExtensions;

namespace WebsiteProject.Controllers
{
    [AuthorizeController]
    public class m_ProfilePaymentMethodController : Controller
    {
        /// <summary>
        /// One data context per controller instance. Every action and IsServiceOfSite share it, and
        /// Dispose releases it when the controller is disposed.
        /// </summary>
        private ezTicketEntities db = new ezTicketEntities();

        // GET: m_ProfilePaymentMethod
        public ActionResult Index(string flag, string name, string state = "false")
        {
            ViewBag.Name = name;
            ViewBag.Flag = flag;
            ViewBag.State = state;
            return View();
        }

        // Lấy dữ liệu DataTable
        public JsonResult DataHandler(DTParameters param)
        {
            try
            {
                // The site GUID comes from the structured user data of the forms ticket. A value
                // that is not a GUID makes Guid.Parse throw, and the catch below turns that into
                // an error JSON.
                var identity = (FormsIdentity)System.Web.HttpContext.Current.User.Identity;
                var data = identity.Ticket.GetStructuredUserData();
                Guid aSiteID = Guid.Parse(data["Site"]);

                List<ezProfilePaymentMethod> dtsource = new List<ezProfilePaymentMethod>();
                // Column search values are kept by position: index 1 is the service filter and
                // index 2 the profile filter in the queries below. A request with fewer than three
                // columns makes those indexes throw.
                List<string> columnSearch = new List<string>();
                foreach (var column in param.Columns)
                {
                    columnSearch.Add(column.Search.Value);
                }

                if (param.Para0 != null)
                {
                    // AsEnumerable loads the rows into memory, so the string building and the
                    // lower-cased Contains run in C# rather than in SQL. A row passes if it is not
                    // deleted, its service is on the current site in a PAYMENT service group, and
                    // each non-null filter is a substring of its display text. Service text is
                    // ServiceCode, " - ", then all "vi" titles joined with no separator. For
                    // example, filter "abc" matches "ABC01 - Title" because both sides are
                    // lowered.
                    dtsource = db.m_ProfilePaymentMethod.AsEnumerable().Where(x => x.IsDelete != true &&
                    x.m_Service.SiteID == aSiteID
                    && x.m_Service.m_ServiceGroup.Type == "PAYMENT" &&
                    (columnSearch[1] != null ? x.ServiceID != null && (x.m_Service.ServiceCode + " - " + string.Join("", x.m_Service.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title))).ToLower().Contains(columnSearch[1].ToLower()) : true) &&
                    (columnSearch[2] != null ? x.ProfileID != null && (x.m_Profile.ProfileCode + " - " + x.m_Profile.Name + " - " + x.m_Profile.IdentityCard).ToLower().Contains(columnSearch[2].ToLower()) : true)
                    ).AsQueryable().Select(x => new ezProfilePaymentMethod
                    {
                        ID = x.ID,
                        Service = x.m_Service.ServiceCode + " - " + string.Join("", x.m_Service.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)),
                        Profile = x.m_Profile.ProfileCode + " - " + x.m_Profile.Name + " - " + x.m_Profile.IdentityCard
                    }).SortBy(param.SortOrder).ToList();
                }
                else
                {
                    dtsource = db.m_ProfilePaymentMethod.AsEnumerable().Where(x => x.IsDelete != true &&
                    x.m_Service.SiteID == aSiteID
                    && x.m_Service.m_ServiceGroup.Type == "PAYMENT" &&
                    (columnSearch[1] != null ? x.ServiceID != null && (x.m_Service.ServiceCode + " - " + string.Join("", x.m_Service.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title))).ToLower().Contains(columnSearch[1].ToLower()) : true) &&
                    (columnSearch[2] != null ? x.ProfileID != null && (x.m_Profile.ProfileCode + " - " + x.m_Profile.Name + " - " + x.m_Profile.IdentityCard).ToLower().Contains(columnSearch[2].ToLower()) : true)
                    ).AsQueryable().Select(x => new ezProfilePaymentMethod
                    {
                        ID = x.ID,
                        Service = x.m_Service.ServiceCode + " - " + string.Join("", x.m_Service.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)),
                        Profile = x.m_Profile.ProfileCode + " - " + x.m_Profile.Name + " - " + x.m_Profile.IdentityCard
                    }).SortBy(param.SortOrder).ToList();
                }

                // Paging is done in memory on the sorted list, so Start 20 with Length 10 returns
                // items 20 to 29. Both counts are the size of the whole filtered list, not of the
                // page.
                var result = new DTResult<ezProfilePaymentMethod>
                {
                    draw = param.Draw,
                    data = dtsource.Skip(param.Start).Take(param.Length).ToList(),
                    recordsFiltered = dtsource.Count(),
                    recordsTotal = dtsource.Count()
                };

                // MaxJsonLength is raised to int.MaxValue so a large serialized page is not
                // rejected by the default JsonResult limit.
                var returnData = Json(result);
                returnData.MaxJsonLength = int.MaxValue;
                return returnData;

            }
            catch (Exception ex)
            {
                // Any failure, including a bad ticket value, returns a JSON object holding only
                // the exception message instead of the grid shape.
                return Json(new
                {
                    error = ex.Message
                });
            }
        }

        [HttpGet]
        public FileContentResult Export(string data)
        {
            var identity = (FormsIdentity)System.Web.HttpContext.Current.User.Identity;
            var userData = identity.Ticket.GetStructuredUserData();
            Guid aSiteID = Guid.Parse(userData["Site"]);

            // Backslashes and surrounding quotes are stripped first. A doubly encoded value such
            // as "{\"Columns\":[]}" becomes plain JSON before it is deserialized.
            data = data.Replace("\\", string.Empty).Trim('"');
            DTParameters param = Newtonsoft.Json.JsonConvert.DeserializeObject<DTParameters>(data);
            var columnSearch = new List<string>();
            foreach (var column in param.Columns)
            {
                columnSearch.Add(column.Search.Value);
            }

            // Unlike DataHandler, a column filter here is skipped when it equals the empty string.
            if (string.IsNullOrEmpty(param.Para0))
            {
                // SortBy is applied to the entity rows before the projection. DataHandler instead
                // sorts the projected ezProfilePaymentMethod values. The anonymous type's two
                // properties, Service and Profile, become the sheet's columns.
                var dtsource = db.m_ProfilePaymentMethod.AsEnumerable().Where(x => x.IsDelete != true &&
                    x.m_Service.SiteID == aSiteID
                    && x.m_Service.m_ServiceGroup.Type == "PAYMENT" &&
                    (!(columnSearch[1] == "") ? x.ServiceID != null && (x.m_Service.ServiceCode + " - " + string.Join("", x.m_Service.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title))).ToLower().Contains(columnSearch[1].ToLower()) : true) &&
                    (!(columnSearch[2] == "") ? x.ProfileID != null && (x.m_Profile.ProfileCode + " - " + x.m_Profile.Name + " - " + x.m_Profile.IdentityCard).ToLower().Contains(columnSearch[2].ToLower()) : true)
                    ).AsQueryable().SortBy(param.SortOrder).Select(x => new
                    {
                        Service = x.m_Service.ServiceCode + " - " + string.Join("", x.m_Service.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)),
                        Profile = x.m_Profile.ProfileCode + " - " + x.m_Profile.Name + " - " + x.m_Profile.IdentityCard
                    });


                byte[] dump = null;
                // LoadFromCollection with true writes the property names as a header row at A1 and
                // one record per row below it. Enumerating the collection there is what runs the
                // query. The package is disposed after its bytes are taken.
                using (var package = new ExcelPackage())
                {
                    package.Workbook.Worksheets.Add("Sheet1").Cells["A1"].LoadFromCollection(dtsource, true);
                    dump = package.GetAsByteArray();
                }

                // The download name is always ExportData.xlsx, whatever filter was used.
                var fileName = string.Format("ExportData.xlsx");
                return File(dump, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", fileName);
            }
            else
            {
                // Same query and workbook as the branch above, taken when Para0 has a value.
                var dtsource = db.m_ProfilePaymentMethod.AsEnumerable().Where(x => x.IsDelete != true &&
                    x.m_Service.SiteID == aSiteID
                    && x.m_Service.m_ServiceGroup.Type == "PAYMENT" &&
                    (!(columnSearch[1] == "") ? x.ServiceID != null && (x.m_Service.ServiceCode + " - " + string.Join("", x.m_Service.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title))).ToLower().Contains(columnSearch[1].ToLower()) : true) &&
                    (!(columnSearch[2] == "") ? x.ProfileID != null && (x.m_Profile.ProfileCode + " - " + x.m_Profile.Name + " - " + x.m_Profile.IdentityCard).ToLower().Contains(columnSearch[2].ToLower()) : true)
                    ).AsQueryable().SortBy(param.SortOrder).Select(x => new
                    {
                        Service = x.m_Service.ServiceCode + " - " + string.Join("", x.m_Service.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)),
                        Profile = x.m_Profile.ProfileCode + " - " + x.m_Profile.Name + " - " + x.m_Profile.IdentityCard
                    });


                byte[] dump = null;
                using (var package = new ExcelPackage())
                {
                    package.Workbook.Worksheets.Add("Sheet1").Cells["A1"].LoadFromCollection(dtsource, true);
                    dump = package.GetAsByteArray();
                }

                var fileName = string.Format("ExportData.xlsx");
                return File(dump, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", fileName);
            }
        }

        // GET: m_ProfilePaymentMethod/Details/5
        public ActionResult Details(Guid? id)
        {
            // A missing id gives 400. An unknown id, or one whose service is on another site,
            // gives 404, so records of other sites look as if they do not exist.
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_ProfilePaymentMethod m_ProfilePaymentMethod = db.m_ProfilePaymentMethod.Find(id);

            var identity = (FormsIdentity)System.Web.HttpContext.Current.User.Identity;
            var data = identity.Ticket.GetStructuredUserData();
            Guid aSiteID = Guid.Parse(data["Site"]);

            if (m_ProfilePaymentMethod == null || !IsOfSite(m_ProfilePaymentMethod, aSiteID))
            {
                return HttpNotFound();
            }

            // Drop-down of active, undeleted PAYMENT services on this site, labelled with the code
            // plus the joined Vietnamese titles. The record's current service is preselected.
            ViewBag.ServiceID = new SelectList(db.m_Service.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false && x.SiteID == aSiteID && x.m_ServiceGroup.Type == "PAYMENT").Select(x => new
            {
                ID = x.ID,
                Name = x.ServiceCode + " - " + string.Join("", x.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title))
            }), "ID", "Name", m_ProfilePaymentMethod.ServiceID);

            // Drop-down of active, undeleted profiles, labelled code # name # identity card. The
            // record's current profile is preselected.
            ViewBag.ProfileID = new SelectList(db.m_Profile.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false).Select(x => new
            {
                ID = x.ID,
                Name = x.ProfileCode + " # " + x.Name + " # " + x.IdentityCard
            }), "ID", "Name", m_ProfilePaymentMethod.ProfileID);

            return View(m_ProfilePaymentMethod);
        }

        // GET: m_ProfilePaymentMethod/Create
        public ActionResult Create()
        {
            var identity = (FormsIdentity)System.Web.HttpContext.Current.User.Identity;
            var data = identity.Ticket.GetStructuredUserData();
            Guid aSiteID = Guid.Parse(data["Site"]);

            // Same two drop-downs as Details, with nothing preselected because no record exists
            // yet.
            ViewBag.ServiceID = new SelectList(db.m_Service.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false && x.SiteID == aSiteID && x.m_ServiceGroup.Type == "PAYMENT").Select(x => new
            {
                ID = x.ID,
                Name = x.ServiceCode + " - " + string.Join("", x.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title))
            }), "ID", "Name");

            ViewBag.ProfileID = new SelectList(db.m_Profile.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false).Select(x => new
            {
                ID = x.ID,
                Name = x.ProfileCode + " # " + x.Name + " # " + x.IdentityCard
            }), "ID", "Name");
            return View();
        }

        // POST: m_ProfilePaymentMethod/Create
        // Để tránh các cuộc tấn công lạm dụng, hãy bật các thuộc tính cụ thể mà bạn muốn ràng buộc với. Để biết 
        // thêm chi tiết, hãy xem https://go.microsoft.com/fwlink/?LinkId=317598.
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(m_ProfilePaymentMethod m_ProfilePaymentMethod)
        {
            var identity = (FormsIdentity)System.Web.HttpContext.Current.User.Identity;
            var data = identity.Ticket.GetStructuredUserData();
            Guid aSiteID = Guid.Parse(data["Site"]);

            // Both foreign keys are required. Because of short-circuiting, IsServiceOfSite only
            // runs when ServiceID is non-null. Any failure adds one model-level error, which makes
            // ModelState.IsValid false.
            if (m_ProfilePaymentMethod.ProfileID == null || m_ProfilePaymentMethod.ServiceID == null || !IsServiceOfSite(m_ProfilePaymentMethod.ServiceID, aSiteID))
            {
                ModelState.AddModelError("", "Cần nhập đầy đủ các thông tin yêu cầu.");
            }

            if (ModelState.IsValid)
            {
                // The key is always set here to a new GUID, so any ID posted with the form is
                // replaced.
                m_ProfilePaymentMethod.ID = Guid.NewGuid();

                db.m_ProfilePaymentMethod.Add(m_ProfilePaymentMethod);
                db.SaveChanges();
                return RedirectToAction("Index");
            }

            // ViewBag does not survive between requests, so the drop-downs are rebuilt before the
            // form is shown again.
            ViewBag.ServiceID = new SelectList(db.m_Service.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false && x.SiteID == aSiteID && x.m_ServiceGroup.Type == "PAYMENT").Select(x => new
            {
                ID = x.ID,
                Name = x.ServiceCode + " - " + string.Join("", x.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title))
            }), "ID", "Name");

            ViewBag.ProfileID = new SelectList(db.m_Profile.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false).Select(x => new
            {
                ID = x.ID,
                Name = x.ProfileCode + " # " + x.Name + " # " + x.IdentityCard
            }), "ID", "Name");

            // The posted model is returned so the user's choices reappear next to the error
            // message.
            return View(m_ProfilePaymentMethod);
        }

        // GET: m_ProfilePaymentMethod/Edit/5
        public ActionResult Edit(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_ProfilePaymentMethod m_ProfilePaymentMethod = db.m_ProfilePaymentMethod.Find(id);

            var identity = (FormsIdentity)System.Web.HttpContext.Current.User.Identity;
            var data = identity.Ticket.GetStructuredUserData();
            Guid aSiteID = Guid.Parse(data["Site"]);

            if (m_ProfilePaymentMethod == null || !IsOfSite(m_ProfilePaymentMethod, aSiteID))
            {
                return HttpNotFound();
            }

            ViewBag.ServiceID = new SelectList(db.m_Service.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false && x.SiteID == aSiteID && x.m_ServiceGroup.Type == "PAYMENT").Select(x => new
            {
                ID = x.ID,
                Name = x.ServiceCode + " - " + string.Join("", x.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title))
            }), "ID", "Name", m_ProfilePaymentMethod.ServiceID);

            ViewBag.ProfileID = new SelectList(db.m_Profile.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false).Select(x => new
            {
                ID = x.ID,
                Name = x.ProfileCode + " # " + x.Name + " # " + x.IdentityCard
            }), "ID", "Name", m_ProfilePaymentMethod.ProfileID);

            return View(m_ProfilePaymentMethod);
        }

        // POST: m_ProfilePaymentMethod/Edit/5
        // Để tránh các cuộc tấn công lạm dụng, hãy bật các thuộc tính cụ thể mà bạn muốn ràng buộc với. Để biết 
        // thêm chi tiết, hãy xem https://go.microsoft.com/fwlink/?LinkId=317598.
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(m_ProfilePaymentMethod m_ProfilePaymentMethod, Guid id)
        {
            var identity = (FormsIdentity)System.Web.HttpContext.Current.User.Identity;
            var data = identity.Ticket.GetStructuredUserData();
            Guid aSiteID = Guid.Parse(data["Site"]);

            // The stored record is loaded by the route id and checked against the site before any
            // posted value is used. A record of another site gives 404, not a validation error.
            var item = db.m_ProfilePaymentMethod.Find(id);
            if (item == null || !IsOfSite(item, aSiteID))
            {
                return HttpNotFound();
            }
            if (m_ProfilePaymentMethod.ProfileID == null || m_ProfilePaymentMethod.ServiceID == null || !IsServiceOfSite(m_ProfilePaymentMethod.ServiceID, aSiteID))
            {
                ModelState.AddModelError("", "Cần nhập đầy đủ các thông tin yêu cầu.");
            }
            if (ModelState.IsValid)
            {
                // Only ServiceID and ProfileID are copied onto the tracked entity. No other posted
                // field reaches the database through this action.
                item.ServiceID = m_ProfilePaymentMethod.ServiceID;
                item.ProfileID = m_ProfilePaymentMethod.ProfileID;

                db.SaveChanges();
                return RedirectToAction("Index");
            }

            // On a failed save the drop-downs preselect the posted ServiceID and ProfileID rather
            // than the stored ones.
            ViewBag.ServiceID = new SelectList(db.m_Service.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false && x.SiteID == aSiteID && x.m_ServiceGroup.Type == "PAYMENT").Select(x => new
            {
                ID = x.ID,
                Name = x.ServiceCode + " - " + string.Join("", x.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title))
            }), "ID", "Name", m_ProfilePaymentMethod.ServiceID);

            ViewBag.ProfileID = new SelectList(db.m_Profile.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false).Select(x => new
            {
                ID = x.ID,
                Name = x.ProfileCode + " # " + x.Name + " # " + x.IdentityCard
            }), "ID", "Name", m_ProfilePaymentMethod.ProfileID);

            return View(m_ProfilePaymentMethod);
        }

        // GET: m_ProfilePaymentMethod/Delete/5
        public ActionResult Delete(Guid? id)
        {
            // Same 400 and 404 rules as Details, and no drop-downs are needed for the confirmation
            // view.
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_ProfilePaymentMethod m_ProfilePaymentMethod = db.m_ProfilePaymentMethod.Find(id);

            var identity = (FormsIdentity)System.Web.HttpContext.Current.User.Identity;
            var data = identity.Ticket.GetStructuredUserData();
            Guid aSiteID = Guid.Parse(data["Site"]);

            if (m_ProfilePaymentMethod == null || !IsOfSite(m_ProfilePaymentMethod, aSiteID))
            {
                return HttpNotFound();
            }
            return View(m_ProfilePaymentMethod);
        }

        // POST: m_ProfilePaymentMethod/Delete/5
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(Guid id)
        {
            var identity = (FormsIdentity)System.Web.HttpContext.Current.User.Identity;
            var data = identity.Ticket.GetStructuredUserData();
            Guid aSiteID = Guid.Parse(data["Site"]);

            // The site check is repeated on POST because the id comes from the form and not from
            // the record shown on the GET page.
            m_ProfilePaymentMethod m_ProfilePaymentMethod = db.m_ProfilePaymentMethod.Find(id);
            if (m_ProfilePaymentMethod == null || !IsOfSite(m_ProfilePaymentMethod, aSiteID))
            {
                return HttpNotFound();
            }

            // CommonAction.CheckDeleteData is given the table name and id. When it returns false,
            // a model error keeps the record and the confirmation view is shown again with that
            // message.
            if (!CommonAction.CheckDeleteData("m_ProfilePaymentMethod", id))
            {
                ModelState.AddModelError("", "Không thể xóa dữ liệu do đã có các dữ liệu liên quan. Bạn cần kiểm tra lại thông tin trước khi xóa dữ liệu.");
            }

            if (ModelState.IsValid)
            {
                // Deletion is soft: the row stays, and IsDelete set to true removes it from
                // DataHandler and Export results.
                m_ProfilePaymentMethod.IsDelete = true;
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            return View(m_ProfilePaymentMethod);
        }

        /// <summary>
        /// A record belongs to a site only through its service. A record with no service never
        /// matches, so every caller treats it as not found.
        /// </summary>
        private static bool IsOfSite(m_ProfilePaymentMethod item, Guid siteID)
        {
            return item.m_Service != null && item.m_Service.SiteID == siteID;
        }

        /// <summary>
        /// Takes the id as object and passes it straight to Find. It returns false only when a
        /// service with that id exists and its SiteID differs from the current site.
        /// </summary>
        private bool IsServiceOfSite(object serviceID, Guid siteID)
        {
            var service = serviceID == null ? null : db.m_Service.Find(serviceID);
            return service == null || service.SiteID == siteID;
        }

        /// <summary>
        /// Disposes the shared context when the controller is disposed with disposing true, then
        /// lets the base Controller release its own resources.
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
