/*
 * Serves the city master-data screens: a server-side paged grid feed, an Excel export, and the
 * create, edit and soft-delete forms, all through one entity context. DataHandler and Export apply
 * the same per-column text filters to every city loaded into memory, with an extra code filter
 * when a quick-search value is sent. Create and Edit save the city row first and then one
 * translation row per language, so a city and its names are written in separate commits. Deletion
 * only sets IsDelete, and every list and export here skips rows with that flag set.
 */
using System;
using System.Net;
using System.Linq;
using System.Web.Mvc;
using System.Data.Entity;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using Newtonsoft.Json;
using WebsiteProject.Models;
using OfficeOpenXml;
using System.IO;
using System.Data;
using OfficeOpenXml.Style;

using WebsiteProject.Helper;
using FormsAuthenticationExtensions;

namespace WebsiteProject.Controllers
{
    [AuthorizeController]
    public class m_CityController : BaseController
    {
        /// <summary>
        /// One context for the controller instance, shared by every action and released in Dispose.
        /// </summary>
        private ezTicketEntities db = new ezTicketEntities();

        /// <summary>
        /// The view gets flag, code and state unchanged through ViewBag; state is the string
        /// "false" when not supplied.
        /// </summary>
        public ActionResult Index(string flag, string code, string state = "false")
        {
            ViewBag.Code = code;
            ViewBag.Flag = flag;
            ViewBag.State = state;
            return View();
        }

        /// <summary>
        /// Returns one page of non-deleted cities as JSON for the grid, with the draw counter
        /// echoed back so the client can match the reply to its request.
        /// </summary>
        public JsonResult DataHandler(DTParameters param)
        {
            try
            {
                // Collects each column's search text in column order; the filters below read
                // indexes 1 to 6, so the posted columns must keep that order.
                List<string> columnSearch = new List<string>();
                foreach (DTColumn item in param.Columns)
                {
                    columnSearch.Add(item.Search.Value);
                }

                List<m_City> lst = new List<m_City>();
                // A null Para0 means plain column filtering; any other value also applies Para1 as
                // a quick code filter.
                if (param.Para0 == null)
                {
                    // AsEnumerable pulls all city rows into memory, so ToLower and the date
                    // formatting run in .NET rather than in SQL. Each clause passes when its
                    // search value is null and otherwise needs a case-insensitive substring match;
                    // dates are matched as dd/MM/yyyy text, so "/03/" matches any day of the third
                    // month.
                    lst = db.m_City.AsEnumerable().Where(x => x.IsDelete == null || x.IsDelete == false).Where(x =>
                    (columnSearch[1] == null || (x.Code != null && x.Code.ToLower().Contains(columnSearch[1].ToLower()))) &&
                    (columnSearch[2] == null || (x.RegionID != null && x.m_Region.Code.ToLower().Contains(columnSearch[2].ToLower()))) &&
                    (columnSearch[3] == null || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[3].ToLower()))) &&
                    (columnSearch[4] == null || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[4]))) &&
                    (columnSearch[5] == null || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[5].ToLower()))) &&
                    (columnSearch[6] == null || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[6])))

                    ).AsQueryable().SortBy(param.SortOrder).ToList();
                }
                else
                {
                    // Same filters as above, plus Para1 matched against Code; a row must pass both
                    // Para1 and column 1 when both are set.
                    lst = db.m_City.AsEnumerable().Where(x => x.IsDelete == null || x.IsDelete == false).Where(x =>
                    (param.Para1 == null || (x.Code != null && x.Code.ToLower().Contains(param.Para1.ToLower()))) &&
                    (columnSearch[1] == null || (x.Code != null && x.Code.ToLower().Contains(columnSearch[1].ToLower()))) &&
                    (columnSearch[2] == null || (x.RegionID != null && x.m_Region.Code.ToLower().Contains(columnSearch[2].ToLower()))) &&
                    (columnSearch[3] == null || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[3].ToLower()))) &&
                    (columnSearch[4] == null || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[4]))) &&
                    (columnSearch[5] == null || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[5].ToLower()))) &&
                    (columnSearch[6] == null || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[6])))

                    ).AsQueryable().SortBy(param.SortOrder).ToList();
                }


                // Paging happens after the full filtered list is built, so Start = 20 and Length =
                // 10 returns items 21 to 30 of lst. Both record counts are the filtered count.
                DTResult<ezCity> result = new DTResult<ezCity>
                {
                    draw = param.Draw,
                    data = lst.Select(x => new ezCity()
                    {
                        ID = x.ID,
                        Code = x.Code,
                        RegionCode = x.m_Region == null ? "" : x.m_Region.Code,
                        CreatedBy = x.CreatedBy,
                        CreatedDate = x.CreatedDate,
                        UpdatedBy = x.UpdatedBy,
                        UpdatedDate = x.UpdatedDate,
                    }
                    ).Skip(param.Start).Take(param.Length).ToList(),
                    recordsFiltered = lst.Count(),
                    recordsTotal = lst.Count()
                };
                // Json without AllowGet means MVC refuses this action over GET, so the grid has to
                // post.
                JsonResult json = Json(result);
                // Raises the serializer length limit so a large page is not rejected for its size.
                json.MaxJsonLength = int.MaxValue;
                return json;
            }
            catch (Exception ex)
            {
                // On any exception the client receives a message object rather than the grid
                // shape, carrying the exception text.
                return Json(new Msg<string>(ex.Message));
            }
        }


        [HttpGet]
        public FileContentResult Export(string data)
        {
            // The filter state comes as a quoted JSON string in the query; removing backslashes
            // and outer quotes turns "{\"Draw\":1}" into {"Draw":1} before deserializing.
            data = data.Replace("\\", String.Empty).Trim(new char[] { '"' });
            DTParameters param = JsonConvert.DeserializeObject<DTParameters>(data);

            List<string> columnSearch = new List<string>();
            foreach (DTColumn item in param.Columns)
            {
                columnSearch.Add(item.Search.Value);
            }

            // Unlike DataHandler, an empty Para0 also counts as no quick search.
            if (param.Para0 == null || param.Para0 == String.Empty)
            {
                // Unlike the grid feed, this also drops inactive cities. Empty search values mean
                // no filter here, where the grid feed tests for null.
                var cities = db.m_City.AsEnumerable().Where(x => x.Inactive == false && (x.IsDelete == null || x.IsDelete == false)).Where(x =>
            (columnSearch[1] == "" || (x.Code != null && x.Code.ToLower().Contains(columnSearch[1].ToLower()))) &&
            (columnSearch[2] == "" || (x.RegionID != null && x.m_Region.Code.ToLower().Contains(columnSearch[2].ToLower()))) &&
            (columnSearch[3] == "" || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[3].ToLower()))) &&
            (columnSearch[4] == "" || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[4]))) &&
            (columnSearch[5] == "" || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[5].ToLower()))) &&
            (columnSearch[6] == "" || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[6])))

        ).AsQueryable().SortBy(param.SortOrder).Select(x => new
        {
            Code = x.Code,
            RegionCode = x.m_Region == null ? "" : x.m_Region.Code,
            CreatedBy = x.CreatedBy,
            CreatedDate = x.CreatedDate,
            UpdatedBy = x.UpdatedBy,
            UpdatedDate = x.UpdatedDate,
        });


                Byte[] fileBytes = null;
                // LoadFromCollection with true writes the property names (Code, RegionCode,
                // CreatedBy and so on) as headers in row 1 and one city per row from row 2.
                using (ExcelPackage p = new ExcelPackage())
                {
                    p.Workbook.Worksheets.Add("Sheet1").Cells["A1"].LoadFromCollection(cities, true);
                    fileBytes = p.GetAsByteArray();
                }

                string fileName = String.Format("ExportData.xlsx");
                return File(fileBytes, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", fileName);
            }

            // Quick-search branch: same as above, plus Para1 matched against Code.
            var quickCities = db.m_City.AsEnumerable().Where(x => x.Inactive == false && (x.IsDelete == null || x.IsDelete == false)).Where(x =>
            (param.Para1 == null || (x.Code != null && x.Code.ToLower().Contains(param.Para1.ToLower()))) &&
            (columnSearch[1] == "" || (x.Code != null && x.Code.ToLower().Contains(columnSearch[1].ToLower()))) &&
            (columnSearch[2] == "" || (x.RegionID != null && x.m_Region.Code.ToLower().Contains(columnSearch[2].ToLower()))) &&
            (columnSearch[3] == "" || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[3].ToLower()))) &&
            (columnSearch[4] == "" || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[4]))) &&
            (columnSearch[5] == "" || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[5].ToLower()))) &&
            (columnSearch[6] == "" || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[6])))

        ).AsQueryable().SortBy(param.SortOrder).Select(x => new
        {
            Code = x.Code,
            RegionCode = x.m_Region == null ? "" : x.m_Region.Code,
            CreatedBy = x.CreatedBy,
            CreatedDate = x.CreatedDate,
            UpdatedBy = x.UpdatedBy,
            UpdatedDate = x.UpdatedDate,
        });


            Byte[] quickFileBytes = null;
            using (ExcelPackage p = new ExcelPackage())
            {
                p.Workbook.Worksheets.Add("Sheet1").Cells["A1"].LoadFromCollection(quickCities, true);
                quickFileBytes = p.GetAsByteArray();
            }

            string quickFileName = String.Format("ExportData.xlsx");
            return File(quickFileBytes, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", quickFileName);
        }

        /// <summary>
        /// Returns 400 for a missing id and 404 for an unknown one. Find does not check IsDelete,
        /// so a soft-deleted city still shows.
        /// </summary>
        public ActionResult Details(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_City m_City = db.m_City.Find(id);
            if (m_City == null)
            {
                return HttpNotFound();
            }
            return View(m_City);
        }

        public ActionResult Create()
        {
            // Prepares one empty translation entry per active, non-deleted language, ordered by
            // language creation date, so the form shows a name field for each.
            List<ezCity_i18n> cl = db.m_Language.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.CreatedDate).Select(x => new ezCity_i18n() { LangCode = x.LangCode }).ToList();

            ezCity city = new ezCity() { CityLang = cl };
            // Region choices read value from K and text from V; the text is the region code, " -
            // ", and its "vi" names joined together, or just "Code - " when it has none.
            ViewBag.RegionID = new SelectList(
                                db.m_Region.AsEnumerable()
                                .Where(x => x.Inactive != null && x.Inactive == false && x.IsDelete != null && x.IsDelete == false)
                                .Select(x => new KeyValueItem<Guid, string>(x.ID, x.Code + " - " + string.Join("", x.m_Region_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Name)))), "K", "V");
            return View(city);
        }

        /// <summary>
        /// Saves a new city and its translations, or shows the form again with errors.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(ezCity ezCity)
        {
            if (ModelState.IsValid)
            {
                // The entity is built from the posted model, then ID, flags, creation time and
                // creator are set here no matter what was posted.
                m_City m_City = ezCity.ForceType<m_City>();
                m_City.ID = Guid.NewGuid();
                m_City.Inactive = false;
                m_City.CreatedDate = DateTime.Now;
                m_City.IsDelete = false;
                m_City.CreatedBy = System.Web.HttpContext.Current.User.Identity.Name;

                // The city must be stored before its translations, which reference it through
                // CityID.
                db.m_City.Add(m_City);
                db.SaveChanges();


                // Each translation is saved on its own, so an exception partway leaves the city
                // and any earlier translations stored.
                foreach (ezCity_i18n city in ezCity.CityLang)
                {
                    m_City_i18n m = new m_City_i18n();
                    m.ID = Guid.NewGuid();
                    m.CityID = m_City.ID;
                    m.LangCode = city.LangCode;
                    m.Name = city.Name;
                    m.Description = city.Description;
                    m.IsDelete = false;
                    db.m_City_i18n.Add(m);
                    db.SaveChanges();
                }
                return RedirectToAction("Index");
            }
            // ViewBag does not carry over between requests, so the region list is rebuilt before
            // the form is shown again.
            ViewBag.RegionID = new SelectList(
                                db.m_Region.AsEnumerable()
                                .Where(x => x.Inactive != null && x.Inactive == false && x.IsDelete != null && x.IsDelete == false)
                                .Select(x => new KeyValueItem<Guid, string>(x.ID, x.Code + " - " + string.Join("", x.m_Region_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Name)))), "K", "V");
            return View(ezCity);
        }

        /// <summary>
        /// Loads a city for editing and fills in empty entries for active languages that have no
        /// translation yet.
        /// </summary>
        public ActionResult Edit(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }

            m_City m_City = db.m_City.Find(id);
            if (m_City == null)
            {
                return HttpNotFound();
            }

            // The last argument preselects the city's current region.
            ViewBag.RegionID = new SelectList(
                                db.m_Region.AsEnumerable()
                                .Where(x => x.Inactive != null && x.Inactive == false && x.IsDelete != null && x.IsDelete == false)
                                .Select(x => new KeyValueItem<Guid, string>(x.ID, x.Code + " - " + string.Join("", x.m_Region_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Name)))), "K", "V", m_City.RegionID);
            ezCity m = m_City.ForceType<ezCity>();

            List<ezCity_i18n> list = m_City.m_City_i18n.Select(x => new ezCity_i18n()
            {
                ID = x.ID,
                Description = x.Description,
                LangCode = x.LangCode,
                Name = x.Name,
                CityID = x.CityID
            }).ToList();

            // Adds an empty entry for each active language that has no existing translation.
            // Translations in languages that are no longer active remain in the list.
            foreach (var item in db.m_Language.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.CreatedDate).Select(x => x.LangCode))
            {
                if (list.Count(x => x.LangCode == item) == 0)
                {
                    list.Add(new ezCity_i18n() { LangCode = item });
                }
            }

            // Sorts by language code descending, so "vi" comes before "en".
            m.CityLang = list.OrderByDescending(x => x.LangCode).ToList();

            return View(m);
        }

        /// <summary>
        /// Updates a city by id and upserts its translations by language code.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(ezCity m_City, Guid id)
        {
            // An unknown id returns 404 before validation runs.
            m_City m = db.m_City.FirstOrDefault(x => x.ID == id);
            if (m == null)
            {
                return HttpNotFound();
            }

            if (ModelState.IsValid)
            {
                // Only Code, RegionID, Inactive and the update stamps change; the creation fields
                // and IsDelete keep their stored values.
                m.Code = m_City.Code;
                m.RegionID = m_City.RegionID;
                m.Inactive = m_City.Inactive;
                m.UpdatedDate = DateTime.Now;
                m.UpdatedBy = System.Web.HttpContext.Current.User.Identity.Name;

                db.SaveChanges();

                foreach (var item in m_City.CityLang)
                {
                    // Matches posted entries to stored translations by LangCode. A match has its
                    // Name and Description overwritten, a language with no match gets a new row,
                    // and stored translations absent from the post stay as they are.
                    m_City_i18n mp = m.m_City_i18n.FirstOrDefault(x => x.LangCode == item.LangCode);
                    if (mp == null)
                    {
                        m_City_i18n i18 = new m_City_i18n();
                        i18.ID = Guid.NewGuid();
                        i18.IsDelete = false;
                        i18.CityID = id;
                        i18.LangCode = item.LangCode;
                        i18.Name = item.Name;
                        i18.Description = item.Description;
                        db.m_City_i18n.Add(i18);
                        db.SaveChanges();
                    }
                    else
                    {
                        mp.Name = item.Name;
                        mp.Description = item.Description;
                        db.SaveChanges();
                    }
                }



                return RedirectToAction("Index");
            }
            // Rebuilds the region list with the posted region selected so the form can be shown
            // again.
            ViewBag.RegionID = new SelectList(
                                db.m_Region.AsEnumerable()
                                .Where(x => x.Inactive != null && x.Inactive == false && x.IsDelete != null && x.IsDelete == false)
                                .Select(x => new KeyValueItem<Guid, string>(x.ID, x.Code + " - " + string.Join("", x.m_Region_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Name)))), "K", "V", m_City.RegionID);
            return View(m_City);
        }

        /// <summary>
        /// Shows the delete confirmation; returns 400 for a missing id and 404 for an unknown one.
        /// </summary>
        public ActionResult Delete(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_City m_City = db.m_City.Find(id);
            if (m_City == null)
            {
                return HttpNotFound();
            }
            return View(m_City);
        }

        /// <summary>
        /// Soft-deletes the city unless CommonAction.CheckDeleteData reports data that depends on
        /// it.
        /// </summary>
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(Guid id)
        {
            m_City m_City = db.m_City.Find(id);

            // A false result adds a model-level error, which makes ModelState invalid and sends
            // the confirmation view back with the message.
            if (!CommonAction.CheckDeleteData("m_City", id))
            {
                this.ModelState.AddModelError("", "Không thể xóa dữ liệu do đã có các dữ liệu liên quan. Bạn cần kiểm tra lại thông tin trước khi xóa dữ liệu.");
            }

            if (ModelState.IsValid)
            {
                // The row stays in the table; setting IsDelete hides it from the grid, the export
                // and other filtered lists. Its translation rows are not changed.
                m_City.IsDelete = true;
                m_City.UpdatedDate = DateTime.Now;
                m_City.UpdatedBy = System.Web.HttpContext.Current.User.Identity.Name;
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            return View(m_City);
        }

        /// <summary>
        /// The context is released together with the controller.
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
