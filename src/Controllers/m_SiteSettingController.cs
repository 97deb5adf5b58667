/*
 * An MVC controller that lets users list, export, view, create, edit and soft-delete site-setting
 * records, each with one policy-text row per language. DataHandler answers a server-side paged
 * table with filtered, sorted JSON, and Export runs the same column filters to build an Excel
 * file. Create and Edit first save the main record, then save one language row at a time that
 * points to it by SiteSettingID. The weekend days are stored as a single ", "-joined string, and
 * the Edit GET splits that string back into a selection. All actions share one database context
 * per controller instance, and Dispose releases it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using System.Web.Mvc;
using WebsiteProject.Models;
using System.Net;
using WebsiteProject.Helper;

namespace WebsiteProject.Controllers
{
    [AuthorizeController]
    public class m_SiteSettingController : BaseController
    {

        /// <summary>
        /// A single context per controller instance that every action reads and writes through; it
        /// is released in Dispose, so it lives only as long as one request's controller.
        /// </summary>
        ezTicketEntities db = new ezTicketEntities();

        //
        // GET: /m_SiteSetting/
        public ActionResult Index(string state = "false")
        {
            // The view receives the raw query value as a string, which is "false" when the caller
            // passes no value.
            ViewBag.State = state;


            return View();
        }
        /// <summary>
        /// Json(object) is used here without JsonRequestBehavior.AllowGet, so MVC rejects GET
        /// requests to this action and only POST requests get data back.
        /// </summary>
        public JsonResult DataHandler(DTParameters param)
        {
            try
            {
                // Search values are collected by position, so index i matches the i-th column the
                // client sent. Index 0 is never read, and indices 1 to 10 must exist or the lookup
                // throws, which ends in the error JSON below.
                var columnSearch = new List<string>();
                foreach (var column in param.Columns)
                {
                    columnSearch.Add(column.Search.Value);
                }

                List<m_SiteSetting> siteSettings = new List<m_SiteSetting>();
                if (param.Para0 == null)
                {
                    // AsEnumerable pulls every row into memory before filtering. A null search
                    // value skips that column's filter. Text columns match a case-insensitive
                    // substring, while numeric columns need an exact match on the value's
                    // ToString(): a search of "1" does not match a stored 15. A row whose column
                    // is null is dropped once that column has a search value. Rows flagged
                    // IsDelete = true are always excluded.
                    siteSettings = db.m_SiteSetting.AsEnumerable()
                                .Where(x => (x.IsDelete == null || x.IsDelete == false) &&
                                   ((columnSearch[1] != null && x.OpenTime != null && x.OpenTime.ToLower().Contains(columnSearch[1].ToLower())) || columnSearch[1] == null) &&
                                   ((columnSearch[2] != null && x.InfoEmail != null && x.InfoEmail.ToLower().Contains(columnSearch[2].ToLower())) || columnSearch[2] == null) &&
                                   ((columnSearch[3] != null && x.NotifyBCCEmail != null && x.NotifyBCCEmail.ToLower().Contains(columnSearch[3].ToLower())) || columnSearch[3] == null) &&
                                   ((columnSearch[4] != null && x.NotifyCCEmail != null && x.NotifyCCEmail.ToLower().Contains(columnSearch[4].ToLower())) || columnSearch[4] == null) &&
                                   ((columnSearch[5] != null && x.DistanceToAirport != null && x.DistanceToAirport.Value.ToString() == columnSearch[5]) || columnSearch[5] == null) &&
                                   ((columnSearch[6] != null && x.DistanceToCenter != null && x.DistanceToCenter.Value.ToString() == columnSearch[6]) || columnSearch[6] == null) &&
                                   ((columnSearch[7] != null && x.MinuteToAirPort != null && x.MinuteToAirPort.Value.ToString() == columnSearch[7]) || columnSearch[7] == null) &&
                                   ((columnSearch[8] != null && x.MinuteToCenter != null && x.MinuteToCenter.Value.ToString() == columnSearch[8]) || columnSearch[8] == null) &&
                                   ((columnSearch[9] != null && x.CurrencyCode != null && x.CurrencyCode.ToLower().Contains(columnSearch[9].ToLower())) || columnSearch[9] == null) &&
                                   ((columnSearch[10] != null && x.Weekend != null && x.Weekend.ToLower().Contains(columnSearch[10].ToLower())) || columnSearch[10] == null)
                           
                             ).AsQueryable().SortBy(param.SortOrder).ToList();
                }
                else
                {

                    siteSettings = db.m_SiteSetting.AsEnumerable()
                                .Where(x => (x.IsDelete == null || x.IsDelete == false) &&
                                   ((columnSearch[1] != null && x.OpenTime != null && x.OpenTime.ToLower().Contains(columnSearch[1].ToLower())) || columnSearch[1] == null) &&
                                   ((columnSearch[2] != null && x.InfoEmail != null && x.InfoEmail.ToLower().Contains(columnSearch[2].ToLower())) || columnSearch[2] == null) &&
                                   ((columnSearch[3] != null && x.NotifyBCCEmail != null && x.NotifyBCCEmail.ToLower().Contains(columnSearch[3].ToLower())) || columnSearch[3] == null) &&
                                   ((columnSearch[4] != null && x.NotifyCCEmail != null && x.NotifyCCEmail.ToLower().Contains(columnSearch[4].ToLower())) || columnSearch[4] == null) &&
                                   ((columnSearch[5] != null && x.DistanceToAirport != null && x.DistanceToAirport.Value.ToString() == columnSearch[5]) || columnSearch[5] == null) &&
                                   ((columnSearch[6] != null && x.DistanceToCenter != null && x.DistanceToCenter.Value.ToString() == columnSearch[6]) || columnSearch[6] == null) &&
                                   ((columnSearch[7] != null && x.MinuteToAirPort != null && x.MinuteToAirPort.Value.ToString() == columnSearch[7]) || columnSearch[7] == null) &&
                                   ((columnSearch[8] != null && x.MinuteToCenter != null && x.MinuteToCenter.Value.ToString() == columnSearch[8]) || columnSearch[8] == null) &&
                                   ((columnSearch[9] != null && x.CurrencyCode != null && x.CurrencyCode.ToLower().Contains(columnSearch[9].ToLower())) || columnSearch[9] == null) &&
                                   ((columnSearch[10] != null && x.Weekend != null && x.Weekend.ToLower().Contains(columnSearch[10].ToLower())) || columnSearch[10] == null)
                           ).AsQueryable().SortBy(param.SortOrder).ToList();
                }
               



                // Paging happens after filtering and sorting. For example, with 25 matching rows,
                // Start 10 and Length 10 give rows 11 to 20, and both recordsFiltered and
                // recordsTotal report 25. ID is included so the client can build links to Details,
                // Edit and Delete.
                var returnValue = new DTResult<ezSiteSetting>
                {
                    draw = param.Draw,
                    data = siteSettings.Select(x => new ezSiteSetting()
                    {
                        ID = x.ID,
                        OpenTime = x.OpenTime,
                        InfoEmail = x.InfoEmail,
                        NotifyBCCEmail = x.NotifyBCCEmail,
                        NotifyCCEmail = x.NotifyCCEmail,
                        DistanceToAirport = x.DistanceToAirport,
                        DistanceToCenter = x.DistanceToCenter,
                        MinuteToAirPort = x.MinuteToAirPort,
                        MinuteToCenter = x.MinuteToCenter,
                        CurrencyCode = x.CurrencyCode,
                        Weekend = x.Weekend,
                    }).Skip(param.Start).Take(param.Length).ToList(),
                    recordsFiltered = siteSettings.Count(),
                    recordsTotal = siteSettings.Count()
                };

                JsonResult result = Json(returnValue);
                // This lifts the JsonResult length limit so that a large page is not rejected
                // during serialization.
                result.MaxJsonLength = int.MaxValue;
                return result;
            }
            catch (Exception ex)
            {
                // Any failure, including too few columns, still returns JSON, but as an object
                // with only an error message and no draw or data fields.
                return Json(new { error = ex.Message });
            }
        }


        /// <summary>
        /// data is a DTParameters JSON string taken from the query string. The action writes every
        /// filtered row to a one-sheet workbook, and ignores Start and Length.
        /// </summary>
        [HttpGet]
        public FileContentResult Export(string data)
        {
            // Removing backslashes and the outer quotes unwraps a string that was encoded twice,
            // so "{\"Draw\":1}" with its quotes becomes {"Draw":1}. Backslashes inside search
            // values are removed as well. A null data throws here, because nothing in this action
            // catches it.
            data = data.Replace("\\", string.Empty).Trim(new[] { '"' });
            DTParameters param = Newtonsoft.Json.JsonConvert.DeserializeObject<DTParameters>(data);
            var columnSearch = new List<string>();
            foreach (var column in param.Columns)
            {
                columnSearch.Add(column.Search.Value);
            }
            // These filters match DataHandler's, except that an empty string, not null, means no
            // filter, so every search value must be a string. The anonymous projection sets the
            // sheet's columns and their order and leaves out ID. The query does not run until
            // LoadFromCollection enumerates it.
            var list = db.m_SiteSetting.AsEnumerable()
                                .Where(x => (x.IsDelete == null || x.IsDelete == false) &&
                                   ((columnSearch[1] != "" && x.OpenTime != null && x.OpenTime.ToLower().Contains(columnSearch[1].ToLower())) || columnSearch[1] == "") &&
                                   ((columnSearch[2] != "" && x.InfoEmail != null && x.InfoEmail.ToLower().Contains(columnSearch[2].ToLower())) || columnSearch[2] == "") &&
                                   ((columnSearch[3] != "" && x.NotifyBCCEmail != null && x.NotifyBCCEmail.ToLower().Contains(columnSearch[3].ToLower())) || columnSearch[3] == "") &&
                                   ((columnSearch[4] != "" && x.NotifyCCEmail != null && x.NotifyCCEmail.ToLower().Contains(columnSearch[4].ToLower())) || columnSearch[4] == "") &&
                                   ((columnSearch[5] != "" && x.DistanceToAirport != null && x.DistanceToAirport.Value.ToString() == columnSearch[5]) || columnSearch[5] == "") &&
                                   ((columnSearch[6] != "" && x.DistanceToCenter != null && x.DistanceToCenter.Value.ToString() == columnSearch[6]) || columnSearch[6] == "") &&
                                   ((columnSearch[7] != "" && x.MinuteToAirPort != null && x.MinuteToAirPort.Value.ToString() == columnSearch[7]) || columnSearch[7] == "") &&
                                   ((columnSearch[8] != "" && x.MinuteToCenter != null && x.MinuteToCenter.Value.ToString() == columnSearch[8]) || columnSearch[8] == "") &&
                                   ((columnSearch[9] != "" && x.CurrencyCode != null && x.CurrencyCode.ToLower().Contains(columnSearch[9].ToLower())) || columnSearch[9] == "") &&
                                   ((columnSearch[10] != "" && x.Weekend != null && x.Weekend.ToLower().Contains(columnSearch[10].ToLower())) || columnSearch[10] == "")
                           )
                                .AsQueryable().SortBy(param.SortOrder)
                                .Select(x => new
                                {
                                    x.OpenTime,
                                    x.InfoEmail,
                                    x.NotifyBCCEmail,
                                    x.NotifyCCEmail,
                                    x.DistanceToAirport,
                                    x.DistanceToCenter,
                                    x.MinuteToAirPort,
                                    x.MinuteToCenter,
                                    x.CurrencyCode,
                                    x.Weekend,
                                });
            byte[] fileContents = null;
            using (OfficeOpenXml.ExcelPackage pck = new OfficeOpenXml.ExcelPackage())
            {
                var ws = pck.Workbook.Worksheets.Add("Sheet1");
               // Passing true writes the property names as a header row in A1, with data rows
               // starting at A2.
               ws.Cells["A1"].LoadFromCollection(list, true);
                fileContents = pck.GetAsByteArray();



            }
            // In this case null is returned in place of a file result.
            if (fileContents == null || fileContents.Length == 0)
            {
                return null;
            }

            // The content type is the standard xlsx MIME type, and every export uses the same
            // download name.
            return File(
                fileContents: fileContents,
                contentType: "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
                fileDownloadName: string.Format("ExportData.xlsx"));
        }










        // GET: /m_SiteSetting/Details/5
        public ActionResult Details(Guid? id)
        {
            // A missing id returns 400, and an id with no matching row returns 404. Find does not
            // look at IsDelete, so a soft-deleted record can still be shown.
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_SiteSetting siteSetting = db.m_SiteSetting.Find(id);
            if (siteSetting == null)
            {
                return HttpNotFound();
            }
            return View(siteSetting);
        }
        //// GET: /m_SiteSetting/Create
        public ActionResult Create()
        {
            // Each active, non-deleted language gets one empty translation entry, in CreatedDate
            // order, so the form shows one policy block per language and posts each LangCode back
            // in SiteSettingLang.
            var lang = db.m_Language.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.CreatedDate).Select(x => new ezSiteSetting_i18n() { LangCode = x.LangCode }).ToList();
            ezSiteSetting model = new ezSiteSetting();
            model.SiteSettingLang = lang;
            // Item1 becomes each option's value and Item2 its displayed text. In the currency list
            // the currency code serves as both.
            ViewBag.ezWeekendList = new MultiSelectList(CommonData.DAY_OF_WEEK, "Item1", "Item2");
            ViewBag.CurrencyCode = new SelectList(db.m_Currency.Where(x => x.Inactive == false && x.IsDelete == false), "CurrencyCode", "CurrencyCode");
            return View(model);
        }
        ////
        //// POST: /m_SiteSetting/Create
        [HttpPost]
        [ValidateAntiForgeryToken]
        [ValidateInput(false)]
        public ActionResult Create(ezSiteSetting ezSiteSetting, string[] ezWeekend)
        {
            if (ModelState.IsValid)
            {
                m_SiteSetting m_SiteSetting = ezSiteSetting.ForceType<m_SiteSetting>();
                // The key is set before saving because each translation row below copies it into
                // SiteSettingID.
                m_SiteSetting.ID = Guid.NewGuid();
                // The checked days are joined with ", ", so ["Sat","Sun"] becomes "Sat, Sun". When
                // no box is checked, ezWeekend is null and the stored value is an empty string.
                m_SiteSetting.Weekend = string.Join(", ", ezWeekend ?? new string[0]);
                db.m_SiteSetting.Add(m_SiteSetting);
                // The main row is saved before any translation is added. Every translation is then
                // saved on its own, so a failure partway through keeps the main row and any
                // earlier translations. A null SiteSettingLang throws only after the main row has
                // been saved.
                db.SaveChanges();
                foreach (var item in ezSiteSetting.SiteSettingLang)
                {
                    m_SiteSetting_i18n setting_i18n = new m_SiteSetting_i18n();
                    setting_i18n.ID = Guid.NewGuid();
                    setting_i18n.IsDelete = false;
                    setting_i18n.SiteSettingID = m_SiteSetting.ID;
                    setting_i18n.LangCode = item.LangCode;
                    // Each view-model field whose name ends in Html maps to the entity column
                    // without that suffix.
                    setting_i18n.PaymentPolicy = item.PaymentPolicyHtml;
                    setting_i18n.SitePolicy = item.SitePolicyHtml;
                    db.m_SiteSetting_i18n.Add(setting_i18n);
                    db.SaveChanges();
                }
                return RedirectToAction("Index");
            }

            // When validation fails, the lists are rebuilt with the posted selections so the
            // redisplayed form keeps what the user picked.
            ViewBag.ezWeekendList = new MultiSelectList(CommonData.DAY_OF_WEEK, "Item1", "Item2", ezWeekend);
            ViewBag.CurrencyCode = new SelectList(db.m_Currency.Where(x => x.Inactive == false && x.IsDelete == false), "CurrencyCode", "CurrencyCode", ezSiteSetting.CurrencyCode);
            return View(ezSiteSetting);
        }

        // GET: /m_SiteSetting/Edit/5
        public ActionResult Edit(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_SiteSetting m_SiteSetting = db.m_SiteSetting.Find(id);
            if (m_SiteSetting == null)
            {
                return HttpNotFound();
            }
            // The entity is converted to the form model, and its translation list is then built
            // separately from the stored language rows.
            ezSiteSetting ezSiteSetting = m_SiteSetting.ForceType<ezSiteSetting>();

            // Every stored translation for this record is included, with no check on IsDelete.
            List<ezSiteSetting_i18n> lang = m_SiteSetting.m_SiteSetting_i18n.Select(x => new ezSiteSetting_i18n()
            {
                ID = x.ID,
                PaymentPolicyHtml = x.PaymentPolicy,
                LangCode = x.LangCode,
                SitePolicyHtml = x.SitePolicy,
                SiteSettingID = x.SiteSettingID
            }).ToList();

            //Thêm những ngôn ngữ chưa có vào để trong view sử dụng
            foreach (var item in db.m_Language.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.CreatedDate).Select(x => x.LangCode))
            {
                // A language only gets an empty entry when no stored translation has its code, so
                // stored text is never replaced.
                if (lang.Count(x => x.LangCode == item) == 0)
                {
                    lang.Add(new ezSiteSetting_i18n() { LangCode = item });
                }
            }
            // Suppose a record has only "en" stored and the active languages are "en" and "vi".
            // The list becomes en with its stored text plus an empty vi, and sorting by code in
            // descending order shows vi before en.
            ezSiteSetting.SiteSettingLang = lang.OrderByDescending(x => x.LangCode).ToList();

            // Splitting on both "," and " " with empty entries removed reverses the ", " join, so
            // "Sat, Sun" becomes ["Sat","Sun"]. A null Weekend gives no selection.
            ViewBag.ezWeekendList = new MultiSelectList(CommonData.DAY_OF_WEEK, "Item1", "Item2", (m_SiteSetting.Weekend ?? "").Split(new string[] { ",", " " }, StringSplitOptions.RemoveEmptyEntries));
            ViewBag.CurrencyCode = new SelectList(db.m_Currency.Where(x => x.Inactive == false && x.IsDelete == false), "CurrencyCode", "CurrencyCode", m_SiteSetting.CurrencyCode);
            return View(ezSiteSetting);
        }

        ////
        //// POST: /m_SiteSetting/Edit/5
        [HttpPost]
        [ValidateAntiForgeryToken]
        [ValidateInput(false)]
        public ActionResult Edit(ezSiteSetting ezSiteSetting,Guid id,string[] ezWeekend)
        {

            // The record is looked up before validation, so an unknown id returns 404 even when
            // the form is invalid.
            var model = db.m_SiteSetting.FirstOrDefault(x => x.ID == id);
            if (model == null)
            {
                return HttpNotFound();
            }

            if (ModelState.IsValid)
            {
                // Only the fields listed below are copied, so ID, IsDelete and any other column
                // keep their stored values.
                model.OpenTime = ezSiteSetting.OpenTime;
                model.InfoEmail = ezSiteSetting.InfoEmail;
                model.NotifyBCCEmail = ezSiteSetting.NotifyBCCEmail;
                model.NotifyCCEmail = ezSiteSetting.NotifyCCEmail;
                model.DistanceToAirport = ezSiteSetting.DistanceToAirport;
                model.DistanceToCenter = ezSiteSetting.DistanceToCenter;
                model.MinuteToAirPort = ezSiteSetting.MinuteToAirPort;
                model.MinuteToCenter = ezSiteSetting.MinuteToCenter;
                model.CurrencyCode = ezSiteSetting.CurrencyCode;
                // The joined string is written to the entity and also to the view model, using the
                // same ", " format as Create.
                model.Weekend = ezSiteSetting.Weekend = string.Join(", ", ezWeekend ?? new string[0]);
                db.SaveChanges();


                foreach (var item in ezSiteSetting.SiteSettingLang)
                {
                    // Posted entries are matched to stored rows by LangCode, taking the first
                    // match. A code with no stored row is inserted, and a code with a stored row
                    // only has its two policy texts replaced. Each change is saved on its own.
                    var stored_i18n = model.m_SiteSetting_i18n.FirstOrDefault(x => x.LangCode == item.LangCode);
                    if (stored_i18n == null)
                    {
                        m_SiteSetting_i18n setting_i18n = new m_SiteSetting_i18n();
                        setting_i18n.ID = Guid.NewGuid();
                        setting_i18n.IsDelete = false;
                        // The route id is used as the foreign key, which is the same record that
                        // was loaded above.
                        setting_i18n.SiteSettingID = id;
                        setting_i18n.LangCode = item.LangCode;
                        setting_i18n.SitePolicy = item.SitePolicyHtml;
                        setting_i18n.PaymentPolicy = item.PaymentPolicyHtml;
                        db.m_SiteSetting_i18n.Add(setting_i18n);
                        db.SaveChanges();
                    }
                    else
                    {
                        stored_i18n.SitePolicy = item.SitePolicyHtml;
                        stored_i18n.PaymentPolicy = item.PaymentPolicyHtml;
                        db.SaveChanges();
                    }
                }


                return RedirectToAction("Index");
            }
            // This has the same purpose as in Create: keep the user's posted selections when the
            // form is shown again.
            ViewBag.ezWeekendList = new MultiSelectList(CommonData.DAY_OF_WEEK, "Item1", "Item2", ezWeekend);
            ViewBag.CurrencyCode = new SelectList(db.m_Currency.Where(x => x.Inactive == false && x.IsDelete == false), "CurrencyCode", "CurrencyCode", ezSiteSetting.CurrencyCode);
            return View(ezSiteSetting);
        }

        //// GET: /m_SiteSetting/Delete/5
        public ActionResult Delete(Guid? id)
        {
            // The checks match Details: 400 for a missing id, 404 for an unknown id, and
            // soft-deleted rows can still be found.
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_SiteSetting siteSetting = db.m_SiteSetting.Find(id);
            if (siteSetting == null)
            {
                return HttpNotFound();
            }
            return View(siteSetting);
        }

        ////
        //// POST: /m_SiteSetting/Delete/5
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(Guid id)
        {
            // This action has no not-found check, so an id with no matching row throws when
            // IsDelete is set below.
            m_SiteSetting siteSetting = db.m_SiteSetting.Find(id);
            // When CheckDeleteData returns false, a model-level error is added. That makes
            // ModelState invalid, so the confirmation view is shown again instead of deleting.
            if (!CommonAction.CheckDeleteData("m_SiteSetting", id))
            {
                ModelState.AddModelError("", "Không thể xóa dữ liệu do đã có các dữ liệu liên quan. Bạn cần kiểm tra lại thông tin trước khi xóa dữ liệu.");
            }
            if (ModelState.IsValid)
            {
                // The delete is soft: the row stays in the table, and the IsDelete filters in
                // DataHandler and Export hide it from the list.
                siteSetting.IsDelete = true;
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            return View(siteSetting);
        }

        protected override void Dispose(bool disposing)
        {
            // The shared context is disposed only for a managed dispose, and the base controller
            // is then allowed to clean up.
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
