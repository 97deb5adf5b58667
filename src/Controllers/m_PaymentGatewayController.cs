/*
 * Runs the admin pages for payment gateway records. It serves a filtered, sorted and paged JSON
 * feed for a grid, an Excel export built from the same kind of filter, and the create, edit and
 * delete views. Each gateway has per-language title and description rows and a list of parameter
 * rows, each with a key name and a description. Create and Edit write the gateway first, then its
 * language rows, then its parameters, calling SaveChanges after each stage. All actions share one
 * database context per controller instance, and Dispose releases it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.IO;
using System.Data.OleDb;
using System.Data;
using WebsiteProject.Models;
using RestSharp;
using System.Security.Cryptography;
using System.Transactions;
using WebsiteProject.Models.Editors;
using Newtonsoft.Json;
using System.Data.Entity;
using System.Net;
using Dapper;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using System.Web.UI.WebControls;
using System.Xml.Linq;


namespace WebsiteProject.Controllers
{
    /// <summary>
    /// The attribute on the class applies to every action; only GetPaymentGatewayEditor carries
    /// AllowAnonymous.
    /// </summary>
    [AuthorizeController]
    public class m_PaymentGatewayController : Helper.BaseController
    {
        /// <summary>
        /// Entities loaded through this context are tracked, so changing their properties and
        /// calling SaveChanges is enough to update them, as Edit does.
        /// </summary>
        private ezTicketEntities db = new ezTicketEntities();
        /// <summary>
        /// Only passes flag, name and state to the view through ViewBag; state defaults to the
        /// string "false", not a bool, and the grid rows come later from DataHandler.
        /// </summary>
        public ActionResult Index(string flag,string name, string state = "false")
        {
            ViewBag.Name = name;
            ViewBag.Flag = flag;
            ViewBag.State = state;
            return View();
        }
        public JsonResult DataHandler(DTParameters param)
        {

            try
            {

                // Search texts are kept by column position: index 1 is tested against PaymentCode
                // and index 2 against LogoURL, so the request must list at least three columns in
                // that order, and column 0 is never used for filtering.
                List<string> columnSearch = new List<string>();
                foreach (var col in param.Columns)
                {
                    columnSearch.Add(col.Search.Value);
                }
                List<ezPaymentGateway> result = new List<ezPaymentGateway>();
                #region Execute SQL Dynamic
                // A null Para0 selects the plain grid filter; otherwise Para1, when not null, adds
                // a case-insensitive contains test on PaymentCode on top of the column filters.
                if (param.Para0 == null)
                {
                    // AsEnumerable loads every gateway row into memory, so ToLower and Contains
                    // run as .NET string calls, not SQL. A null column search turns that filter
                    // off, and rows whose IsDelete is null or false are kept; for example, the
                    // search "vis" matches PaymentCode "VISA" because both sides are lowercased.
                    result = db.m_PaymentGateway.AsEnumerable().Where(x =>
                    x.IsDelete != true &&
                    (columnSearch[1] == null || x.PaymentCode != null && x.PaymentCode.ToLower().Contains(columnSearch[1].ToLower())) &&
                    (columnSearch[2] == null || x.LogoURL != null && x.LogoURL.ToLower().Contains(columnSearch[2].ToLower()))
                    ).Select(x => new ezPaymentGateway
                    {
                        ID = x.ID,
                        PaymentCode = x.PaymentCode,
                        LogoURL = x.LogoURL,
                    }).AsQueryable().SortBy(param.SortOrder).ToList();
                }
                else
                {
                    result = db.m_PaymentGateway.AsEnumerable().Where(x =>
                    x.IsDelete != true &&
                    (param.Para1 == null || x.PaymentCode != null && x.PaymentCode.ToLower().Contains(param.Para1.ToLower())) &&
                    (columnSearch[1] == null || x.PaymentCode != null && x.PaymentCode.ToLower().Contains(columnSearch[1].ToLower())) &&
                    (columnSearch[2] == null || x.LogoURL != null && x.LogoURL.ToLower().Contains(columnSearch[2].ToLower()))
                    ).Select(x => new ezPaymentGateway
                    {
                        ID = x.ID,
                        PaymentCode = x.PaymentCode,
                        LogoURL = x.LogoURL,
                    }).AsQueryable().SortBy(param.SortOrder).ToList();
                }
                #endregion

                // Paging happens only after the whole filtered list is built: with Start 20 and
                // Length 10, Skip and Take return items 21 to 30. recordsTotal and recordsFiltered
                // both carry the filtered count, and draw echoes the request's counter.
                DTResult<ezPaymentGateway> dtresult = new DTResult<ezPaymentGateway>
                {
                    draw = param.Draw,
                    data = result.Skip(param.Start).Take(param.Length).ToList(),
                    recordsFiltered = result.Count(),
                    recordsTotal = result.Count()
                };
                var json = Json(dtresult);
                // Lifts the JsonResult length limit so a large page is not rejected by the default
                // maximum.
                json.MaxJsonLength = int.MaxValue;
                return json;
            }
            catch (Exception ex)
            {

                // Any exception still yields a JSON body, holding only message, with no draw or
                // data fields.
                return Json(new
                {
                    message = ex.Message
                });
            }

        }
        [HttpGet]
        public FileContentResult Export(string data)
        {
            // The grid parameters arrive as a JSON string in the query. Removing every backslash
            // and the outer quotes undoes one extra layer of string encoding before deserializing.
            data = data.Replace("\\", string.Empty).Trim('"');
            DTParameters param = JsonConvert.DeserializeObject<DTParameters>(data);
            List<string> columnSearch = new List<string>();
            foreach (var col in param.Columns)
            {
                columnSearch.Add(col.Search.Value);
            }

            // Unlike DataHandler, IsNullOrEmpty picks the branch, so an empty Para0 also takes the
            // plain one. Rows are kept by Inactive being false rather than by IsDelete, and a
            // column filter is skipped only when its search text is exactly the empty string.
            if (string.IsNullOrEmpty(param.Para0))
            {
                // The projection keeps only PaymentCode and LogoURL, so the sheet has exactly
                // those two columns and no ID. The query is still deferred here and is enumerated
                // by LoadFromCollection while the context is open.
                var items = db.m_PaymentGateway.AsEnumerable().Where(x =>
                x.Inactive == false &&
                (columnSearch[1] == "" || x.PaymentCode != null && x.PaymentCode.ToLower().Contains(columnSearch[1].ToLower())) &&
                (columnSearch[2] == "" || x.LogoURL != null && x.LogoURL.ToLower().Contains(columnSearch[2].ToLower()))
                ).AsQueryable().SortBy(param.SortOrder).Select(x => new
                {
                    PaymentCode = x.PaymentCode,
                    LogoURL = x.LogoURL,
                });

                #region generate writer
                byte[] filecontent = null;

                using (ExcelPackage package = new ExcelPackage())
                {

                    var worksheet = package.Workbook.Worksheets.Add("Sheet1");
                    // Passing true writes a header row of property names in row 1, starting at A1,
                    // and one row per item below it. GetAsByteArray must run inside the using,
                    // before the package is disposed.
                    worksheet.Cells[1, 1].LoadFromCollection(items, true);
                    filecontent = package.GetAsByteArray();
                }
                #endregion

                // The download name is the same every time; string.Format with no arguments
                // returns the text unchanged.
                string fileName = string.Format("ExportData.xlsx");
                return File(filecontent, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", fileName);
            }
            else
            {
                // Same export as the first branch, plus the Para1 contains test on PaymentCode,
                // which is skipped when Para1 is null.
                var items = db.m_PaymentGateway.AsEnumerable().Where(x =>
                x.Inactive == false &&
                (param.Para1 == null || x.PaymentCode != null && x.PaymentCode.ToLower().Contains(param.Para1.ToLower())) &&
                (columnSearch[1] == "" || x.PaymentCode != null && x.PaymentCode.ToLower().Contains(columnSearch[1].ToLower())) &&
                (columnSearch[2] == "" || x.LogoURL != null && x.LogoURL.ToLower().Contains(columnSearch[2].ToLower()))
                ).AsQueryable().SortBy(param.SortOrder).Select(x => new
                {
                    PaymentCode = x.PaymentCode,
                    LogoURL = x.LogoURL,
                });

                #region generate writer
                byte[] filecontent = null;
                using (ExcelPackage package = new ExcelPackage())
                {
                    var worksheet = package.Workbook.Worksheets.Add("Sheet1");
                    worksheet.Cells[1, 1].LoadFromCollection(items, true);
                    filecontent = package.GetAsByteArray();
                }
                #endregion

                string fileName = string.Format("ExportData.xlsx");
                return File(filecontent, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", fileName);
            }
        }
        /// <summary>
        /// A missing id gives 400 and an unknown id gives 404; otherwise the entity goes to the
        /// view unchanged.
        /// </summary>
        public ActionResult Details(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }

            m_PaymentGateway m_PaymentGateway = db.m_PaymentGateway.Find(id);
            if (m_PaymentGateway == null)
            {
                return HttpNotFound();
            }
            return View(m_PaymentGateway);
        }
        [AllowAnonymous]
        public ActionResult GetPaymentGatewayEditor()
        {
            // The empty ParameterViewModel has no ID, and a posted parameter row without an ID is
            // what Edit inserts as a new row.
            ParameterViewModel model = new ParameterViewModel();
            return PartialView("Editors/_ParameterEditor", model);
        }
        public ActionResult Create()
        {
            // Gives the form one blank language entry per active, non-deleted language, in the
            // order the languages were created.
            List<ezPaymentGateway_i18n> langs = db.m_Language.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.CreatedDate).Select(x => new ezPaymentGateway_i18n { LangCode = x.LangCode }).ToList();
            ezPaymentGateway model = new ezPaymentGateway { PaymentGatewayLang = langs };
            return View(model);
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        [ValidateInput(false)]
        public ActionResult Create(ezPaymentGateway ezPaymentGateway)
        {
            // The posted model is converted before validation. ID, Inactive, CreatedDate, IsDelete
            // and CreatedBy are then always set on the server, whatever was posted.
            var m_PaymentGateway = ezPaymentGateway.ForceType<m_PaymentGateway>();
            if (ModelState.IsValid)
            {
                // The key is generated here, before saving, so the language and parameter rows
                // below can point to it.
                m_PaymentGateway.ID = Guid.NewGuid();
                m_PaymentGateway.Inactive = false;
                m_PaymentGateway.CreatedDate = DateTime.Now;
                m_PaymentGateway.IsDelete = false;
                m_PaymentGateway.CreatedBy = HttpContext.User.Identity.Name;
                db.m_PaymentGateway.Add(m_PaymentGateway);
                // Each stage saves on its own, with no surrounding transaction, so a failure in a
                // later stage leaves the rows already saved in place.
                db.SaveChanges();

                // Every posted language entry becomes a row, even when its Title and Description
                // are empty.
                foreach (ezPaymentGateway_i18n item in ezPaymentGateway.PaymentGatewayLang)
                {
                    m_PaymentGateway_i18n m_PaymentGateway_i18n = new WebsiteProject.Models.m_PaymentGateway_i18n();
                    m_PaymentGateway_i18n.ID = Guid.NewGuid();
                    m_PaymentGateway_i18n.IsDelete = false;
                    m_PaymentGateway_i18n.PaymentGatewayID = m_PaymentGateway.ID;
                    m_PaymentGateway_i18n.LangCode = item.LangCode;
                    m_PaymentGateway_i18n.Title = item.Title;
                    m_PaymentGateway_i18n.Description = item.Description;
                    db.m_PaymentGateway_i18n.Add(m_PaymentGateway_i18n);
                }
                db.SaveChanges();

                foreach (var item in ezPaymentGateway.Details)
                {
                    m_PaymentParameter payment = new m_PaymentParameter();
                    payment.ID = Guid.NewGuid();
                    payment.PaymentGatewayID = m_PaymentGateway.ID;
                    payment.KeyName = item.KeyName;
                    payment.Description = item.Description;
                    payment.IsDelete = false;
                    db.m_PaymentParameter.Add(payment);
                }
                db.SaveChanges();
                return RedirectToAction("Index");
            }

            return View(ezPaymentGateway);
        }
        public ActionResult Edit(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_PaymentGateway m_PaymentGateway = db.m_PaymentGateway.Find(id);
            if (m_PaymentGateway == null)
            {
                return HttpNotFound();
            }

            // Starts from the stored language rows, whatever their language's status, then adds a
            // blank entry for each active language that has none.
            ezPaymentGateway ezPaymentGateway = m_PaymentGateway.ForceType<ezPaymentGateway>();
            ezPaymentGateway.PaymentGatewayLang = m_PaymentGateway.m_PaymentGateway_i18n.Select(x => new ezPaymentGateway_i18n
            {
                ID = x.ID,
                Description = x.Description,
                LangCode = x.LangCode,
                Title = x.Title,
                PaymentGatewayID = x.PaymentGatewayID,
            }).ToList();

            foreach (string lang in db.m_Language.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.CreatedDate).Select(x => x.LangCode))
            {
                // Example: stored rows for "en" and active languages "en" and "th" add a blank
                // "th" entry; after the sort below the order is "th", "en".
                if (ezPaymentGateway.PaymentGatewayLang.Count(x => x.LangCode == lang) == 0)
                {
                    ezPaymentGateway.PaymentGatewayLang.Add(new ezPaymentGateway_i18n { LangCode = lang });
                }
            }
            ezPaymentGateway.PaymentGatewayLang = ezPaymentGateway.PaymentGatewayLang.OrderByDescending(x => x.LangCode).ToList();

            // This lists every parameter row, except rows flagged IsDelete.
            ezPaymentGateway.Details = m_PaymentGateway.m_PaymentParameter.Where(x => x.IsDelete != true).Select(x => new ParameterViewModel
            {
                Description = x.Description,
                ID = x.ID,
                KeyName = x.KeyName,
                PaymentGatewayID = x.PaymentGatewayID,
            });
            // Details has no ToList, so it is evaluated when the view enumerates it, which needs
            // the context still open.
            return View(ezPaymentGateway);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [ValidateInput(false)]
        public ActionResult Edit(ezPaymentGateway m_PaymentGateway, Guid id)
        {

            // The row is found by the route id, not by any ID in the posted model, and a missing
            // row returns 404 before validation runs.
            var existingGateway = db.m_PaymentGateway.FirstOrDefault(x => x.ID == id);
            if (existingGateway == null)
            {
                return HttpNotFound();
            }
            if (ModelState.IsValid)
            {
                // Only PaymentCode, LogoURL and Inactive come from the form; the created fields
                // and IsDelete keep their stored values.
                existingGateway.PaymentCode = m_PaymentGateway.PaymentCode;
                existingGateway.LogoURL = m_PaymentGateway.LogoURL;
                existingGateway.Inactive = m_PaymentGateway.Inactive;
                existingGateway.UpdatedDate = DateTime.Now;
                existingGateway.UpdatedBy = HttpContext.User.Identity.Name;
                db.SaveChanges();
                #region Menus Lang
                foreach (ezPaymentGateway_i18n item in m_PaymentGateway.PaymentGatewayLang)
                {
                    // Language rows are matched by LangCode. An unmatched code inserts a row and a
                    // matched one is overwritten; codes left out of the post never remove a row.
                    m_PaymentGateway_i18n m_PaymentGateway_i18n = existingGateway.m_PaymentGateway_i18n.FirstOrDefault(x => x.LangCode == item.LangCode);
                    if (m_PaymentGateway_i18n == null)
                    {
                        m_PaymentGateway_i18n = new m_PaymentGateway_i18n();
                        m_PaymentGateway_i18n.ID = Guid.NewGuid();
                        m_PaymentGateway_i18n.IsDelete = false;
                        m_PaymentGateway_i18n.PaymentGatewayID = id;
                        m_PaymentGateway_i18n.LangCode = item.LangCode;
                        m_PaymentGateway_i18n.Title = item.Title;
                        m_PaymentGateway_i18n.Description = item.Description;
                        db.m_PaymentGateway_i18n.Add(m_PaymentGateway_i18n);
                    }
                    else
                    {
                        m_PaymentGateway_i18n.Title = item.Title;
                        m_PaymentGateway_i18n.Description = item.Description;
                    }
                }
                db.SaveChanges();

                // Stored non-deleted parameter IDs minus the posted IDs gives the rows dropped in
                // the form. Example: stored A, B, C and posted A plus a new row without an ID
                // flags B and C as deleted.
                IEnumerable<Guid> detailsIds = from d in existingGateway.m_PaymentParameter
                                               where d.IsDelete == false
                                               select d.ID;

                IEnumerable<Guid> modelIds = from s in m_PaymentGateway.Details
                                             where s.ID != null
                                             select s.ID.Value;

                // Except is deferred, so the set difference is computed when the loop below runs.
                IEnumerable<Guid> deleteDetails = detailsIds.Except(modelIds);

                foreach (Guid detailId in deleteDetails)
                {
                    var deletedParameter =  db.m_PaymentParameter.Find(detailId);
                    deletedParameter.IsDelete = true;
                    db.SaveChanges();
                }
                foreach (var item in m_PaymentGateway.Details)
                {
                    // A posted row with an ID updates the stored row only if that row belongs to
                    // this gateway, and its IsDelete is left as stored. A posted row without an ID
                    // is inserted.
                    if (item.ID != null)
                    {
                        var parameter = db.m_PaymentParameter.Find(item.ID.Value);
                        if (parameter.PaymentGatewayID == id)
                        {
                            parameter.KeyName = item.KeyName;
                            parameter.Description = item.Description;
                        }
                    }
                    else
                    {
                        db.m_PaymentParameter.Add(new m_PaymentParameter
                        {
                            ID = Guid.NewGuid(),
                            KeyName = item.KeyName,
                            Description = item.Description,
                            PaymentGatewayID = id,
                            IsDelete = false,
                        });

                    }
                }
                db.SaveChanges();
                #endregion
                return RedirectToAction("Index");
            }

            return View(m_PaymentGateway);
        }

        /// <summary>
        /// Shows the confirmation page, with the same 400 and 404 checks as Details.
        /// </summary>
        public ActionResult Delete(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_PaymentGateway m_PaymentGateway = db.m_PaymentGateway.Find(id);
            if (m_PaymentGateway == null)
            {
                return HttpNotFound();
            }
            return View(m_PaymentGateway);
        }
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(Guid id)
        {
            // The gateway row itself is removed here, while Edit only flags parameter rows with
            // IsDelete.
            m_PaymentGateway m_PaymentGateway = db.m_PaymentGateway.Find(id);
            db.m_PaymentGateway.Remove(m_PaymentGateway);
            db.SaveChanges();
            return RedirectToAction("Index");
        }
        /// <summary>
        /// Releases the shared context when the framework disposes the controller.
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
