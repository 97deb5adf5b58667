/*
 * Serves the admin screens for a site's service rates: list, filter and page them as
 * DataTables-style JSON, export to or import from Excel, create and edit rates along with their
 * per-language titles and package lines, and soft-delete them. Every action that scopes by site
 * reads the current site's ID from the "Site" key of the forms-authentication ticket's structured
 * user data. A rate owns three kinds of child rows. These are m_ServiceRate_i18n translations,
 * m_ServicePackage lines and one m_ServiceRateDaily row per applicable calendar date. Create, Edit
 * and Import derive those daily rows from the rate's date range, its chosen days of week and the
 * site's weekend setting. All actions share one entity context held by the controller instance,
 * and each step calls SaveChanges before the next one runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.UI.WebControls;
using System.IO;
using WebsiteProject.Models;
using System.Globalization;
using WebsiteProject.Helper;
using OfficeOpenXml;
using System.Net;
using System.Drawing;
using Newtonsoft.Json;
using FormsAuthenticationExtensions;
using Image = System.Drawing.Image;

namespace WebsiteProject.Controllers
{
    /// <summary>
    /// Each request gets its own instance of this controller, so the entity context below is never
    /// shared across requests. Actions that need the site parse it afresh from the authentication
    /// ticket instead of caching it.
    /// </summary>
    [AuthorizeController]
    public class m_ServiceRateController : BaseController
    {
        /// <summary>
        /// Single Entity Framework context used by every action in the request. Entities loaded
        /// through it are tracked, so the Edit actions only change properties and then call
        /// SaveChanges. It is released in Dispose, which runs after the action result has executed.
        /// </summary>
        private ezTicketEntities db = new ezTicketEntities();

        // GET: /m_ServiceRate/
        public ActionResult Index(string flag, string name, string state = "false")
        {
            // The list page receives flag, name and state as plain strings. When the query string
            // omits state, it defaults to the text "false", not a boolean.
            ViewBag.Name = name;
            ViewBag.Flag = flag;
            ViewBag.State = state;
            return View();
        }

        /// <summary>
        /// Backs the DataTables grid. It collects each column's search text by column position,
        /// filters the site's non-deleted rates in memory, projects them to ezServiceRate, sorts
        /// them with the SortBy helper using param.SortOrder, and then pages the sorted list.
        /// Json() here uses the MVC default that refuses GET, so the grid must post to this action.
        /// </summary>
        public JsonResult DataHandler(DTParameters param)
        {
            // Any exception in this block is caught below, including a missing or malformed Site
            // value, too few columns or a failed query. The caller then gets an error object
            // instead of grid data.
            try
            {

                // Guid.Parse throws when the ticket has no "Site" entry or the entry is not a
                // GUID. Inside this try, that turns into the error JSON.
                NameValueCollection structure = ((System.Web.Security.FormsIdentity)System.Web.HttpContext.Current.User.Identity).Ticket.GetStructuredUserData();
                Guid SiteID = Guid.Parse(structure["Site"]);


                // The list is indexed by the grid's column order. Index 0 is never read, and
                // indexes 1 to 17 are, so a request with fewer than 18 columns fails with an
                // out-of-range error.
                var columnSearch = new List<string>();
                foreach (var item in param.Columns)
                {
                    columnSearch.Add(item.Search.Value);
                }
                var _listData = new List<ezServiceRate>();
                // An empty or missing Para0 lists rates whatever their Inactive flag. Otherwise
                // the else branch filters on Inactive.
                if (string.IsNullOrEmpty(param.Para0))
                {

                    // AsEnumerable loads every m_ServiceRate row and filters it in memory. In this
                    // action a null search value means "no filter" for that column. Text columns
                    // match as case-insensitive substrings. Numeric and boolean columns must equal
                    // the value's default ToString exactly. Dates are formatted dd/MM/yyyy and
                    // substring-matched, so searching "03/2024" on StartDate matches every start
                    // in March 2024. The title column is all "vi" translations joined with no
                    // separator.
                    _listData = db.m_ServiceRate.AsEnumerable().Where(x => x.IsDelete == false && x.SiteID == SiteID
                        && (columnSearch[1] == null || (x.m_ServiceRate_i18n != null && string.Join("", x.m_ServiceRate_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)).ToLower().Contains(columnSearch[1].ToLower())))
                        && (columnSearch[2] == null || (x.IndexingRequire != null && x.IndexingRequire.ToString() == columnSearch[2]))
                        && (columnSearch[3] == null || (x.CurrencyCode != null && x.CurrencyCode.ToLower().Contains(columnSearch[3].ToLower())))
                        && (columnSearch[4] == null || (x.PublicWeekendNetPrice != null && x.PublicWeekendNetPrice.Value.ToString() == columnSearch[4]))
                        && (columnSearch[5] == null || x.PublicNetPrice.ToString() == columnSearch[5])
                        && (columnSearch[6] == null || (x.IncludedTaxes != null && x.IncludedTaxes.ToString() == columnSearch[6]))
                        && (columnSearch[7] == null || (x.SortIndex != null && x.SortIndex.Value.ToString() == columnSearch[7]))
                        && (columnSearch[8] == null || (x.NotifyQueryDR != null && x.NotifyQueryDR.ToLower().Contains(columnSearch[8].ToLower())))
                        && (columnSearch[9] == null || (x.PoolUnit != null && x.PoolUnit.ToLower().Contains(columnSearch[9].ToLower())))
                        && (columnSearch[10] == null || (x.DisplayObject != null && x.DisplayObject.ToLower().Contains(columnSearch[10].ToLower())))
                        && (columnSearch[11] == null || (x.DayOfWeek != null && x.DayOfWeek.ToLower().Contains(columnSearch[11].ToLower())))
                        && (columnSearch[12] == null || (x.EndDate.ToString("dd/MM/yyyy").Contains(columnSearch[12])))
                        && (columnSearch[13] == null || (x.StartDate.ToString("dd/MM/yyyy").Contains(columnSearch[13])))
                        && (columnSearch[14] == null || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[14].ToLower())))
                        && (columnSearch[15] == null || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[15])))
                        && (columnSearch[16] == null || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[16].ToLower())))
                        && (columnSearch[17] == null || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[17]))))
                        .Select(x => new ezServiceRate()
                        {
                            ID = x.ID,
                            Title = string.Join("", x.m_ServiceRate_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)),
                            IndexingRequire = x.IndexingRequire,
                            PriceFrom = x.PriceFrom,
                            CurrencyCode = x.CurrencyCode,
                            PublicWeekendNetPrice = x.PublicWeekendNetPrice,
                            PublicNetPrice = x.PublicNetPrice,
                            IncludedTaxes = x.IncludedTaxes,
                            SortIndex = x.SortIndex,
                            NotifyQueryDR = x.NotifyQueryDR,
                            PoolUnit = x.PoolUnit,
                            DisplayObject = x.DisplayObject,
                            DayOfWeek = x.DayOfWeek,
                            EndDate = x.EndDate,
                            StartDate = x.StartDate,
                            CreatedBy = x.CreatedBy,
                            CreatedDate = x.CreatedDate,
                            UpdatedBy = x.UpdatedBy,
                            UpdatedDate = x.UpdatedDate
                        }).AsQueryable().SortBy(param.SortOrder).ToList();
                }
                else
                {
                    // Only the exact text "true" selects inactive rates. Any other non-empty
                    // Para0, such as "false" or "abc", selects active ones.
                    bool inactive = false;
                    if (param.Para0 == "true")
                    {
                        inactive = true;
                    }

                    // Same filter and projection as the branch above, with the added condition
                    // that Inactive equals the flag chosen from Para0.
                    _listData = db.m_ServiceRate.AsEnumerable().Where(x => x.IsDelete == false && x.Inactive == inactive && x.SiteID == SiteID
                       && (columnSearch[1] == null || (x.m_ServiceRate_i18n != null && string.Join("", x.m_ServiceRate_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)).ToLower().Contains(columnSearch[1].ToLower())))
                       && (columnSearch[2] == null || (x.IndexingRequire != null && x.IndexingRequire.ToString() == columnSearch[2]))
                       && (columnSearch[3] == null || (x.CurrencyCode != null && x.CurrencyCode.ToLower().Contains(columnSearch[3].ToLower())))
                       && (columnSearch[4] == null || (x.PublicWeekendNetPrice != null && x.PublicWeekendNetPrice.Value.ToString() == columnSearch[4]))
                       && (columnSearch[5] == null || x.PublicNetPrice.ToString() == columnSearch[5])
                       && (columnSearch[6] == null || (x.IncludedTaxes != null && x.IncludedTaxes.ToString() == columnSearch[6]))
                       && (columnSearch[7] == null || (x.SortIndex != null && x.SortIndex.Value.ToString() == columnSearch[7]))
                       && (columnSearch[8] == null || (x.NotifyQueryDR != null && x.NotifyQueryDR.ToLower().Contains(columnSearch[8].ToLower())))
                       && (columnSearch[9] == null || (x.PoolUnit != null && x.PoolUnit.ToLower().Contains(columnSearch[9].ToLower())))
                       && (columnSearch[10] == null || (x.DisplayObject != null && x.DisplayObject.ToLower().Contains(columnSearch[10].ToLower())))
                       && (columnSearch[11] == null || (x.DayOfWeek != null && x.DayOfWeek.ToLower().Contains(columnSearch[11].ToLower())))
                       && (columnSearch[12] == null || (x.EndDate.ToString("dd/MM/yyyy").Contains(columnSearch[12])))
                       && (columnSearch[13] == null || (x.StartDate.ToString("dd/MM/yyyy").Contains(columnSearch[13])))
                       && (columnSearch[14] == null || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[14].ToLower())))
                       && (columnSearch[15] == null || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[15])))
                       && (columnSearch[16] == null || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[16].ToLower())))
                       && (columnSearch[17] == null || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[17]))))
                       .Select(x => new ezServiceRate()
                       {
                           ID = x.ID,
                           Title = string.Join("", x.m_ServiceRate_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)),
                           IndexingRequire = x.IndexingRequire,
                           PriceFrom = x.PriceFrom,
                           CurrencyCode = x.CurrencyCode,
                           PublicWeekendNetPrice = x.PublicWeekendNetPrice,
                           PublicNetPrice = x.PublicNetPrice,
                           IncludedTaxes = x.IncludedTaxes,
                           SortIndex = x.SortIndex,
                           NotifyQueryDR = x.NotifyQueryDR,
                           PoolUnit = x.PoolUnit,
                           DisplayObject = x.DisplayObject,
                           DayOfWeek = x.DayOfWeek,
                           EndDate = x.EndDate,
                           StartDate = x.StartDate,
                           CreatedBy = x.CreatedBy,
                           CreatedDate = x.CreatedDate,
                           UpdatedBy = x.UpdatedBy,
                           UpdatedDate = x.UpdatedDate
                       }).AsQueryable().SortBy(param.SortOrder).ToList();

                }
                // paging
                var _listResult = new DTResult<ezServiceRate>
                {
                    draw = param.Draw,
                    data = _listData.Skip(param.Start).Take(param.Length).ToList(),
                    recordsFiltered = _listData.Count(),
                    recordsTotal = _listData.Count()
                };

                // By this point the result holds one page, Skip(Start).Take(Length), of the sorted
                // list. recordsFiltered and recordsTotal are both the count after filtering. For
                // example, 42 matches with Start 20 and Length 10 returns rows 21 to 30 and
                // reports 42 for both counts.
                JsonResult result = Json(_listResult);
                // The serializer's default size limit is lifted so that a large page does not fail
                // to serialize.
                result.MaxJsonLength = int.MaxValue;

                return result;
            }

            catch (Exception ex)
            {

                // The reply keeps the normal JSON status and carries only the exception message
                // under "error", without the draw/data fields the grid expects.
                return Json(new { error = ex.Message });
            }
        }
        //
        //Export
        //
        [HttpGet]
        public FileContentResult Export(string data)
        {
            // Builds an .xlsx of the same filtered and sorted rows the grid shows, without paging.
            // The grid's parameters arrive as a JSON string in the query string. Unlike
            // DataHandler, this action treats an empty string, not null, as "no filter" for a
            // column.
            NameValueCollection structure = ((System.Web.Security.FormsIdentity)System.Web.HttpContext.Current.User.Identity).Ticket.GetStructuredUserData();
            Guid SiteID = Guid.Parse(structure["Site"]);

            // Every backslash is removed and outer double quotes are trimmed, so a twice-encoded
            // value such as "{\"Para0\":\"true\"}" becomes {"Para0":"true"} before deserializing.
            // Backslashes inside search values are removed as well.
            data = data.Replace(@"\", string.Empty).Trim('"');
            DTParameters param = JsonConvert.DeserializeObject<DTParameters>(data);
            var columnSearch = new List<string>();
            foreach (var item in param.Columns)
            {
                columnSearch.Add(item.Search.Value);
            }
            // An empty Para0 exports both active and inactive rates, which mirrors the grid
            // handler.
            if (string.IsNullOrEmpty(param.Para0))
            {
                // The in-memory filter and projection match DataHandler column for column. Only
                // the "no filter" sentinel is different, so the exported file follows the grid's
                // column numbering.
                var query = db.m_ServiceRate.AsEnumerable().Where(x => x.IsDelete == false && x.SiteID == SiteID
                     && (columnSearch[1] == "" || (x.m_ServiceRate_i18n != null && string.Join("", x.m_ServiceRate_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)).ToLower().Contains(columnSearch[1].ToLower())))
                     && (columnSearch[2] == "" || (x.IndexingRequire != null && x.IndexingRequire.ToString() == columnSearch[2]))
                     && (columnSearch[3] == "" || (x.CurrencyCode != null && x.CurrencyCode.ToLower().Contains(columnSearch[3].ToLower())))
                     && (columnSearch[4] == "" || (x.PublicWeekendNetPrice != null && x.PublicWeekendNetPrice.Value.ToString() == columnSearch[4]))
                     && (columnSearch[5] == "" || x.PublicNetPrice.ToString() == columnSearch[5])
                     && (columnSearch[6] == "" || (x.IncludedTaxes != null && x.IncludedTaxes.ToString() == columnSearch[6]))
                     && (columnSearch[7] == "" || (x.SortIndex != null && x.SortIndex.Value.ToString() == columnSearch[7]))
                     && (columnSearch[8] == "" || (x.NotifyQueryDR != null && x.NotifyQueryDR.ToLower().Contains(columnSearch[8].ToLower())))
                     && (columnSearch[9] == "" || (x.PoolUnit != null && x.PoolUnit.ToLower().Contains(columnSearch[9].ToLower())))
                     && (columnSearch[10] == "" || (x.DisplayObject != null && x.DisplayObject.ToLower().Contains(columnSearch[10].ToLower())))
                     && (columnSearch[11] == "" || (x.DayOfWeek != null && x.DayOfWeek.ToLower().Contains(columnSearch[11].ToLower())))
                     && (columnSearch[12] == "" || (x.EndDate.ToString("dd/MM/yyyy").Contains(columnSearch[12])))
                     && (columnSearch[13] == "" || (x.StartDate.ToString("dd/MM/yyyy").Contains(columnSearch[13])))
                     && (columnSearch[14] == "" || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[14].ToLower())))
                     && (columnSearch[15] == "" || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[15])))
                     && (columnSearch[16] == "" || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[16].ToLower())))
                     && (columnSearch[17] == "" || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[17]))))
                     .Select(x => new ezServiceRate()
                     {
                         ID = x.ID,
                         Title = string.Join("", x.m_ServiceRate_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)),
                         IndexingRequire = x.IndexingRequire,
                         PriceFrom = x.PriceFrom,
                         CurrencyCode = x.CurrencyCode,
                         PublicWeekendNetPrice = x.PublicWeekendNetPrice,
                         PublicNetPrice = x.PublicNetPrice,
                         IncludedTaxes = x.IncludedTaxes,
                         SortIndex = x.SortIndex,
                         NotifyQueryDR = x.NotifyQueryDR,
                         PoolUnit = x.PoolUnit,
                         DisplayObject = x.DisplayObject,
                         DayOfWeek = x.DayOfWeek,
                         EndDate = x.EndDate,
                         StartDate = x.StartDate,
                         CreatedBy = x.CreatedBy,
                         CreatedDate = x.CreatedDate,
                         UpdatedBy = x.UpdatedBy,
                         UpdatedDate = x.UpdatedDate
                     }).AsQueryable().SortBy(param.SortOrder).ToList();
                // The byte array is filled inside the using block, because the package cannot be
                // read after it is disposed.
                byte[] _result = null;
                using (ExcelPackage package = new ExcelPackage())
                {
                    ExcelWorksheet workSheet = package.Workbook.Worksheets.Add("Sheet1");
                    // LoadFromCollection with headers on writes the property names of
                    // ezServiceRate in row 1 and one object per row from row 2, so the column set
                    // follows that class's public properties.
                    workSheet.Cells[1, 1].LoadFromCollection(query, true);
                    _result = package.GetAsByteArray();
                }
                string excelName = $"ExportData.xlsx";
                // The content type marks the bytes as an Office Open XML workbook. The download
                // name is always ExportData.xlsx.
                return File(_result, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", excelName);
            }
            else
            {
                // Here the inactive flag is compared inline with Para0 == "true", which has the
                // same effect as the local flag in DataHandler.
                var query = db.m_ServiceRate.AsEnumerable().Where(x => x.IsDelete == false && x.Inactive == (param.Para0 == "true") && x.SiteID == SiteID
                  && (columnSearch[1] == "" || (x.m_ServiceRate_i18n != null && string.Join("", x.m_ServiceRate_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)).ToLower().Contains(columnSearch[1].ToLower())))
                  && (columnSearch[2] == "" || (x.IndexingRequire != null && x.IndexingRequire.ToString() == columnSearch[2]))
                  && (columnSearch[3] == "" || (x.CurrencyCode != null && x.CurrencyCode.ToLower().Contains(columnSearch[3].ToLower())))
                  && (columnSearch[4] == "" || (x.PublicWeekendNetPrice != null && x.PublicWeekendNetPrice.Value.ToString() == columnSearch[4]))
                  && (columnSearch[5] == "" || x.PublicNetPrice.ToString() == columnSearch[5])
                  && (columnSearch[6] == "" || (x.IncludedTaxes != null && x.IncludedTaxes.ToString() == columnSearch[6]))
                  && (columnSearch[7] == "" || (x.SortIndex != null && x.SortIndex.Value.ToString() == columnSearch[7]))
                  && (columnSearch[8] == "" || (x.NotifyQueryDR != null && x.NotifyQueryDR.ToLower().Contains(columnSearch[8].ToLower())))
                  && (columnSearch[9] == "" || (x.PoolUnit != null && x.PoolUnit.ToLower().Contains(columnSearch[9].ToLower())))
                  && (columnSearch[10] == "" || (x.DisplayObject != null && x.DisplayObject.ToLower().Contains(columnSearch[10].ToLower())))
                  && (columnSearch[11] == "" || (x.DayOfWeek != null && x.DayOfWeek.ToLower().Contains(columnSearch[11].ToLower())))
                  && (columnSearch[12] == "" || (x.EndDate.ToString("dd/MM/yyyy").Contains(columnSearch[12])))
                  && (columnSearch[13] == "" || (x.StartDate.ToString("dd/MM/yyyy").Contains(columnSearch[13])))
                  && (columnSearch[14] == "" || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[14].ToLower())))
                  && (columnSearch[15] == "" || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[15])))
                  && (columnSearch[16] == "" || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[16].ToLower())))
                  && (columnSearch[17] == "" || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[17]))))
                  .Select(x => new ezServiceRate()
                  {
                      ID = x.ID,
                      Title = string.Join("", x.m_ServiceRate_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)),
                      IndexingRequire = x.IndexingRequire,
                      PriceFrom = x.PriceFrom,
                      CurrencyCode = x.CurrencyCode,
                      PublicWeekendNetPrice = x.PublicWeekendNetPrice,
                      PublicNetPrice = x.PublicNetPrice,
                      IncludedTaxes = x.IncludedTaxes,
                      SortIndex = x.SortIndex,
                      NotifyQueryDR = x.NotifyQueryDR,
                      PoolUnit = x.PoolUnit,
                      DisplayObject = x.DisplayObject,
                      DayOfWeek = x.DayOfWeek,
                      EndDate = x.EndDate,
                      StartDate = x.StartDate,
                      CreatedBy = x.CreatedBy,
                      CreatedDate = x.CreatedDate,
                      UpdatedBy = x.UpdatedBy,
                      UpdatedDate = x.UpdatedDate
                  }).AsQueryable().SortBy(param.SortOrder).ToList();
                byte[] _result = null;
                using (ExcelPackage package = new ExcelPackage())
                {
                    ExcelWorksheet workSheet = package.Workbook.Worksheets.Add("Sheet1");
                    workSheet.Cells[1, 1].LoadFromCollection(query, true);
                    _result = package.GetAsByteArray();
                }
                string excelName = $"ExportData.xlsx";
                // The file name and content type match the other branch, so the client cannot tell
                // from the download which branch ran.
                return File(_result, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", excelName);
            }
        }
        //
        //Get Service
        //
        public ActionResult GetServicePackageEditor()
        {
            // Returns a blank package-line editor for the Create/Edit forms to add another service
            // line. It also refreshes the service drop-down with the same filter those forms use.
            NameValueCollection structure = ((System.Web.Security.FormsIdentity)System.Web.HttpContext.Current.User.Identity).Ticket.GetStructuredUserData();
            Guid SiteID = Guid.Parse(structure["Site"]);

            // Offers only services of this site that are active, not deleted, have no
            // ServiceFilter, are not of type "VAT", and belong to a group of type "REVENUES" or
            // "NON REVENUES". Each entry's text is "code - vi title", and the list is sorted on
            // that combined text. The sequence is lazy, so the query runs when the view enumerates
            // it.
            ViewBag.ServiceEZ = db.m_Service.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false && x.SiteID == SiteID
                && x.ServiceFilter == null && x.ServiceType != "VAT" && (x.m_ServiceGroup.Type == "REVENUES" || x.m_ServiceGroup.Type == "NON REVENUES"))
                .Select(x => new ezService()
                {
                    ID = x.ID,
                    ServiceCode = x.ServiceCode + " - " + string.Join("", x.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title))
                }).OrderBy(x => x.ServiceCode);

            // A new, empty ServicePackageModel has no ID. The Edit POST action treats a line
            // without an ID as a package to insert.
            return PartialView("Editors/_ServicePackageEditor", new WebsiteProject.Models.Editors.ServicePackageModel());
        }
        //
        // GET: /m_ServiceRate/Details/5
        public ActionResult Details(Guid? id)
        {
            // A missing id is answered with 400 Bad Request, while an unknown id gets 404 from the
            // check below.
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            // Find looks the rate up by primary key only. Its IsDelete flag and site are not
            // checked, so a soft-deleted rate still shows.
            m_ServiceRate m_ServiceRate = db.m_ServiceRate.Find(id);
            if (m_ServiceRate == null)
            {
                return HttpNotFound();
            }
            return View(m_ServiceRate);
        }

        // GET: /m_ServiceRate/Import
        public ActionResult Import()
        {
            // Shows the upload form. The upload itself is handled by the POST overload.
            return View();
        }

        // POST: /m_ServiceRate/Import
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Import(HttpPostedFileBase excelFile)
        {
            // With no uploaded file the user goes back to the list, with no message.
            if (excelFile == null)
            {
                return RedirectToAction("Index");
            }
            // Each data row of the first sheet becomes one rate, one package line and one daily
            // row per date. Column index 0 holds the service code, 3 the site code, 27 the price,
            // and 28 and 29 the start and end dates as dd/MM/yyyy text. A sheet therefore needs at
            // least 30 columns.
            object[,] _dataArray = null;
            var currCol = 0;
            var currRow = 0;
            using (var package = new ExcelPackage(excelFile.InputStream))
            {
                // Only the first worksheet is read. Any other sheets are ignored.
                var currentSheet = package.Workbook.Worksheets.First();
                currCol = currentSheet.Dimension.End.Column;
                currRow = currentSheet.Dimension.End.Row;
                // The array allocated here is replaced at once by the sheet's own value array.
                // Only the dimensions read above set how many rows are processed.
                _dataArray = new object[currRow, currCol];
                _dataArray = currentSheet.Cells.Value as object[,];

                // The loop starts at index 1 so that the header row at index 0 is skipped, and it
                // stops before currRow.
                for (int i = 1; i < currRow; i++)
                {
                    // ToString on an empty cell throws NullReferenceException, and nothing in this
                    // action catches it. The same applies to the site cell below.
                    var serviceCode = _dataArray[i, 0].ToString();
                    var serviceSite = _dataArray[i, 3].ToString();
                    decimal publicNetPrice = Convert.ToDecimal(_dataArray[i, 27]);
                    // The date must be text in the exact form dd/MM/yyyy, such as "05/03/2024". A
                    // cell stored as an Excel date, or any other text, makes ParseExact throw.
                    DateTime startDate = DateTime.ParseExact(_dataArray[i, 28].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                    DateTime endDate = DateTime.ParseExact(_dataArray[i, 29].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                    // The current site is read again for every row from the authentication ticket.
                    NameValueCollection structure = ((System.Web.Security.FormsIdentity)System.Web.HttpContext.Current.User.Identity).Ticket.GetStructuredUserData();
                    Guid siteId = Guid.Parse(structure["Site"]);

                    // The site code is uppercased so that the comparison below ignores case.
                    var siteCode = db.m_Site.Find(siteId).SiteCode.ToUpper();

                    // A row naming another site ends the import at that row and redirects. Rows
                    // processed before it remain saved, because every step below calls SaveChanges
                    // as it goes.
                    if (serviceSite.ToUpper() != siteCode)
                    {
                        return RedirectToAction("Index");
                    }

                    // Looks up, in memory, a service whose code equals the trimmed cell text and
                    // whose site code matches case-insensitively. Rows with no such service are
                    // skipped silently.
                    m_Service service = db.m_Service.AsEnumerable().FirstOrDefault(x => x.ServiceCode == serviceCode.Trim() && x.m_Site.SiteCode.ToUpper() == serviceSite.ToUpper());

                    if (service != null)
                    {
                        #region Tạo service rate
                        // The rate's ID is generated here so that the translations, package line
                        // and daily rows below can reference it.
                        Guid serviceRateId = Guid.NewGuid();

                        var serviceRate = new m_ServiceRate();
                        serviceRate.ID = serviceRateId;
                        // An imported rate always gets currency "VND", taxes included, the same
                        // price for weekdays and weekends, and all seven days. Only the price and
                        // the dates come from the sheet.
                        serviceRate.CurrencyCode = "VND";
                        serviceRate.IncludedTaxes = true;
                        serviceRate.SiteID = siteId;
                        serviceRate.StartDate = startDate;
                        serviceRate.EndDate = endDate;
                        serviceRate.PublicNetPrice = publicNetPrice;
                        serviceRate.PublicWeekendNetPrice = publicNetPrice;
                        serviceRate.DayOfWeek = "MON, TUE, WED, THU, FRI, SAT, SUN";

                        serviceRate.Inactive = false;
                        serviceRate.IsDelete = false;
                        serviceRate.CreatedDate = DateTime.Now;
                        serviceRate.CreatedBy = HttpContext.User.Identity.Name;

                        // The rate is saved before its children, so the rows below that reference
                        // its ID are inserted after it exists.
                        db.m_ServiceRate.Add(serviceRate);
                        db.SaveChanges();

                        #endregion
                        #region Tạo service rate i18n

                        // Each translation of the matched service is copied to the new rate, with
                        // null titles and descriptions stored as empty strings.
                        foreach (var item in service.m_Service_i18n)
                        {
                            db.m_ServiceRate_i18n.Add(new m_ServiceRate_i18n()
                            {
                                ID = Guid.NewGuid(),
                                IsDelete = false,
                                LangCode = item.LangCode,
                                ServiceRateID = serviceRateId,
                                Title = item.Title ?? "",
                                Description = item.Description ?? ""
                            });
                        }
                        db.SaveChanges();
                        #endregion
                        #region Tạo service package
                        // A single line of quantity 1 priced at the rate's price, so the package
                        // total equals PublicNetPrice, which is the rule Create enforces.
                        var servicePackage = new m_ServicePackage();
                        servicePackage.ID = Guid.NewGuid();
                        servicePackage.ServiceID = service.ID;
                        servicePackage.ServiceRateID = serviceRateId;
                        servicePackage.UnitPrice = publicNetPrice;
                        servicePackage.UnitQuantity = 1;
                        servicePackage.Inactive = false;
                        servicePackage.CreatedDate = DateTime.Now;
                        servicePackage.IsDelete = false;
                        servicePackage.CreatedBy = HttpContext.User.Identity.Name;

                        db.m_ServicePackage.Add(servicePackage);
                        db.SaveChanges();
                        #endregion

                        #region Create Daily

                        // One daily row for every calendar date from start to end inclusive. For
                        // example, 01/03 to 03/03 gives three rows. Unlike Create, this loop does
                        // not consult the chosen days or the site's weekend setting, and each row
                        // costs its own SaveChanges.
                        for (DateTime start = serviceRate.StartDate; start <= serviceRate.EndDate; start = start.AddDays(1))
                        {
                            var model = new m_ServiceRateDaily();
                            model.ID = Guid.NewGuid();
                            model.ApplyDate = start;
                            model.IncludeTaxes = true;
                            model.NetPrice = serviceRate.PublicNetPrice;
                            model.SellPrice = serviceRate.PublicNetPrice;
                            model.ServiceRateID = serviceRate.ID;
                            model.StopPromotion = false;
                            model.StopSell = false;

                            model.Inactive = false;
                            model.CreatedDate = DateTime.Now;
                            model.IsDelete = false;
                            model.CreatedBy = HttpContext.User.Identity.Name;

                            db.m_ServiceRateDaily.Add(model);
                            db.SaveChanges();
                        }
                        #endregion
                    }
                }
            }
            // Reached after every row has been processed, or at once when the sheet has a single
            // row, which the loop skips as the header.
            return RedirectToAction("Index");
        }

        //
        // GET: /m_ServiceRate/Create
        public ActionResult Create()
        {
            // Prepares an empty form. The model carries one blank translation per active language,
            // ordered by when each language was created, so the view renders an input group for
            // each.
            NameValueCollection structure = ((System.Web.Security.FormsIdentity)System.Web.HttpContext.Current.User.Identity).Ticket.GetStructuredUserData();
            Guid SiteID = Guid.Parse(structure["Site"]);

            var listLang = db.m_Language.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.CreatedDate)
                       .Select(x =>
                          new ezServiceRate_i18n
                          {
                              LangCode = x.LangCode
                          }
                       ).ToList();
            var model = new ezServiceRate
            {
                ServiceRateLang = listLang
            };
            // The dates travel as separate dd/MM/yyyy strings instead of model properties. The
            // POST action parses StartDateStr and EndDateStr itself.
            ViewBag.StartDateStr = "";
            ViewBag.EndDateStr = "";
            ViewBag.CurrencyCode = new SelectList(db.m_Currency.Where(x => x.Inactive == false && x.IsDelete == false), "CurrencyCode", "CurrencyCode");
            // DAY_OF_WEEK is read as tuples, with Item1 as the posted value and Item2 as the
            // visible text. Item1 values come back in the DaysOfWeek array.
            ViewBag.DayOfWeekList = new MultiSelectList(CommonData.DAY_OF_WEEK, "Item1", "Item2");
            // Same service filter and "code - vi title" text as GetServicePackageEditor, so the
            // package lines offer the same services.
            ViewBag.ServiceEZ = db.m_Service.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false && x.SiteID == SiteID
                && x.ServiceFilter == null && x.ServiceType != "VAT" && (x.m_ServiceGroup.Type == "REVENUES" || x.m_ServiceGroup.Type == "NON REVENUES"))
                .Select(x => new ezService()
                {
                    ID = x.ID,
                    ServiceCode = x.ServiceCode + " - " + string.Join("", x.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title))
                }).OrderBy(x => x.ServiceCode);

            return View(model);
        }


        // POST: /m_ServiceRate/Create
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(WebsiteProject.Models.ezServiceRate ezServiceRate, string StartDateStr, string EndDateStr, string[] DaysOfWeek, HttpPostedFileBase ImageProperties)
        {
            // Validates the posted rate, and only when ModelState stays valid does it write the
            // rate, its translations, its package lines and its daily rows, in that order. On any
            // error, the form is rebuilt with the values the user entered.
            NameValueCollection structure = ((System.Web.Security.FormsIdentity)System.Web.HttpContext.Current.User.Identity).Ticket.GetStructuredUserData();
            Guid siteID = Guid.Parse(structure["Site"]);

            // The resize targets come from system configuration. When a key is absent, 300 is used
            // for that side, and a value that is not numeric makes Convert.ToInt32 throw during
            // the upload.
            var configWidth = db.m_SystemConfig.FirstOrDefault(x => x.ConfigKey == "IMAGE_WIDTH");
            var configHeight = db.m_SystemConfig.FirstOrDefault(x => x.ConfigKey == "IMAGE_HEIGHT");


            // The entity is built from the posted view model through ForceType. The ID, site,
            // audit fields, dates and days that are set further down overwrite what it carries.
            var m_ServiceRate = ezServiceRate.ForceType<m_ServiceRate>();

            // A null sort index is allowed. Only a negative value is rejected.
            if (ezServiceRate.SortIndex != null && ezServiceRate.SortIndex < 0)
            {
                ModelState.AddModelError("", "Chỉ số sắp xếp phải >= 0");
            }

            // At least one package line is required. The date and price checks in the else branch
            // run only when lines exist, so an empty form reports this error alone.
            if (ezServiceRate.Details == null || ezServiceRate.Details.Count() == 0)
            {
                ModelState.AddModelError("", "Bạn cần chọn ít nhất 01 service đi kèm.");
            }
            else
            {
                try
                {
                    // A blank date string leaves that date as ForceType produced it. A malformed
                    // one throws, and the catch below reports the required dd/MM/yyyy format.
                    if (!string.IsNullOrWhiteSpace(StartDateStr))
                    {
                        m_ServiceRate.StartDate = DateTime.ParseExact(StartDateStr, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                    }
                    if (!string.IsNullOrWhiteSpace(EndDateStr))
                    {
                        m_ServiceRate.EndDate = DateTime.ParseExact(EndDateStr, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                    }

                    // Equal start and end dates pass this check, which gives a rate that covers
                    // one day.
                    if (m_ServiceRate.StartDate > m_ServiceRate.EndDate)
                    {
                        ModelState.AddModelError("", "Start date phải nhỏ hơn hoặc bằng End date");
                    }
                }
                catch
                {
                    ModelState.AddModelError("", "StartDate/EndDate phải theo format dd/MM/yyyy");
                }

                // The lines must add up exactly to the rate price. For example, lines of 100000 ×
                // 2 and 50000 × 1 total 250000, so PublicNetPrice must be 250000. A line missing
                // its price or quantity makes .Value throw, and nothing here catches it.
                decimal totalUnitPrice = default(decimal);
                foreach (var item in ezServiceRate.Details)
                {
                    totalUnitPrice += (item.UnitPrice.Value * (decimal)item.UnitQuantity.Value);
                }
                if (totalUnitPrice != ezServiceRate.PublicNetPrice)
                {
                    ModelState.AddModelError("", "Tổng giá Service Package phải bằng giá Service Rate");
                }
            }

            // When no day checkbox is ticked, the browser posts nothing and the binder leaves the
            // array null.
            if (DaysOfWeek == null)
            {
                ModelState.AddModelError("", "Phải chọn DayOfWeek");
            }



            // Every check above only adds to ModelState, so the user sees all failures together on
            // one redisplay.
            if (ModelState.IsValid)
            {
                #region Update Service Rate

                // The chosen values are joined with ", ", for example "MON, SAT". Edit GET splits
                // on that exact separator to preselect the days, so the two must stay in step.
                m_ServiceRate.DayOfWeek = string.Join(", ", DaysOfWeek);
                m_ServiceRate.ID = Guid.NewGuid();
                m_ServiceRate.Inactive = false;
                m_ServiceRate.SiteID = siteID;
                m_ServiceRate.CreatedDate = DateTime.Now;
                m_ServiceRate.IsDelete = false;
                m_ServiceRate.CreatedBy = HttpContext.User.Identity.Name;

                // Without an upload, Image and ImageType keep whatever ForceType produced.
                if (ImageProperties != null)
                {
                    using (var ms = new MemoryStream())
                    {
                        // validateImageData is true, so a file that is not an image throws
                        // ArgumentException here.
                        Image img = Image.FromStream(ImageProperties.InputStream, true, true);
                        // The image is resized by CommonAction.FixedSize to the configured height
                        // and width and saved in the format of the uploaded file.
                        CommonAction.FixedSize(img, configHeight == null ? 300 : Convert.ToInt32(configHeight.ConfigValue), configWidth == null ? 300 : Convert.ToInt32(configWidth.ConfigValue), false).Save(ms, img.RawFormat);
                        m_ServiceRate.Image = ms.GetBuffer();
                        // ImageType holds a data-URI prefix such as "data:image/png;base64", which
                        // a view can join with the Base64 text of Image.
                        m_ServiceRate.ImageType = String.Format("data:{0};base64", ImageProperties.ContentType);
                    }
                }


                // The parent rate is saved first so that the translation, package and daily rows
                // can reference its ID.
                db.m_ServiceRate.Add(m_ServiceRate);
                db.SaveChanges();

                #endregion
                #region Update Service Rate i18n
                // One translation row is saved per posted language. Unlike Import, a null title or
                // description is stored as null.
                foreach (var item in ezServiceRate.ServiceRateLang)
                {

                    var newLang = new m_ServiceRate_i18n();

                    newLang.ID = Guid.NewGuid();
                    newLang.IsDelete = false;
                    newLang.ServiceRateID = m_ServiceRate.ID;
                    newLang.LangCode = item.LangCode;
                    newLang.Title = item.Title;
                    newLang.Description = item.Description;



                    db.m_ServiceRate_i18n.Add(newLang);
                    db.SaveChanges();


                }
                #endregion

                #region Update Service Package

                // Each posted line becomes a package row linked to the new rate, keeping the price
                // and quantity the user entered.
                foreach (var item in ezServiceRate.Details)
                {
                    var model = new m_ServicePackage();
                    model.ID = Guid.NewGuid();
                    model.ServiceID = item.ServiceID;
                    model.ServiceRateID = m_ServiceRate.ID;
                    model.UnitPrice = item.UnitPrice;
                    model.UnitQuantity = item.UnitQuantity;
                    model.Inactive = false;
                    model.CreatedDate = DateTime.Now;
                    model.IsDelete = false;
                    model.CreatedBy = HttpContext.User.Identity.Name;

                    db.m_ServicePackage.Add(model);
                    db.SaveChanges();
                }
                #endregion


                #region Update Daily

                // Validation has already required at least one line, so this guard always passes
                // on this path.
                if (ezServiceRate.Details != null)
                {
                    // The site's settings may be missing. The weekend text then defaults to empty
                    // below, and no date counts as a weekend.
                    var siteSettings = db.m_Site.FirstOrDefault(x => x.ID == m_ServiceRate.SiteID).m_SiteSetting;

                    // Walks every calendar date of the range inclusively, one day at a time.
                    for (DateTime start = m_ServiceRate.StartDate; start <= m_ServiceRate.EndDate; start = start.AddDays(1))
                    {
                        // The dictionary maps .NET's DayOfWeek to the value format used in the
                        // posted DaysOfWeek array. Only dates whose value was chosen get a daily
                        // row.
                        var dow = CommonData.DAY_OF_WEEK_DICTIONARY[start.DayOfWeek];
                        string weekend = siteSettings?.Weekend ?? "";

                        var model = new m_ServiceRateDaily();
                        model.ID = Guid.NewGuid();

                        if (DaysOfWeek.Contains(dow))
                        {
                            // Update m_ServiceRateDaily
                            model.ApplyDate = start;
                            model.IncludeTaxes = m_ServiceRate.IncludedTaxes ?? false;
                            // The weekend price applies only when the rate has exactly one package
                            // line. The weekend test is a substring check on the site's Weekend
                            // text. For example, with Weekend "SAT, SUN", a Saturday gets
                            // PublicWeekendNetPrice, or PublicNetPrice when no weekend price is
                            // set.
                            if (ezServiceRate.Details.Count() == 1)
                            {
                                if (weekend.Contains(dow))
                                {// giá cuối tuần
                                    model.NetPrice = m_ServiceRate.PublicWeekendNetPrice ?? m_ServiceRate.PublicNetPrice;
                                    model.SellPrice = m_ServiceRate.PublicWeekendNetPrice ?? m_ServiceRate.PublicNetPrice;
                                }
                                else
                                {
                                    model.NetPrice = m_ServiceRate.PublicNetPrice;
                                    model.SellPrice = m_ServiceRate.PublicNetPrice;
                                }
                            }
                            else if (ezServiceRate.Details.Count() > 1)
                            {
                                // With two or more package lines, every chosen date gets
                                // PublicNetPrice, weekend or not.
                                model.NetPrice = m_ServiceRate.PublicNetPrice;
                                model.SellPrice = m_ServiceRate.PublicNetPrice;
                            }
                            // New daily rows start open for sale and promotion. Per-day changes
                            // are made later through EditServiceRateDaily.
                            model.ServiceRateID = m_ServiceRate.ID;
                            model.StopPromotion = false;
                            model.StopSell = false;

                            model.Inactive = false;
                            model.CreatedDate = DateTime.Now;
                            model.IsDelete = false;
                            model.CreatedBy = HttpContext.User.Identity.Name;

                            db.m_ServiceRateDaily.Add(model);
                            db.SaveChanges();
                        }
                    }

                }
                #endregion

                // After every write has completed, the user returns to the rate list.
                return RedirectToAction("Index");

            }



            // The entered date strings and chosen days are echoed back so that the form keeps the
            // user's input after a validation error.
            ViewBag.StartDateStr = StartDateStr;
            ViewBag.EndDateStr = EndDateStr;
            ViewBag.DayOfWeekList = new MultiSelectList(CommonData.DAY_OF_WEEK, "Item1", "Item2", DaysOfWeek);
            // The currency list is rebuilt with the posted currency preselected.
            ViewBag.CurrencyCode = new SelectList(db.m_Currency.Where(x => x.Inactive == false && x.IsDelete == false), "CurrencyCode", "CurrencyCode", ezServiceRate.CurrencyCode);
            ViewBag.ServiceEZ = db.m_Service.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false && x.SiteID == siteID
                && x.ServiceFilter == null && x.ServiceType != "VAT" && (x.m_ServiceGroup.Type == "REVENUES" || x.m_ServiceGroup.Type == "NON REVENUES"))
                .Select(x => new ezService()
                {
                    ID = x.ID,
                    ServiceCode = x.ServiceCode + " - " + string.Join("", x.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title))
                }).OrderBy(x => x.ServiceCode);
            return View(ezServiceRate);
        }

        // GET: /m_ServiceRate/Edit/5
        public ActionResult Edit(Guid? id)
        {
            // Loads a rate into the view model, adds a blank translation for each active language
            // it lacks, and preloads its package lines and date strings for the form.
            NameValueCollection structure = ((System.Web.Security.FormsIdentity)System.Web.HttpContext.Current.User.Identity).Ticket.GetStructuredUserData();
            Guid SiteID = Guid.Parse(structure["Site"]);
            // A missing id gives 400, and an unknown id gives 404 below.
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_ServiceRate m_ServiceRate = db.m_ServiceRate.Find(id);
            if (m_ServiceRate == null)
            {
                return HttpNotFound();
            }
            // The form works on the view model copy. Edit POST reloads the entity itself and
            // copies back only selected fields.
            var model = m_ServiceRate.ForceType<ezServiceRate>();
            // The rate's existing translations keep their IDs, so a repost of the same language
            // updates that translation.
            var lang = m_ServiceRate.m_ServiceRate_i18n.Select(x => new ezServiceRate_i18n()
            {
                ID = x.ID,
                Description = x.Description,
                LangCode = x.LangCode,
                Title = x.Title,
                ServiceRateID = x.ServiceRateID
            }).ToList();
            // Languages added after the rate was created get an empty entry here, which Edit POST
            // then inserts as a new translation.
            foreach (var item in db.m_Language.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.CreatedDate).Select(x => x.LangCode))
            {
                if (lang.Count(x => x.LangCode == item) == 0)
                {
                    lang.Add(new ezServiceRate_i18n()
                    {
                        LangCode = item
                    });
                }
            }
            // Sorting by language code descending puts, for example, "vi" before "en" in the form.
            model.ServiceRateLang = lang.OrderByDescending(x => x.LangCode).ToList();

            // Existing lines carry their package ID. Edit POST uses those IDs to tell kept lines
            // from removed or new ones.
            model.Details = m_ServiceRate.m_ServicePackage.Select(x => new WebsiteProject.Models.Editors.ServicePackageModel() { ID = x.ID, ServiceRateID = x.ServiceRateID, UnitPrice = x.UnitPrice, UnitQuantity = x.UnitQuantity, ServiceID = x.ServiceID }).ToList();

            // Convert Day of Week
            ViewBag.StartDateStr = (m_ServiceRate.StartDate).ToString("dd/MM/yyyy");
            // Formatted the same way the POST action parses the dates, so an unchanged form posts
            // back valid dates.
            ViewBag.EndDateStr = (m_ServiceRate.EndDate).ToString("dd/MM/yyyy");
            ViewBag.CurrencyCode = new SelectList(db.m_Currency.Where(x => x.Inactive == false && x.IsDelete == false), "CurrencyCode", "CurrencyCode", m_ServiceRate.CurrencyCode);
            // The stored "A, B" text is split back into the values that were chosen, so those
            // checkboxes start selected.
            ViewBag.DayOfWeekList = new MultiSelectList(CommonData.DAY_OF_WEEK, "Item1", "Item2", m_ServiceRate.DayOfWeek.Split(new string[] { ", " }, StringSplitOptions.RemoveEmptyEntries));
            // The same service filter as Create, so existing and new lines offer the same choices.
            ViewBag.ServiceEZ = db.m_Service.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false && x.SiteID == SiteID
                && x.ServiceFilter == null && x.ServiceType != "VAT" && (x.m_ServiceGroup.Type == "REVENUES" || x.m_ServiceGroup.Type == "NON REVENUES"))
                .Select(x => new ezService()
                {
                    ID = x.ID,
                    ServiceCode = x.ServiceCode + " - " + string.Join("", x.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title))
                }).OrderBy(x => x.ServiceCode);

            return View(model);
        }


        // POST: /m_ServiceRate/Edit/5
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(WebsiteProject.Models.ezServiceRate m_ServiceRate, Guid id, string StartDateStr, string EndDateStr, string[] DaysOfWeek, HttpPostedFileBase ImageProperties)
        {
            // Updates an existing rate and synchronises its children. Translations are matched by
            // language, package lines by ID, and daily rows are first all deactivated and then
            // reactivated or created for each chosen date in the new range.
            NameValueCollection structure = ((System.Web.Security.FormsIdentity)System.Web.HttpContext.Current.User.Identity).Ticket.GetStructuredUserData();
            Guid SiteID = Guid.Parse(structure["Site"]);

            // Same image size settings and 300 defaults as Create.
            var configWidth = db.m_SystemConfig.FirstOrDefault(x => x.ConfigKey == "IMAGE_WIDTH");
            var configHeight = db.m_SystemConfig.FirstOrDefault(x => x.ConfigKey == "IMAGE_HEIGHT");


            // The rate must belong to the current site. A rate of another site answers 404 like
            // one that does not exist.
            var aCurrentServiceRate = db.m_ServiceRate.FirstOrDefault(x => x.ID == id && x.SiteID == SiteID);

            if (aCurrentServiceRate == null)
            {
                return HttpNotFound();
            }

            if (m_ServiceRate.SortIndex != null && m_ServiceRate.SortIndex < 0)
            {
                ModelState.AddModelError("", "Chỉ số sắp xếp phải >= 0");
            }
            try
            {
                // Parsed dates go straight onto the tracked entity. On the invalid path no
                // SaveChanges runs, so they are not persisted.
                if (!string.IsNullOrWhiteSpace(StartDateStr))
                {
                    aCurrentServiceRate.StartDate = DateTime.ParseExact(StartDateStr, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                }
                if (!string.IsNullOrWhiteSpace(EndDateStr))
                {
                    aCurrentServiceRate.EndDate = DateTime.ParseExact(EndDateStr, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                }

                // Compared on the entity, so an unchanged side keeps its stored date. For example,
                // moving only the end date to before the stored start fails here.
                if (aCurrentServiceRate.StartDate > aCurrentServiceRate.EndDate)
                {
                    ModelState.AddModelError("", "Start date phải nhỏ hơn hoặc bằng End date");
                }
            }
            catch
            {
                ModelState.AddModelError("", "StartDate/EndDate phải theo format dd/MM/yyyy");
            }


            if (DaysOfWeek == null)
            {
                ModelState.AddModelError("", "Phải chọn DayOfWeek");
            }

            // At least one line must remain. Removing every line is rejected here instead of
            // emptying the package.
            if (m_ServiceRate.Details == null || m_ServiceRate.Details.Count() == 0)
            {
                ModelState.AddModelError("", "Bạn cần chọn ít nhất 01 service đi kèm.");
            }

            // Nothing is written until every check above has passed.
            if (ModelState.IsValid)
            {
                #region Update Service Rate

                // Only these fields are copied from the form. Site, creator, ID and translations
                // are handled separately or left as stored.
                aCurrentServiceRate.IndexingRequire = m_ServiceRate.IndexingRequire;
                aCurrentServiceRate.CurrencyCode = m_ServiceRate.CurrencyCode;
                aCurrentServiceRate.PublicWeekendNetPrice = m_ServiceRate.PublicWeekendNetPrice;
                aCurrentServiceRate.PublicNetPrice = m_ServiceRate.PublicNetPrice;
                aCurrentServiceRate.IncludedTaxes = m_ServiceRate.IncludedTaxes;
                aCurrentServiceRate.SortIndex = m_ServiceRate.SortIndex;
                aCurrentServiceRate.DayOfWeek = string.Join(", ", DaysOfWeek);
                // Inactive comes from the form, so the edit page can switch the rate on or off.
                aCurrentServiceRate.Inactive = m_ServiceRate.Inactive;
                aCurrentServiceRate.UpdatedDate = DateTime.Now;
                aCurrentServiceRate.UpdatedBy = HttpContext.User.Identity.Name;
                // Without a new upload, the stored image and its type are kept.
                if (ImageProperties != null)
                {
                    using (var ms = new MemoryStream())
                    {
                        Image img = Image.FromStream(ImageProperties.InputStream, true, true);
                        CommonAction.FixedSize(img, configHeight == null ? 300 : Convert.ToInt32(configHeight.ConfigValue), configWidth == null ? 300 : Convert.ToInt32(configWidth.ConfigValue), false).Save(ms, img.RawFormat);
                        aCurrentServiceRate.Image = ms.GetBuffer();
                        aCurrentServiceRate.ImageType = String.Format("data:{0};base64", ImageProperties.ContentType);
                    }
                }
                // The rate is saved before the child updates, so its new dates and prices are
                // stored even if a later step throws.
                db.SaveChanges();

                #endregion
                #region Update Service Rate i18n
                // Translations are matched by language code. A language without a row gets one
                // inserted, and an existing row has its title and description overwritten.
                foreach (var item in m_ServiceRate.ServiceRateLang)
                {
                    var _currentLang = aCurrentServiceRate.m_ServiceRate_i18n.FirstOrDefault(x => x.LangCode == item.LangCode);
                    if (_currentLang == null)
                    {
                        var newLang = new m_ServiceRate_i18n();

                        newLang.ID = Guid.NewGuid();
                        newLang.IsDelete = false;
                        newLang.ServiceRateID = id;
                        newLang.LangCode = item.LangCode;
                        newLang.Title = item.Title;
                        newLang.Description = item.Description;



                        db.m_ServiceRate_i18n.Add(newLang);
                        db.SaveChanges();
                    }
                    else
                    {
                        _currentLang.Title = item.Title;
                        _currentLang.Description = item.Description;
                        db.SaveChanges();
                    }
                }
                #endregion

                #region Update Service Package

                // Package lines are synchronised by ID. For example, stored lines {A, B} and
                // posted lines {A, new} remove B, update A and insert the new one.
                var listOld = aCurrentServiceRate.m_ServicePackage.Select(x => x.ID).ToList();
                var listNew = m_ServiceRate.Details.Where(x => x.ID != null).Select(x => x.ID.Value);

                // The Except call enumerates the lazy listNew only now, when posted IDs are set
                // against stored ones. Removed lines are physically deleted, not flagged.
                foreach (var item in listOld.Except(listNew))
                {
                    var currentServicePackage = db.m_ServicePackage.Find(item);
                    db.m_ServicePackage.Remove(currentServicePackage);
                }
                db.SaveChanges();

                foreach (var item in m_ServiceRate.Details)
                {
                    // A posted line with an ID updates that package row. A line without one, from
                    // GetServicePackageEditor, is inserted.
                    if (item.ID != null)
                    {
                        var currentServicePackage = db.m_ServicePackage.Find(item.ID.Value);

                        currentServicePackage.ServiceID = item.ServiceID;
                        currentServicePackage.UnitPrice = item.UnitPrice;
                        currentServicePackage.UnitQuantity = item.UnitQuantity;
                        currentServicePackage.UpdatedDate = DateTime.Now;
                        currentServicePackage.UpdatedBy = HttpContext.User.Identity.Name;
                    }
                    else
                    {
                        db.m_ServicePackage.Add(new m_ServicePackage()
                        {
                            ID = Guid.NewGuid(),
                            ServiceID = item.ServiceID,
                            ServiceRateID = id,
                            UnitQuantity = item.UnitQuantity,
                            UnitPrice = item.UnitPrice,
                            Inactive = false,
                            CreatedDate = DateTime.Now,
                            IsDelete = false,
                            CreatedBy = HttpContext.User.Identity.Name
                        });
                    }


                }
                // Updates and inserts are saved together, after the removals were saved above.
                db.SaveChanges();
                #endregion


                #region Delete Daily
                // Raw SQL marks every daily row of the rate inactive. The loop below reactivates
                // the rows for chosen dates in the current range, so a date dropped from the range
                // stays inactive. For example, shrinking 1–10 to 1–5 leaves days 6 to 10 inactive.
                db.Database.ExecuteSqlCommand("Update m_ServiceRateDaily Set Inactive = 1 Where ServiceRateID = @ID", new System.Data.SqlClient.SqlParameter("@ID", id));
                #endregion

                #region Update Daily
                // Walks the saved, possibly new, date range one day at a time, the same span
                // Create covers.
                DateTime aStart = aCurrentServiceRate.StartDate;
                var siteSettings = db.m_Site.FirstOrDefault(x => x.ID == aCurrentServiceRate.SiteID).m_SiteSetting;

                while (aStart <= aCurrentServiceRate.EndDate)
                {
                    // The lookup ignores the Inactive flag, so a row deactivated just above is
                    // reused instead of duplicated.
                    var oldDaily = db.m_ServiceRateDaily.FirstOrDefault(x => x.ServiceRateID == id && x.ApplyDate == aStart);

                    if (oldDaily == null)
                    {
                        var dow = CommonData.DAY_OF_WEEK_DICTIONARY[aStart.DayOfWeek];
                        string weekend = siteSettings?.Weekend ?? "";

                        // A date on a day that was not chosen gets no new row. An existing row for
                        // such a date stays inactive from the raw SQL step.
                        if (DaysOfWeek.Contains(dow))
                        {
                            var model = new m_ServiceRateDaily();
                            model.ID = Guid.NewGuid();

                            // Update m_ServiceRateDaily
                            model.ApplyDate = aStart;
                            model.IncludeTaxes = m_ServiceRate.IncludedTaxes ?? false;
                            // The same pricing rule as Create applies. With one line, a weekend
                            // day gets the weekend price when set, and with several lines every
                            // day gets PublicNetPrice.
                            if (m_ServiceRate.Details.Count() == 1)
                            {
                                if (weekend.Contains(dow))
                                {// giá cuối tuần
                                    model.NetPrice = m_ServiceRate.PublicWeekendNetPrice ?? m_ServiceRate.PublicNetPrice;
                                    model.SellPrice = m_ServiceRate.PublicWeekendNetPrice ?? m_ServiceRate.PublicNetPrice;
                                }
                                else
                                {
                                    model.NetPrice = m_ServiceRate.PublicNetPrice;
                                    model.SellPrice = m_ServiceRate.PublicNetPrice;
                                }
                            }
                            else if (m_ServiceRate.Details.Count() > 1)
                            {
                                model.NetPrice = m_ServiceRate.PublicNetPrice;
                                model.SellPrice = m_ServiceRate.PublicNetPrice;
                            }
                            model.ServiceRateID = id;
                            model.StopPromotion = false;
                            model.StopSell = false;

                            model.Inactive = false;
                            model.CreatedDate = DateTime.Now;
                            model.IsDelete = false;
                            model.CreatedBy = HttpContext.User.Identity.Name;

                            db.m_ServiceRateDaily.Add(model);
                            db.SaveChanges();
                        }
                    }
                    else
                    {
                        var dow = CommonData.DAY_OF_WEEK_DICTIONARY[aStart.DayOfWeek];
                        string weekend = siteSettings?.Weekend ?? "";

                        // For a chosen day, the existing row is repriced and reactivated. Any
                        // manual per-day price, stop-sell or stop-promotion set through
                        // EditServiceRateDaily is overwritten here.
                        if (DaysOfWeek.Contains(dow))
                        {
                            oldDaily.IncludeTaxes = m_ServiceRate.IncludedTaxes ?? false;
                            if (m_ServiceRate.Details.Count() == 1)
                            {
                                if (weekend.Contains(dow))
                                {// giá cuối tuần
                                    oldDaily.NetPrice = m_ServiceRate.PublicWeekendNetPrice ?? m_ServiceRate.PublicNetPrice;
                                    oldDaily.SellPrice = m_ServiceRate.PublicWeekendNetPrice ?? m_ServiceRate.PublicNetPrice;
                                }
                                else
                                {
                                    oldDaily.NetPrice = m_ServiceRate.PublicNetPrice;
                                    oldDaily.SellPrice = m_ServiceRate.PublicNetPrice;
                                }
                            }
                            else if (m_ServiceRate.Details.Count() > 1)
                            {
                                oldDaily.NetPrice = m_ServiceRate.PublicNetPrice;
                                oldDaily.SellPrice = m_ServiceRate.PublicNetPrice;
                            }

                            // Stop flags are cleared along with the repricing, so a day that had
                            // been stopped opens again after the rate is edited.
                            oldDaily.StopPromotion = false;
                            oldDaily.StopSell = false;

                            oldDaily.Inactive = false;
                            oldDaily.UpdatedDate = DateTime.Now;
                            oldDaily.IsDelete = false;
                            oldDaily.UpdatedBy = HttpContext.User.Identity.Name;

                            db.SaveChanges();
                        }
                    }

                    // Moving to the next day ends the loop once the rate's end date has been
                    // processed.
                    aStart = aStart.AddDays(1);
                }
                #endregion

                return RedirectToAction("Index");
            }


            // The invalid path rebuilds the lists and echoes the posted date strings, as Create
            // does.
            ViewBag.DayOfWeekList = new MultiSelectList(CommonData.DAY_OF_WEEK, "Item1", "Item2", DaysOfWeek);
            ViewBag.CurrencyCode = new SelectList(db.m_Currency.Where(x => x.Inactive == false && x.IsDelete == false), "CurrencyCode", "CurrencyCode", m_ServiceRate.CurrencyCode);
            ViewBag.StartDateStr = StartDateStr;
            ViewBag.EndDateStr = EndDateStr;
            ViewBag.ServiceEZ = db.m_Service.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false && x.SiteID == SiteID
                && x.ServiceFilter == null && x.ServiceType != "VAT" && (x.m_ServiceGroup.Type == "REVENUES" || x.m_ServiceGroup.Type == "NON REVENUES"))
                .Select(x => new ezService()
                {
                    ID = x.ID,
                    ServiceCode = x.ServiceCode + " - " + string.Join("", x.m_Service_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title))
                }).OrderBy(x => x.ServiceCode);
            return View(m_ServiceRate);
        }


        // GET: /m_ServiceRate/ViewServiceRateDaily/5
        public ActionResult ViewServiceRateDaily(Guid? id, string state = "false")
        {
            // A missing id answers 404 here, not the 400 the other actions use.
            if (id == null)
            {
                return HttpNotFound();
            }

            // The rate ID reaches the view as Para0, which the daily grid sends back to
            // DataRateDailyHandler to scope its rows.
            ViewBag.Para0 = id;
            ViewBag.State = state;
            return View();
        }
        /// <summary>
        /// Grid handler for daily rows. It uses the same column-position search scheme as
        /// DataHandler with 14 columns and no site filter. Rows whose Inactive is true are always
        /// excluded, and a null Inactive counts as active.
        /// </summary>
        public JsonResult DataRateDailyHandler(DTParameters param)
        {
            try
            {
                // Indexes 1 to 13 are read, so the grid must send at least 14 columns.
                var columnSearch = new List<string>();
                foreach (var item in param.Columns)
                {
                    columnSearch.Add(item.Search.Value);
                }
                var _listData = new List<ezServiceRateDaily>();
                // Without Para0, daily rows of every rate are listed, excluding those whose
                // IsDelete is true. Rows with a null IsDelete are kept.
                if (param.Para0 == null)
                {
                    // The title column searches the parent rate's "vi" translations joined
                    // together, the same text the projection shows as ServiceRateTitile.
                    _listData = db.m_ServiceRateDaily.AsEnumerable().Where(x => (x.IsDelete == null || x.IsDelete == false) && x.Inactive != true
                        && (columnSearch[1] == null || (x.ServiceRateID != null && string.Join("", x.m_ServiceRate.m_ServiceRate_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)).ToLower().Contains(columnSearch[1].ToLower())))
                        && (columnSearch[2] == null || (x.ApplyDate != null && x.ApplyDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[2])))
                        && (columnSearch[3] == null || (x.IncludeTaxes.ToString() == columnSearch[3]))
                        && (columnSearch[4] == null || x.NetPrice.ToString() == columnSearch[4])
                        && (columnSearch[5] == null || x.RateType.ToString() == columnSearch[5])
                        && (columnSearch[6] == null || x.SellPrice.ToString() == columnSearch[6])
                        && (columnSearch[7] == null || x.IndexingRequire.ToString() == columnSearch[7])
                        && (columnSearch[8] == null || (x.StopSell != null && x.StopSell.ToString() == columnSearch[8]))
                        && (columnSearch[9] == null || (x.StopPromotion != null && x.StopPromotion.ToString() == columnSearch[9]))
                        && (columnSearch[10] == null || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[10].ToLower())))
                        && (columnSearch[11] == null || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[11])))
                        && (columnSearch[12] == null || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[12].ToLower())))
                        && (columnSearch[13] == null || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[13]))))
                        .Select(x => new ezServiceRateDaily()
                        {
                            ID = x.ID,
                            ServiceRateTitile = string.Join("", x.m_ServiceRate.m_ServiceRate_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)),
                            ApplyDate = x.ApplyDate,
                            IncludeTaxes = x.IncludeTaxes,
                            NetPrice = x.NetPrice,
                            RateType = x.RateType,
                            SellPrice = x.SellPrice,
                            IndexingRequire = x.IndexingRequire,
                            StopSell = x.StopSell,
                            StopPromotion = x.StopPromotion,
                            CreatedBy = x.CreatedBy,
                            CreatedDate = x.CreatedDate,
                            UpdatedBy = x.UpdatedBy,
                            UpdatedDate = x.UpdatedDate
                        }).AsQueryable().SortBy(param.SortOrder).ToList();
                }
                else
                {
                    // With Para0, only rows of that rate are listed, and here IsDelete is not
                    // checked. A Para0 that is not a GUID makes Guid.Parse throw for the first
                    // row, which the catch reports as an error.
                    _listData = db.m_ServiceRateDaily.AsEnumerable().Where(x => x.Inactive != true && x.ServiceRateID == Guid.Parse(param.Para0)
                           && (columnSearch[1] == null || (x.ServiceRateID != null && string.Join("", x.m_ServiceRate.m_ServiceRate_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)).ToLower().Contains(columnSearch[1].ToLower())))
                           && (columnSearch[2] == null || (x.ApplyDate != null && x.ApplyDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[2])))
                           && (columnSearch[3] == null || (x.IncludeTaxes.ToString() == columnSearch[3]))
                           && (columnSearch[4] == null || x.NetPrice.ToString() == columnSearch[4])
                           && (columnSearch[5] == null || x.RateType.ToString() == columnSearch[5])
                           && (columnSearch[6] == null || x.SellPrice.ToString() == columnSearch[6])
                           && (columnSearch[7] == null || x.IndexingRequire.ToString() == columnSearch[7])
                           && (columnSearch[8] == null || (x.StopSell != null && x.StopSell.ToString() == columnSearch[8]))
                           && (columnSearch[9] == null || (x.StopPromotion != null && x.StopPromotion.ToString() == columnSearch[9]))
                           && (columnSearch[10] == null || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[10].ToLower())))
                           && (columnSearch[11] == null || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[11])))
                           && (columnSearch[12] == null || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[12].ToLower())))
                           && (columnSearch[13] == null || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[13]))))
                           .Select(x => new ezServiceRateDaily()
                           {
                               ID = x.ID,
                               ServiceRateTitile = string.Join("", x.m_ServiceRate.m_ServiceRate_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)),
                               ApplyDate = x.ApplyDate,
                               IncludeTaxes = x.IncludeTaxes,
                               NetPrice = x.NetPrice,
                               RateType = x.RateType,
                               SellPrice = x.SellPrice,
                               IndexingRequire = x.IndexingRequire,
                               StopSell = x.StopSell,
                               StopPromotion = x.StopPromotion,
                               CreatedBy = x.CreatedBy,
                               CreatedDate = x.CreatedDate,
                               UpdatedBy = x.UpdatedBy,
                               UpdatedDate = x.UpdatedDate
                           }).AsQueryable().SortBy(param.SortOrder).ToList();

                }
                // paging
                var _listResult = new DTResult<ezServiceRateDaily>
                {
                    draw = param.Draw,
                    data = _listData.Skip(param.Start).Take(param.Length).ToList(),
                    recordsFiltered = _listData.Count(),
                    recordsTotal = _listData.Count()
                };

                // Paging and counts follow DataHandler, with both counts equal to the filtered
                // total.
                JsonResult result = Json(_listResult);
                // Large daily grids are allowed to serialize past the default JSON size limit, as
                // in DataHandler.
                result.MaxJsonLength = int.MaxValue;

                return result;
            }

            catch (Exception ex)
            {
                // The grid receives only the exception message, in the same error shape as
                // DataHandler.
                return Json(new { error = ex.Message });
            }
        }
        //
        //Export
        //
        [HttpGet]
        public FileContentResult ExportDaily(string data)
        {

            // Unwraps the grid parameters the same way Export does, with an empty string again
            // meaning "no filter" for a column.
            data = data.Replace(@"\", string.Empty).Trim('"');
            DTParameters param = JsonConvert.DeserializeObject<DTParameters>(data);
            var columnSearch = new List<string>();
            foreach (var item in param.Columns)
            {
                columnSearch.Add(item.Search.Value);
            }
            // An empty Para0 exports daily rows of all rates. Otherwise only the given rate's rows
            // are exported.
            if (string.IsNullOrEmpty(param.Para0))
            {
                // Same columns and matching rules as DataRateDailyHandler, so the file mirrors the
                // grid before paging.
                var query = db.m_ServiceRateDaily.AsEnumerable().Where(x => (x.IsDelete == null || x.IsDelete == false) && x.Inactive != true
                     && (columnSearch[1] == "" || (x.ServiceRateID != null && string.Join("", x.m_ServiceRate.m_ServiceRate_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)).ToLower().Contains(columnSearch[1].ToLower())))
                     && (columnSearch[2] == "" || (x.ApplyDate != null && x.ApplyDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[2])))
                     && (columnSearch[3] == "" || (x.IncludeTaxes.ToString() == columnSearch[3]))
                     && (columnSearch[4] == "" || x.NetPrice.ToString() == columnSearch[4])
                     && (columnSearch[5] == "" || x.RateType.ToString() == columnSearch[5])
                     && (columnSearch[6] == "" || x.SellPrice.ToString() == columnSearch[6])
                     && (columnSearch[7] == "" || x.IndexingRequire.ToString() == columnSearch[7])
                     && (columnSearch[8] == "" || (x.StopSell != null && x.StopSell.ToString() == columnSearch[8]))
                     && (columnSearch[9] == "" || (x.StopPromotion != null && x.StopPromotion.ToString() == columnSearch[9]))
                     && (columnSearch[10] == "" || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[10].ToLower())))
                     && (columnSearch[11] == "" || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[11])))
                     && (columnSearch[12] == "" || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[12].ToLower())))
                     && (columnSearch[13] == "" || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[13]))))
                     .Select(x => new ezServiceRateDaily()
                     {
                         ID = x.ID,
                         ServiceRateTitile = string.Join("", x.m_ServiceRate.m_ServiceRate_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)),
                         ApplyDate = x.ApplyDate,
                         IncludeTaxes = x.IncludeTaxes,
                         NetPrice = x.NetPrice,
                         RateType = x.RateType,
                         SellPrice = x.SellPrice,
                         IndexingRequire = x.IndexingRequire,
                         StopSell = x.StopSell,
                         StopPromotion = x.StopPromotion,
                         CreatedBy = x.CreatedBy,
                         CreatedDate = x.CreatedDate,
                         UpdatedBy = x.UpdatedBy,
                         UpdatedDate = x.UpdatedDate
                     }).AsQueryable().SortBy(param.SortOrder).ToList();
                byte[] _result = null;
                using (ExcelPackage package = new ExcelPackage())
                {
                    ExcelWorksheet workSheet = package.Workbook.Worksheets.Add("Sheet1");
                    // Headers come from the property names of ezServiceRateDaily, including
                    // ServiceRateTitile as spelled.
                    workSheet.Cells[1, 1].LoadFromCollection(query, true);
                    _result = package.GetAsByteArray();
                }
                string excelName = $"ExportData.xlsx";
                return File(_result, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", excelName);
            }
            else
            {

                // This branch also skips deleted rows, which the matching grid branch does not.
                var query = db.m_ServiceRateDaily.AsEnumerable().Where(x => (x.IsDelete == null || x.IsDelete == false) && x.Inactive != true && x.ServiceRateID == Guid.Parse(param.Para0)
                  && (columnSearch[1] == "" || (x.ServiceRateID != null && string.Join("", x.m_ServiceRate.m_ServiceRate_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)).ToLower().Contains(columnSearch[1].ToLower())))
                  && (columnSearch[2] == "" || (x.ApplyDate != null && x.ApplyDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[2])))
                  && (columnSearch[3] == "" || (x.IncludeTaxes.ToString() == columnSearch[3]))
                  && (columnSearch[4] == "" || x.NetPrice.ToString() == columnSearch[4])
                  && (columnSearch[5] == "" || x.RateType.ToString() == columnSearch[5])
                  && (columnSearch[6] == "" || x.SellPrice.ToString() == columnSearch[6])
                  && (columnSearch[7] == "" || x.IndexingRequire.ToString() == columnSearch[7])
                  && (columnSearch[8] == "" || (x.StopSell != null && x.StopSell.ToString() == columnSearch[8]))
                  && (columnSearch[9] == "" || (x.StopPromotion != null && x.StopPromotion.ToString() == columnSearch[9]))
                  && (columnSearch[10] == "" || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[10].ToLower())))
                  && (columnSearch[11] == "" || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[11])))
                  && (columnSearch[12] == "" || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[12].ToLower())))
                  && (columnSearch[13] == "" || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[13]))))
                  .Select(x => new ezServiceRateDaily()
                  {
                      ID = x.ID,
                      ServiceRateTitile = string.Join("", x.m_ServiceRate.m_ServiceRate_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title)),
                      ApplyDate = x.ApplyDate,
                      IncludeTaxes = x.IncludeTaxes,
                      NetPrice = x.NetPrice,
                      RateType = x.RateType,
                      SellPrice = x.SellPrice,
                      IndexingRequire = x.IndexingRequire,
                      StopSell = x.StopSell,
                      StopPromotion = x.StopPromotion,
                      CreatedBy = x.CreatedBy,
                      CreatedDate = x.CreatedDate,
                      UpdatedBy = x.UpdatedBy,
                      UpdatedDate = x.UpdatedDate
                  }).AsQueryable().SortBy(param.SortOrder).ToList();
                byte[] _result = null;
                using (ExcelPackage package = new ExcelPackage())
                {
                    ExcelWorksheet workSheet = package.Workbook.Worksheets.Add("Sheet1");
                    workSheet.Cells[1, 1].LoadFromCollection(query, true);
                    _result = package.GetAsByteArray();
                }
                string excelName = $"ExportData.xlsx";
                return File(_result, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", excelName);
            }
        }

        // GET: /m_ServiceRate/EditServiceRateDaily/5
        public ActionResult EditServiceRateDaily(Guid? id)
        {
            // A missing id gives 400 and an unknown id 404, as in the other single-record actions.
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_ServiceRateDaily m_ServiceRateDaily = db.m_ServiceRateDaily.Find(id);
            if (m_ServiceRateDaily == null)
            {
                return HttpNotFound();
            }

            // Shows the parent rate's titles in every language, ordered by language code and
            // joined with "/". For example, titles "Spa" (en) and "Xông hơi" (vi) give "Spa/Xông
            // hơi".
            ViewBag.ServiceRateID = string.Join("/", db.m_ServiceRate_i18n.Where(x => x.ServiceRateID == m_ServiceRateDaily.ServiceRateID).OrderBy(x => x.LangCode).Select(x => x.Title));
            return View(m_ServiceRateDaily);
        }

        // POST: /m_ServiceRate/EditServiceRateDaily/5
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult EditServiceRateDaily(WebsiteProject.Models.m_ServiceRateDaily m_ServiceRateDaily, Guid id)
        {
            // The stored row is loaded by the route id. Only the price, tax, rate-type, indexing
            // and stop flags below are copied from the form, so ApplyDate and the parent rate
            // never change here.
            var aCurrentServiceRateDaily = db.m_ServiceRateDaily.Find(id);
            if (ModelState.IsValid)
            {
                aCurrentServiceRateDaily.IncludeTaxes = m_ServiceRateDaily.IncludeTaxes;
                aCurrentServiceRateDaily.NetPrice = m_ServiceRateDaily.NetPrice;
                aCurrentServiceRateDaily.RateType = m_ServiceRateDaily.RateType;
                aCurrentServiceRateDaily.SellPrice = m_ServiceRateDaily.SellPrice;
                aCurrentServiceRateDaily.IndexingRequire = m_ServiceRateDaily.IndexingRequire;
                aCurrentServiceRateDaily.StopSell = m_ServiceRateDaily.StopSell;
                aCurrentServiceRateDaily.StopPromotion = m_ServiceRateDaily.StopPromotion;
                aCurrentServiceRateDaily.UpdatedDate = DateTime.Now;
                aCurrentServiceRateDaily.UpdatedBy = HttpContext.User.Identity.Name;
                db.SaveChanges();
                // The user returns to the daily grid of the same parent rate. Editing the parent
                // rate later recalculates this row's prices and flags if its date is still chosen.
                return RedirectToAction("ViewServiceRateDaily", new { id = aCurrentServiceRateDaily.ServiceRateID });
            }
            // On validation failure the posted values are shown again. ViewBag.ServiceRateID is
            // not rebuilt on this path.
            return View(m_ServiceRateDaily);
        }
        //
        // GET: /m_ServiceRate/DetailsServiceRateDaily/5
        public ActionResult DetailsServiceRateDaily(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            // Looked up by key only, like the GET edit action.
            m_ServiceRateDaily m_ServiceRateDaily = db.m_ServiceRateDaily.Find(id);
            if (m_ServiceRateDaily == null)
            {
                return HttpNotFound();
            }
            // Same "/"-joined title text as the edit page.
            ViewBag.ServiceRateID = string.Join("/", db.m_ServiceRate_i18n.Where(x => x.ServiceRateID == m_ServiceRateDaily.ServiceRateID).OrderBy(x => x.LangCode).Select(x => x.Title));

            return View(m_ServiceRateDaily);
        }

        // GET: /m_ServiceRate/Delete/5
        public ActionResult Delete(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            // The confirmation page loads the rate by key. The site check happens only in the POST
            // action.
            m_ServiceRate m_ServiceRate = db.m_ServiceRate.Find(id);
            if (m_ServiceRate == null)
            {
                return HttpNotFound();
            }
            return View(m_ServiceRate);
        }

        // POST: /m_ServiceRate/Delete/5
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(Guid id)
        {
            // The site is parsed inline here, so a missing ticket entry throws before any lookup.
            Guid SiteID = Guid.Parse(((System.Web.Security.FormsIdentity)System.Web.HttpContext.Current.User.Identity).Ticket.GetStructuredUserData()["Site"]);
            // Only a rate of the current site can be deleted. Any other rate answers 404.
            var aCurrentServiceRate = db.m_ServiceRate.FirstOrDefault(x => x.ID == id && x.SiteID == SiteID);
            if (aCurrentServiceRate == null)
            {
                return HttpNotFound();
            }
            // When CommonAction.CheckDeleteData returns false for this rate, an error is recorded
            // and the rate is kept.
            if (!CommonAction.CheckDeleteData("m_ServiceRate", id, null))
            {
                ModelState.AddModelError("", "Không thể xóa dữ liệu do đã có các dữ liệu liên quan. Bạn cần kiểm tra lại thông tin trước khi xóa dữ liệu.");
            }
            if (ModelState.IsValid)
            {
                // Deletion only sets IsDelete and the audit fields. The package, translation and
                // daily rows stay in place, and the rate drops out of the lists, which filter on
                // IsDelete.
                aCurrentServiceRate.IsDelete = true;
                aCurrentServiceRate.UpdatedDate = DateTime.Now;
                aCurrentServiceRate.UpdatedBy = HttpContext.User.Identity.Name;
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            // With the error from the dependency check, the confirmation page is shown again for
            // the same rate.
            return View(aCurrentServiceRate);
        }

        /// <summary>
        /// Disposes the shared context together with the controller. Lazy sequences taken from it,
        /// such as ViewBag.ServiceEZ, must therefore be enumerated while the view renders.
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
