/*
 * Serves the email template screens: a grid backed by a server-side paging endpoint, an Excel
 * export of the same filtered list, and create, edit and soft-delete forms with one translation
 * row per language. The list, export, create, edit-post and delete-post paths read the current
 * site ID from the forms authentication ticket and use it to restrict or stamp records.
 * DataHandler and Export share one column-search filter, indexed by grid column position. Both run
 * it in memory after loading the whole template table. Create and Edit save the template row
 * first, then save each language row linked to it by EmailTemplateID, calling SaveChanges after
 * each one. Deleting only sets IsDelete, and the list and export skip rows where IsDelete is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using System.Collections.Specialized;
using WebsiteProject.Models;
using Newtonsoft.Json.Linq;
using System.Linq.Dynamic.Core;
using WebsiteProject.Helper;
using System.Web.UI.WebControls;
using Newtonsoft.Json;
using OfficeOpenXml;
using System.IO;
using System.Data.SqlClient;

namespace WebsiteProject.Controllers
{
    [AuthorizeController]
    public class m_EmailTemplateController : BaseController
    {
        /// <summary>
        /// One context per controller instance; every action uses it and Dispose releases it when
        /// the controller is disposed.
        /// </summary>
        private ezTicketEntities db = new ezTicketEntities();
        /// <summary>
        /// Only forwards the query-string values flag, name and state to the view through ViewBag;
        /// state stays a string and defaults to the text "false", not a bool.
        /// </summary>
        public ActionResult Index(string flag, string name, string state = "false")
        {
            ViewBag.Name = name;
            ViewBag.Flag = flag;
            ViewBag.State = state;
            return View();
        }

        /// <summary>
        /// Answers the grid's server-side requests by filtering the current site's non-deleted
        /// templates, sorting them and returning one page with the counts the grid needs. Any
        /// exception inside becomes a JSON object holding only message, which the client gets
        /// instead of the usual result shape.
        /// </summary>
        public JsonResult DataHandler(DTParameters param)
        {
            try
            {
                // The site comes from the signed-in user's ticket data; a missing or malformed
                // "Site" value makes Guid.Parse throw, and the catch turns that into a message.
                NameValueCollection userData = FormsAuthenticationExtensions.FormsAuthenticationTicketExtensions.GetStructuredUserData(((FormsIdentity)System.Web.HttpContext.Current.User.Identity).Ticket);
                Guid SiteID = Guid.Parse(userData["Site"]);
                // Holds one entry per grid column in column order. Index 1 maps to KeyName, 2 to
                // Type, 3 to site code, 4 and 5 to creator and created date, and 6 and 7 to
                // updater and updated date; index 0 is never read. Fewer than eight columns makes
                // the filter throw when it reads a missing index.
                List<string> columnSearch = new List<string>();
                foreach (var item in param.Columns)
                {
                    columnSearch.Add(item.Search.Value);
                }
                var Data = new List<ezEmailTemplate>();
                // With Para0 null only the column searches apply; otherwise Para1, when set, adds
                // a case-insensitive keyword match on KeyName.
                if (param.Para0 == null)
                {
                    // AsEnumerable loads every template row and runs the filter in memory, which
                    // lets ToLower, ToString and the date formatting run here; the site and delete
                    // checks also run in memory rather than in SQL. A null search value switches
                    // off that column's test.
                    Data = db.m_EmailTemplate
                                .AsEnumerable()
                                     .Where
                                     (x =>
                                         (x.IsDelete == null || x.IsDelete == false) &&
                                         x.SiteID == SiteID &&
                                          (columnSearch[1] == null || x.KeyName != null && x.KeyName.ToLower().Contains(columnSearch[1].ToLower()))
                                     && (columnSearch[2] == null || (x.Type != null && x.Type.ToString() == columnSearch[2]))
                                     && (columnSearch[3] == null || (x.SiteID != null && x.m_Site.SiteCode.ToLower().Contains(columnSearch[3].ToLower())))
                                     && (columnSearch[4] == null || x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[4].ToLower()))
                                    && (columnSearch[5] == null || x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[5]))
                                    && (columnSearch[6] == null || x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[6].ToLower()))
                                    && (columnSearch[7] == null || x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[7]))
                                    
                                )
                                .Select(x => new ezEmailTemplate()
                                {
                                    ID = x.ID,
                                    KeyName = x.KeyName,
                                    Type = x.Type,
                                    SiteCode = x.SiteID!=null?x.m_Site.SiteCode:"",
                                    CreatedBy = x.CreatedBy,
                                    CreatedDate= x.CreatedDate,
                                    UpdatedBy = x.UpdatedBy,
                                    UpdatedDate = x.UpdatedDate,
                                }).AsQueryable().SortBy(param.SortOrder).ToList();
                }
                else
                {
                    // Uses the same column tests as the branch above. Dates are compared as
                    // "dd/MM/yyyy" text with Contains, so a search of "05/" matches any date whose
                    // day or month is 05.
                    Data = db.m_EmailTemplate
                              .AsEnumerable()
                                   .Where
                                   (x =>
                                       (x.IsDelete == null || x.IsDelete == false) &&
                                       x.SiteID == SiteID &&
                                        (param.Para1 == null || x.KeyName != null && x.KeyName.ToLower().Contains(param.Para1.ToLower())) &&
                                         (columnSearch[1] == null || x.KeyName != null && x.KeyName.ToLower().Contains(columnSearch[1].ToLower()))
                                   && (columnSearch[2] == null || (x.Type != null && x.Type.ToString() == columnSearch[2]))
                                   && (columnSearch[3] == null || (x.SiteID != null && x.m_Site.SiteCode.ToLower().Contains(columnSearch[3].ToLower())))
                                   && (columnSearch[4] == null || x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[4].ToLower()))
                                  && (columnSearch[5] == null || x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[5]))
                                  && (columnSearch[6] == null || x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[6].ToLower()))
                                  && (columnSearch[7] == null || x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[7]))
                              )
                              .Select(x => new ezEmailTemplate()
                              {
                                  ID = x.ID,
                                  KeyName = x.KeyName,
                                  Type = x.Type,
                                  SiteCode = x.SiteID != null ? x.m_Site.SiteCode : "",
                                  CreatedBy = x.CreatedBy,
                                  CreatedDate = x.CreatedDate,
                                  UpdatedBy = x.UpdatedBy,
                                  UpdatedDate = x.UpdatedDate,
                              }).AsQueryable().SortBy(param.SortOrder).ToList();
                }

                // Paging happens after the full filtered list is sorted: Start 20 and Length 10
                // return the 21st to 30th items, and a Start past the end gives an empty page.
                // Both recordsFiltered and recordsTotal hold the filtered count, so the total
                // shown reflects the searches.
                var result = new DTResult<ezEmailTemplate>
                {
                    draw = param.Draw,
                    data = Data.Skip(param.Start).Take(param.Length).ToList(),
                    recordsFiltered = Data.Count(),
                    recordsTotal = Data.Count
                };
                var returnData = Json(result);
                // Lifts the JsonResult size limit so a large page does not fail during
                // serialization.
                returnData.MaxJsonLength = int.MaxValue;
                return returnData;
            }
            catch (Exception ex)
            {
                // Answers the grid request with the exception text instead of an error page.
                return Json(new
                {
                    message = ex.Message
                });
            }

        }
        
        /// <summary>
        /// Builds an .xlsx of every matching row, with no paging, from the same grid parameters
        /// that DataHandler receives, passed here as a JSON string in the query.
        /// </summary>
        [HttpGet]
        public FileContentResult Export(string data)
        {
            // The parameter arrives as quoted, escaped JSON; removing every backslash and then the
            // outer quotes turns "{\"Draw\":1}" into {"Draw":1}. Backslashes inside search values
            // are removed as well.
            data = data.Replace("\\", string.Empty);
            data = data.Trim('"');
            DTParameters param = JsonConvert.DeserializeObject<DTParameters>(data);
            NameValueCollection userData = FormsAuthenticationExtensions.FormsAuthenticationTicketExtensions.GetStructuredUserData(((FormsIdentity)System.Web.HttpContext.Current.User.Identity).Ticket);
            Guid SiteID = Guid.Parse(userData["Site"]);
            // Uses the same column-position mapping as DataHandler, index 1 to 7.
            List<string> columnSearch = new List<string>();
            foreach (var item in param.Columns)
            {
                columnSearch.Add(item.Search.Value);
            }

            // Unlike DataHandler, an empty Para0 counts as absent here, and each column search is
            // switched off by an empty string rather than by null.
            if (string.IsNullOrEmpty(param.Para0))
            {
                // Also keeps only templates whose Inactive is false, a condition the grid list
                // does not apply; sorting runs on the entities before they are projected to the
                // export columns.
                var query = db.m_EmailTemplate
                    .AsEnumerable()
                    .Where
                    (x =>
                        x.Inactive == false && (x.IsDelete == null || x.IsDelete == false) && x.SiteID == SiteID &&
                        (columnSearch[1] == "" || x.KeyName != null && x.KeyName.ToLower().Contains(columnSearch[1].ToLower())) &&
                        (columnSearch[2] == "" || x.Type != null && x.Type.ToString() == columnSearch[2]) &&
                        (columnSearch[3] == "" || x.SiteID != null && x.m_Site.SiteCode.ToLower().Contains(columnSearch[3].ToLower())) &&
                        (columnSearch[4] == "" || x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[4].ToLower())) &&
                        (columnSearch[5] == "" || x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[5])) &&
                        (columnSearch[6] == "" || x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[6].ToLower())) &&
                        (columnSearch[7] == "" || x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[7]))
                    )
                    .AsQueryable()
                    .SortBy(param.SortOrder)
                    .Select(x => new
                    {
                        KeyName = x.KeyName,
                        Type = x.Type,
                        Site = x.SiteID.HasValue ? x.m_Site.SiteCode : "",
                        CreatedBy = x.CreatedBy,
                        CreatedDate = x.CreatedDate,
                        UpdatedBy = x.UpdatedBy,
                        UpdatedDate = x.UpdatedDate,
                    });

                // LoadFromCollection with true writes a header row from the anonymous type's
                // property names (KeyName, Type, Site, CreatedBy, CreatedDate, UpdatedBy,
                // UpdatedDate), with data from row 2. GetAsByteArray has to run before the package
                // is disposed.
                byte[] datasource = null;
                using (ExcelPackage pack = new ExcelPackage())
                {
                    var ws = pack.Workbook.Worksheets.Add("Sheet1");
                    ws.Cells["A1"].LoadFromCollection(query, true);
                    datasource = pack.GetAsByteArray();
                }

                // Every export gets the same fixed file name.
                var filename = string.Format("ExportData.xlsx");
                return File(datasource, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", filename);
            }
            else
            {
                // Same as the branch above plus the Para1 KeyName filter; a null Para1 leaves it
                // off.
                var query = db.m_EmailTemplate
                    .AsEnumerable()
                    .Where
                    (x =>
                        x.Inactive == false && (x.IsDelete == null || x.IsDelete == false) && x.SiteID == SiteID &&
                        (param.Para1 == null || x.KeyName != null && x.KeyName.ToLower().Contains(param.Para1.ToLower())) &&
                        (columnSearch[1] == "" || x.KeyName != null && x.KeyName.ToLower().Contains(columnSearch[1].ToLower())) &&
                        (columnSearch[2] == "" || x.Type != null && x.Type.ToString() == columnSearch[2]) &&
                        (columnSearch[3] == "" || x.SiteID.HasValue && x.m_Site.SiteCode.ToLower().Contains(columnSearch[3].ToLower())) &&
                        (columnSearch[4] == "" || x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[4].ToLower())) &&
                        (columnSearch[5] == "" || x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[5])) &&
                        (columnSearch[6] == "" || x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[6].ToLower())) &&
                        (columnSearch[7] == "" || x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[7]))
                    )
                    .AsQueryable()
                    .SortBy(param.SortOrder)
                    .Select(x => new
                    {
                        KeyName = x.KeyName,
                        Type = x.Type,
                        Site = x.SiteID.HasValue ? x.m_Site.SiteCode : "",
                        CreatedBy = x.CreatedBy,
                        CreatedDate = x.CreatedDate,
                        UpdatedBy = x.UpdatedBy,
                        UpdatedDate = x.UpdatedDate,
                    });

                // Uses the same single-sheet workbook layout as the other branch.
                byte[] datasource = null;
                using (ExcelPackage pack = new ExcelPackage())
                {
                    var ws = pack.Workbook.Worksheets.Add("Sheet1");
                    ws.Cells["A1"].LoadFromCollection(query, true);
                    datasource = pack.GetAsByteArray();
                }

                var filename = string.Format("ExportData.xlsx");
                return File(datasource, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", filename);
            }
        }

        /// <summary>
        /// Loads by primary key alone, returning 400 for a missing id and 404 for an unknown one.
        /// </summary>
        public ActionResult Details(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(System.Net.HttpStatusCode.BadRequest);
            }
            m_EmailTemplate m_EmailTemplate = db.m_EmailTemplate.Find(id);
            if (m_EmailTemplate == null)
            {
                return HttpNotFound();
            }
            return View(m_EmailTemplate);
        }

        /// <summary>
        /// Prepares an empty form with one blank translation for each language whose Inactive is
        /// false, in the order the languages were created, so the view can render a Title,
        /// Description and Body editor for each language.
        /// </summary>
        public ActionResult Create()
        {
            var lang = db.m_Language.Where(x => x.Inactive == false).OrderBy(x => x.CreatedDate).Select(x => new ezEmailTemplate_i18n()
            {
                LangCode = x.LangCode,
            }).ToList();
            
            ezEmailTemplate model = new ezEmailTemplate();
            model.EmailTemplateLang = lang;
            return View(model);
        }


        /// <summary>
        /// ValidateInput(false) turns off ASP.NET request validation for this action, which lets
        /// the form post markup such as an HTML Body.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [ValidateInput(false)]
        public ActionResult Create(ezEmailTemplate ezEmailTemplate)
        {
            // The entity is built before the ModelState check; on invalid input the original view
            // model is shown again.
            var m_EmailTemplate = ezEmailTemplate.ForceType<m_EmailTemplate>();
            if (ModelState.IsValid)
            {
                NameValueCollection userData = FormsAuthenticationExtensions.FormsAuthenticationTicketExtensions.GetStructuredUserData(((FormsIdentity)System.Web.HttpContext.Current.User.Identity).Ticket);
                Guid SiteID = Guid.Parse(userData["Site"]);
                // The server sets the key, site, creator and flags, replacing any such values from
                // the form.
                m_EmailTemplate.ID = Guid.NewGuid();
                
                m_EmailTemplate.SiteID = SiteID;
                m_EmailTemplate.Inactive = false;
                m_EmailTemplate.CreatedDate = DateTime.Now;
                m_EmailTemplate.IsDelete = false;
                m_EmailTemplate.CreatedBy = System.Web.HttpContext.Current.User.Identity.Name;
                db.m_EmailTemplate.Add(m_EmailTemplate);
                // The template is saved first so its ID exists for the translation rows that point
                // to it.
                db.SaveChanges();
                // EmailTemplateLang must be non-null here. Each posted language becomes a new row
                // with its own ID, saved one at a time, so a failure partway through leaves the
                // template and the earlier translations stored.
                foreach(var item in ezEmailTemplate.EmailTemplateLang)
                {
                    m_EmailTemplate_i18n obj = new m_EmailTemplate_i18n();
                    obj.ID = Guid.NewGuid();
                    obj.IsDelete = false;
                    obj.EmailTemplateID = m_EmailTemplate.ID;
                    obj.LangCode = item.LangCode;
                    obj.Body = item.Body;
                    obj.Title = item.Title;
                    obj.Description = item.Description;
                    db.m_EmailTemplate_i18n.Add(obj);
                    db.SaveChanges();
                }
                
                return RedirectToAction("Index");
            }

           

            return View(ezEmailTemplate);
        }

        /// <summary>
        /// Returns 400 for a missing id and 404 when no template has that id.
        /// </summary>
        public ActionResult Edit(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(System.Net.HttpStatusCode.BadRequest);
            }
            var m_EmailTemplate = db.m_EmailTemplate.Find(id);
            if (m_EmailTemplate == null)
            {
                return HttpNotFound();
            }

            var model = m_EmailTemplate.ForceType<ezEmailTemplate>();
            // Starts from the translations already stored for this template.
            var langs = m_EmailTemplate.m_EmailTemplate_i18n.Select(x => new ezEmailTemplate_i18n()
            {
                ID = x.ID,
                Description = x.Description,
                LangCode = x.LangCode,
                Title = x.Title,
                EmailTemplateID = x.EmailTemplateID,
                Body = x.Body
            }).ToList();
            // Adds a blank entry for each active, non-deleted language that has no stored
            // translation, so languages added later still get an editor. Stored translations for
            // languages that are no longer active stay in the list.
            foreach (var item in db.m_Language.Where(x=>x.Inactive == false && x.IsDelete == false).OrderBy(x => x.CreatedDate).Select(x => x.LangCode))
            {
                if(langs.Where(x=>x.LangCode==item).Count()==0)
                {
                    langs.Add(new ezEmailTemplate_i18n() {
                        LangCode = item,
                    });
                }
            }
            // Sorts by LangCode descending, so the form order here can differ from the creation
            // order used by Create.
            model.EmailTemplateLang = langs.OrderByDescending(x => x.LangCode).ToList();
            return View(model);
        }

        /// <summary>
        /// Looks up the template by id and the current site, so an id from another site yields 404.
        /// It then copies only KeyName, Type and Inactive and leaves the other columns as stored.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [ValidateInput(false)]
        public ActionResult Edit(ezEmailTemplate m_EmailTemplate, Guid id)
        {
            NameValueCollection userData = FormsAuthenticationExtensions.FormsAuthenticationTicketExtensions.GetStructuredUserData(((FormsIdentity)System.Web.HttpContext.Current.User.Identity).Ticket);
            Guid SiteID = Guid.Parse(userData["Site"]);
            var existingTemplate = db.m_EmailTemplate.FirstOrDefault(x => x.ID == id && x.SiteID == SiteID);
            if (existingTemplate == null)
            {
                return HttpNotFound();
            }
            if (ModelState.IsValid)
            {
                existingTemplate.KeyName = m_EmailTemplate.KeyName;
                existingTemplate.Type = m_EmailTemplate.Type;
                existingTemplate.Inactive = m_EmailTemplate.Inactive;
                existingTemplate.UpdatedDate = DateTime.Now;
                existingTemplate.UpdatedBy = System.Web.HttpContext.Current.User.Identity.Name;
                db.SaveChanges();
                foreach (var item in m_EmailTemplate.EmailTemplateLang)
                {
                    // Translations are matched by LangCode: an existing row is overwritten in
                    // place, and a missing one is added with a new ID.
                    var entity = existingTemplate.m_EmailTemplate_i18n.FirstOrDefault(x=>x.LangCode==item.LangCode);
                    if(entity == null)
                    {
                        m_EmailTemplate_i18n obj = new m_EmailTemplate_i18n();
                        obj.ID = Guid.NewGuid();
                        obj.IsDelete = false;
                        obj.EmailTemplateID = id;
                        obj.LangCode = item.LangCode;
                        obj.Body = item.Body;
                        obj.Title = item.Title;
                        obj.Description = item.Description;
                        db.m_EmailTemplate_i18n.Add(obj);
                        db.SaveChanges();
                    }
                    else
                    {
                        // Reassigning LangCode keeps the same value, since the row was found by
                        // it.
                        entity.LangCode = item.LangCode;
                        entity.Body = item.Body;
                        entity.Title = item.Title;
                        entity.Description = item.Description;
                        db.SaveChanges();
                    }
                }
                // The user returns to the list only after every language has been saved.
                return RedirectToAction("Index");
            }

            return View(m_EmailTemplate);
        }

        /// <summary>
        /// Like Details, this confirmation page loads by primary key alone.
        /// </summary>
        public ActionResult Delete(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(System.Net.HttpStatusCode.BadRequest);
            }
            m_EmailTemplate m_EmailTemplate = db.m_EmailTemplate.Find(id);
            if (m_EmailTemplate == null)
            {
                return HttpNotFound();
            }
            return View(m_EmailTemplate);
        }

        /// <summary>
        /// Soft delete: the row stays in the table with IsDelete true, and the list and export then
        /// skip it.
        /// </summary>
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(Guid id)
        {
            NameValueCollection userData = FormsAuthenticationExtensions.FormsAuthenticationTicketExtensions.GetStructuredUserData(((FormsIdentity)System.Web.HttpContext.Current.User.Identity).Ticket);
            Guid SiteID = Guid.Parse(userData["Site"]);
            var data = db.m_EmailTemplate.FirstOrDefault(x => x.ID == id && x.SiteID == SiteID);
            if (data == null)
            {
                return HttpNotFound();
            }
            // When CommonAction.CheckDeleteData returns false, the added model error makes
            // ModelState invalid, so nothing is saved and the confirmation view is shown again
            // with the message.
            if (!CommonAction.CheckDeleteData("m_EmailTemplate", id, null))
            {
                ModelState.AddModelError("", "Không thể xóa dữ liệu do đã có các dữ liệu liên quan. Bạn cần kiểm tra lại thông tin trước khi xóa dữ liệu.");
            }
            if (ModelState.IsValid)
            {
                data.IsDelete = true;
                data.UpdatedDate = DateTime.Now;
                data.UpdatedBy = System.Web.HttpContext.Current.User.Identity.Name;
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            return View(data);

        }

        /// <summary>
        /// Releases the context field when the controller is disposed, before the base class runs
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
    }
    
}
