/*
 * Serves an admin screen for exchange rates between two currencies. It offers a grid endpoint
 * returning filtered, sorted and paged rows as JSON, an Excel export using the same filters, and
 * create, edit and delete forms. DataHandler and Export both load the m_ExchangeRate table into
 * memory and drop rows flagged IsDelete. They then match column search text against the
 * from-currency code, the to-currency code and the exact rate text, project each row into
 * ezExchangeRate and sort with SortBy. Deleting sets IsDelete instead of removing the row. All
 * actions of one controller instance share a single ezTicketEntities context, which is disposed
 * with the controller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.Mvc;
using System.Web.UI.WebControls;
using WebsiteProject.Models;
using System.IO;
using WebsiteProject.Helper;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;



namespace WebsiteProject.Controllers
{
    /// <summary>
    /// The AuthorizeController filter is applied to every action in this class.
    /// </summary>
    [AuthorizeController]
    public class m_ExchangeRateController : BaseController
    {
        /// <summary>
        /// Shared by every action on this instance and disposed in Dispose, so entities read here
        /// are only used within the current request.
        /// </summary>
        ezTicketEntities db = new ezTicketEntities();

        // GET: /m_ExchangeRate/
        public ActionResult Index(string flag, string name, string state = "false")
        {
            // The query values go to the view unchanged, and state arrives as the string "false"
            // by default rather than a boolean.
            ViewBag.Name = name;
            ViewBag.Flag = flag;
            ViewBag.State = state;
            return View();
        }


        /// <summary>
        /// Grid endpoint whose columnSearch index 1 filters the from code, index 2 the to code and
        /// index 3 the rate; index 0 is never read. With fewer than four columns, the indexing
        /// throws and the catch below returns the error JSON. Json() here keeps MVC's default of
        /// denying GET, so the grid must post its parameters.
        /// </summary>
        public JsonResult DataHandler(DTParameters param)
        {
            try
            {
                var columnSearch = new List<String>();
                foreach (var col in param.Columns)
                {
                    columnSearch.Add(col.Search.Value);
                }
                var items = new List<ezExchangeRate>();

                // Only the presence of Para0 is tested; when it is set, Para1 adds a second
                // from-currency filter on top of the column searches.
                if(param.Para0==null)
                {
                    
                    // Because of AsEnumerable, the filter runs in memory with C# string methods.
                    // Code searches are case-insensitive substrings: "us" matches "USD". The rate
                    // must equal Rate.Value.ToString() exactly under the server culture. The
                    // FromCode and ToCode null checks keep the currency navigation properties from
                    // being read for rows without a currency.
                    items = db.m_ExchangeRate.AsEnumerable().Where(x => x.IsDelete != true && 
                                                        (columnSearch[1] == null || (x.FromCode!=null && x.m_Currency.CurrencyCode.ToLower().Contains(columnSearch[1].ToLower()))) &&
                                                        (columnSearch[2] == null || (x.ToCode != null && x.m_Currency1.CurrencyCode.ToLower().Contains(columnSearch[2].ToLower()))) &&
                                                        (columnSearch[3] == null || (x.Rate != null && x.Rate.Value.ToString() == columnSearch[3]))
                                                        ).Select(x => new ezExchangeRate
                                                        {
                                                           ID=x.ID,
                                                           CurCode=x.m_Currency.CurrencyCode,
                                                           CurCode1=x.m_Currency1.CurrencyCode,
                                                           Rate=x.Rate
                                                        }).AsQueryable().SortBy(param.SortOrder).ToList();
                }
                else
                {
                    items = db.m_ExchangeRate.AsEnumerable().Where(x => x.IsDelete != true &&
                                                         (param.Para1 == null || (x.FromCode != null && x.m_Currency.CurrencyCode.ToLower().Contains(param.Para1.ToLower()))) &&
                      (columnSearch[1] == null || (x.FromCode != null && x.m_Currency.CurrencyCode.ToLower().Contains(columnSearch[1].ToLower()))) &&
                                                        (columnSearch[2] == null || (x.ToCode != null && x.m_Currency1.CurrencyCode.ToLower().Contains(columnSearch[2].ToLower()))) &&
                                                        (columnSearch[3] == null || (x.Rate != null && x.Rate.Value.ToString() == columnSearch[3]))
                                                        ).Select(x => new ezExchangeRate
                                                        {
                                                            ID = x.ID,
                                                            CurCode = x.m_Currency.CurrencyCode,
                                                            CurCode1 = x.m_Currency1.CurrencyCode,
                                                            Rate = x.Rate
                                                        }).AsQueryable().SortBy(param.SortOrder).ToList();
                }
               
                // Paging happens after sorting. For example, Start 20 and Length 10 return the
                // 21st through 30th filtered rows.
                var pagedRates = items.Skip(param.Start).Take(param.Length).ToList();

                // Both record counts come from the filtered list, so the grid sees the filtered
                // size as the total too.
                var result = new DTResult<ezExchangeRate>
                {
                    draw = param.Draw,
                    data = pagedRates,
                    recordsFiltered = items.Count(),
                    recordsTotal = items.Count()
                };
                
                JsonResult jr = Json(result);

                // Raises the serializer's length limit so large result pages are not rejected
                // during serialization.
                jr.MaxJsonLength = Int32.MaxValue;

                return jr;
            }
            catch (Exception e)
            {
                // Failures come back as a normal JSON body with an error property rather than an
                // HTTP error status, so the client must check for that field.
                return Json(new { error = e.Message });
            }
        }
         [HttpGet]
        public FileContentResult Export(string data)
        {
            // The grid parameters arrive as a JSON string in the query. Every backslash is
            // stripped and surrounding double quotes are trimmed so an escaped, quoted payload
            // parses as a plain DTParameters object.
            data=data.Replace("\\",string.Empty).Trim('"');
            var param = JsonConvert.DeserializeObject<DTParameters>(data);
            var columnSearch = new List<String>();
            foreach (var col in param.Columns)
            {
                columnSearch.Add(col.Search.Value);
            }
            // Unlike DataHandler, an empty Para0 and empty search values ("") mean no filter here,
            // matching how values come back from the deserialized query string.
            if (string.IsNullOrEmpty(param.Para0))
            {
                 // Same filter, projection and sort as the grid, but nothing is paged: every
                 // matching row is exported.
                 var items = db.m_ExchangeRate.AsEnumerable().Where(x => x.IsDelete != true &&
                                                        (columnSearch[1] == "" || (x.FromCode != null && x.m_Currency.CurrencyCode.ToLower().Contains(columnSearch[1].ToLower()))) &&
                                                        (columnSearch[2] == "" || (x.ToCode != null && x.m_Currency1.CurrencyCode.ToLower().Contains(columnSearch[2].ToLower()))) &&
                                                        (columnSearch[3] == "" || (x.Rate != null && x.Rate.Value.ToString() == columnSearch[3]))
                                                        ).Select(x => new ezExchangeRate
                                                        {
                                                            ID = x.ID,
                                                            CurCode = x.m_Currency.CurrencyCode,
                                                            CurCode1 = x.m_Currency1.CurrencyCode,
                                                            Rate = x.Rate
                                                        }).AsQueryable().SortBy(param.SortOrder).ToList();
               
                
                byte[] storage = null;
                // EPPlus builds the workbook in memory. LoadFromCollection with true writes a
                // header row of ezExchangeRate property names at A1 and one row per item below it.
                // The bytes are taken before the package is disposed.
                using (var package = new OfficeOpenXml.ExcelPackage())
                {
                    package.Workbook.Worksheets.Add("Sheet1").Cells[1, 1].LoadFromCollection(items, true);
                    storage = package.GetAsByteArray();
                }
                var filename = string.Format("ExportData.xlsx");

                // The workbook is sent as an xlsx download with a fixed file name.
                return File(storage, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", filename);
            }
            else
            {
                 // Para1 narrows the from-currency code further, in addition to the column
                 // searches, when Para0 is non-empty.
                 var items = db.m_ExchangeRate.AsEnumerable().Where(x => x.IsDelete != true &&
                                                        (param.Para1 == "" || (x.FromCode != null && x.m_Currency.CurrencyCode.ToLower().Contains(param.Para1.ToLower()))) &&
                                                        (columnSearch[1] == "" || (x.FromCode != null && x.m_Currency.CurrencyCode.ToLower().Contains(columnSearch[1].ToLower()))) &&
                                                        (columnSearch[2] == "" || (x.ToCode != null && x.m_Currency1.CurrencyCode.ToLower().Contains(columnSearch[2].ToLower()))) &&
                                                        (columnSearch[3] == "" || (x.Rate != null && x.Rate.Value.ToString() == columnSearch[3]))
                                                        ).Select(x => new ezExchangeRate
                                                        {
                                                            ID = x.ID,
                                                            CurCode = x.m_Currency.CurrencyCode,
                                                            CurCode1 = x.m_Currency1.CurrencyCode,
                                                            Rate = x.Rate
                                                        }).AsQueryable().SortBy(param.SortOrder).ToList();
                byte[] storage = null;
                using (var package = new OfficeOpenXml.ExcelPackage())
                {
                    package.Workbook.Worksheets.Add("Sheet1").Cells[1, 1].LoadFromCollection(items, true);
                    storage = package.GetAsByteArray();
                }
                var filename = string.Format("ExportData.xlsx");

                return File(storage, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", filename);
            }
        }

        // GET: /m_ExchangeRate/Details/5
        public ActionResult Details(Guid? id)
        {
            // A missing id gives 400, and an id with no matching row gives 404. Deleted rows are
            // still found because Find ignores IsDelete.
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_ExchangeRate m_exchangerate = db.m_ExchangeRate.Find(id);
            if (m_exchangerate == null)
            {
                return HttpNotFound();
            }
            return View(m_exchangerate);
        }

        // GET: /m_ExchangeRate/Create
        public ActionResult Create()
        {
            // Both dropdowns list currencies that are neither inactive nor deleted, ordered by
            // code, with ID as the posted value and CurrencyCode as the text.
            ViewBag.FromCode = new SelectList(db.m_Currency.Where(x=>x.Inactive==false && x.IsDelete==false).OrderBy(x=>x.CurrencyCode), "ID", "CurrencyCode");
            ViewBag.ToCode = new SelectList(db.m_Currency.Where(x=>x.Inactive==false && x.IsDelete==false).OrderBy(x=>x.CurrencyCode), "ID", "CurrencyCode");
            return View();
        }

        // POST: /m_ExchangeRate/Create
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(m_ExchangeRate m_exchangerate)
        {
            if (ModelState.IsValid)
            {
                // The key is always generated on the server, replacing any ID bound from the form.
                m_exchangerate.ID = Guid.NewGuid();
                db.m_ExchangeRate.Add(m_exchangerate);
                db.SaveChanges();
                return RedirectToAction("Index");
            }

            // ViewBag does not survive the post, so the dropdowns are rebuilt before the form is
            // shown again with its errors.
            ViewBag.FromCode = new SelectList(db.m_Currency.Where(x=>x.Inactive==false && x.IsDelete==false).OrderBy(x=>x.CurrencyCode), "ID", "CurrencyCode");
            ViewBag.ToCode = new SelectList(db.m_Currency.Where(x=>x.Inactive==false && x.IsDelete==false).OrderBy(x=>x.CurrencyCode), "ID", "CurrencyCode");
            return View(m_exchangerate);
        }

        // GET: /m_ExchangeRate/Edit/5
        public ActionResult Edit(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_ExchangeRate m_exchangerate = db.m_ExchangeRate.Find(id);
            if (m_exchangerate == null)
            {
                return HttpNotFound();
            }
            // Preselects the stored currencies through the m_Currency and m_Currency1 navigation
            // properties. This list filters only on Inactive.
            ViewBag.FromCode = new SelectList(db.m_Currency.Where(x=>x.Inactive==false).OrderBy(x=>x.CurrencyCode), "ID", "CurrencyCode", m_exchangerate.m_Currency.ID);
            ViewBag.ToCode = new SelectList(db.m_Currency.Where(x=>x.Inactive==false).OrderBy(x=>x.CurrencyCode), "ID", "CurrencyCode", m_exchangerate.m_Currency1.ID);
            return View(m_exchangerate);
        }

        // POST: /m_ExchangeRate/Edit/5
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(m_ExchangeRate m_exchangerate,Guid id)
        {
            // Loads the tracked row so that only FromCode, ToCode and Rate are copied from the
            // form. Other stored columns, such as IsDelete, keep their database values when
            // SaveChanges runs.
            m_ExchangeRate mexchange = db.m_ExchangeRate.Find(id);
            if (ModelState.IsValid)
            {
                mexchange.FromCode = m_exchangerate.FromCode;
                mexchange.ToCode = m_exchangerate.ToCode;
                mexchange.Rate = m_exchangerate.Rate;
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            // The failed post reselects the codes the user submitted rather than the stored ones.
            ViewBag.FromCode = new SelectList(db.m_Currency.Where(x=>x.Inactive==false && x.IsDelete==false).OrderBy(x=>x.CurrencyCode), "ID", "CurrencyCode", m_exchangerate.FromCode);
            ViewBag.ToCode = new SelectList(db.m_Currency.Where(x=>x.Inactive==false && x.IsDelete==false).OrderBy(x=>x.CurrencyCode), "ID", "CurrencyCode", m_exchangerate.ToCode);
            return View(m_exchangerate);
        }

        // GET: /m_ExchangeRate/Delete/5
        public ActionResult Delete(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_ExchangeRate m_exchangerate = db.m_ExchangeRate.Find(id);
            if (m_exchangerate == null)
            {
                return HttpNotFound();
            }
            return View(m_exchangerate);
        }

        // POST: /m_ExchangeRate/Delete/5
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(Guid id)
        {
            m_ExchangeRate m_exchangerate = db.m_ExchangeRate.Find(id);
             // When CheckDeleteData returns false, a model error is added, ModelState becomes
             // invalid, and the confirmation view is shown again instead of deleting.
             if(CommonAction.CheckDeleteData("m_ExchangeRate",id,null)==false)
            {
                ModelState.AddModelError("", "Không thể xóa dữ liệu do đã có các dữ liệu liên quan. Bạn cần kiểm tra lại thông tin trước khi xóa dữ liệu.");
            }
            if (ModelState.IsValid)
            {
                // Soft delete: the row stays in the table but drops out of the grid and export
                // queries, which exclude IsDelete rows.
                m_exchangerate.IsDelete = true;
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            return View(m_exchangerate);
        }

        /// <summary>
        /// Disposing the controller also disposes the shared context created with the field above.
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
