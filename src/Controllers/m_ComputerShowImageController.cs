/*
 * Backs the list, export and edit screens for records that pair an origin computer with a target
 * computer, a computer name and a picture index. A grid posts DataTables-style parameters to
 * DataHandler, which drops soft-deleted rows, applies per-column search text, sorts and returns
 * one page as JSON. Export takes the same parameters as a JSON string in the query and returns
 * every matching row as an xlsx worksheet. Create, Edit and Delete each pair a GET form with an
 * antiforgery-checked POST that stamps audit fields. Deletion only sets IsDelete, and all actions
 * share one entity context that Dispose releases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.UI.WebControls;
using System.Net;
using WebsiteProject.Helper;
using WebsiteProject.Models;

namespace WebsiteProject.Controllers
{
    [AuthorizeController]
    public class m_ComputerShowImageController : BaseController
    {
        /// <summary>
        /// One context per controller instance, used by every action and released in Dispose;
        /// entities found here stay tracked, so SaveChanges writes changes made to them.
        /// </summary>
        private ezTicketEntities db = new ezTicketEntities();

        /// <summary>
        /// Passes the query values to the view through ViewBag without checking them; state is a
        /// string that defaults to "false" when absent, which is also what the redirects from
        /// Create, Edit and Delete get.
        /// </summary>
        public ActionResult Index(string flag, string name, string state = "false")
        {
            ViewBag.Name = name;
            ViewBag.Flag = flag;
            ViewBag.State = state;
            return View();
        }

        /// <summary>
        /// Returns a JsonResult built with Json(object) and no JsonRequestBehavior, so MVC refuses
        /// to serve it to a GET request and the grid must post its parameters.
        /// </summary>
        public JsonResult DataHandler(DTParameters param)
        {
            try
            {
                JsonResult result = new JsonResult();
                // Collects each column's search value in column order, so columnSearch[i] is the
                // text typed for grid column i; the filter below reads indexes 1 to 8 and ignores
                // index 0, so the grid must send at least nine columns or indexing throws and the
                // catch returns an error object.
                var columnSearch = new List<string>();
                foreach (var col in param.Columns)
                {
                    columnSearch.Add(col.Search.Value);
                }
                List<ezComputerShowImage> lst = new List<ezComputerShowImage>();
                if (param.Para0 == null)
                {
                    // AsEnumerable loads the whole table and filters in memory, so ToLower,
                    // Contains and ToString("dd/MM/yyyy") run as .NET calls rather than SQL. A
                    // column is skipped when its search value is null; otherwise text columns
                    // match case-insensitively as substrings, while PictureIndex must match
                    // exactly, so searching "2" finds 2 but not 12. Dates are formatted day first,
                    // so searching "/03/" matches any row dated in March when the culture's date
                    // separator is "/". Rows with IsDelete null count as not deleted.
                    lst = db.m_ComputerShowImage.AsEnumerable().Where(x => (x.IsDelete == null || x.IsDelete == false)
                                                && (columnSearch[1] == null || ((x.OriginComputerID != null && x.m_Computer.Name.ToLower().Contains(columnSearch[1].ToLower()))))
                                                && (columnSearch[2] == null || ((x.ComputerID != null && x.m_Computer1.Name.ToLower().Contains(columnSearch[2].ToLower()))))
                                                && (columnSearch[3] == null || ((x.ComputerName != null && x.ComputerName.ToLower().Contains(columnSearch[3].ToLower()))))
                                                && (columnSearch[4] == null || ((x.PictureIndex != null && x.PictureIndex.Value.ToString() == columnSearch[4])))
                                                && (columnSearch[5] == null || ((x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[5].ToLower()))))
                                                && (columnSearch[6] == null || ((x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[6]))))
                                                && (columnSearch[7] == null || ((x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[7].ToLower()))))
                                                && (columnSearch[8] == null || ((x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[8]))))
                        ).Select(x => new ezComputerShowImage
                        {
                            ID = x.ID,
                            OriginComputer = x.OriginComputerID != null ? x.m_Computer.Name : "",
                            Computer = x.ComputerID != null ? x.m_Computer1.Name : "",
                            ComputerName = x.ComputerName,
                            PictureIndex = x.PictureIndex,
                            CreatedBy = x.CreatedBy,
                            CreatedDate = x.CreatedDate,
                            UpdatedBy = x.UpdatedBy,
                            UpdatedDate = x.UpdatedDate
                        })
                        .AsQueryable().SortBy(param.SortOrder).ToList();
                }
                else
                {
                    lst = db.m_ComputerShowImage.AsEnumerable().Where(x => (x.IsDelete == null || x.IsDelete == false)
                                                && (columnSearch[1] == null || ((x.OriginComputerID != null && x.m_Computer.Name.ToLower().Contains(columnSearch[1].ToLower()))))
                                                && (columnSearch[2] == null || ((x.ComputerID != null && x.m_Computer1.Name.ToLower().Contains(columnSearch[2].ToLower()))))
                                                && (columnSearch[3] == null || ((x.ComputerName != null && x.ComputerName.ToLower().Contains(columnSearch[3].ToLower()))))
                                                && (columnSearch[4] == null || ((x.PictureIndex != null && x.PictureIndex.Value.ToString() == columnSearch[4])))
                                                && (columnSearch[5] == null || ((x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[5].ToLower()))))
                                                && (columnSearch[6] == null || ((x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[6]))))
                                                && (columnSearch[7] == null || ((x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[7].ToLower()))))
                                                && (columnSearch[8] == null || ((x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[8]))))
                        ).Select(x => new ezComputerShowImage
                        {
                            ID = x.ID,
                            OriginComputer = x.OriginComputerID != null ? x.m_Computer.Name : "",
                            Computer = x.ComputerID != null ? x.m_Computer1.Name : "",
                            ComputerName = x.ComputerName,
                            PictureIndex = x.PictureIndex,
                            CreatedBy = x.CreatedBy,
                            CreatedDate = x.CreatedDate,
                            UpdatedBy = x.UpdatedBy,
                            UpdatedDate = x.UpdatedDate
                        })
                        .AsQueryable().SortBy(param.SortOrder).ToList();
                }
                // Paging is applied after the full filtered and sorted list is built: Start 20 and
                // Length 10 give the 21st to 30th rows. Both counts are the filtered total, so the
                // grid shows no separate unfiltered total.
                var lstData = new DTResult<ezComputerShowImage>
                {
                    draw = param.Draw,
                    data = lst.Skip(param.Start).Take(param.Length).ToList(),
                    recordsFiltered = lst.Count(),
                    recordsTotal = lst.Count()
                };
                result = Json(lstData);
                // Lifts the serializer's default length limit so a large page does not fail to
                // serialise.
                result.MaxJsonLength = int.MaxValue;
                return result;
            }
            catch (Exception ex)
            {
                // Any exception is turned into a JSON object with only a Message property, so the
                // client receives no draw, data or counts in that case.
                return Json(new { Message = ex.Message });
            }
        }


        /// <summary>
        /// Serves a GET link, so the grid state arrives as one query-string value rather than a
        /// posted model.
        /// </summary>
        [HttpGet]
        public FileContentResult Export(string data)
        {
            // Removes every backslash and trims surrounding double quotes so a JSON string that
            // was itself quoted and escaped becomes plain JSON, for example "{\"Draw\":1}" wrapped
            // in quotes becomes {"Draw":1}; a backslash inside a search value is removed too.
            data = data.Replace("\\", string.Empty).Trim(new char[] { '"' });
            var param = Newtonsoft.Json.JsonConvert.DeserializeObject<DTParameters>(data);
            // Search values come from the deserialised JSON, and as in DataHandler only indexes 1
            // to 8 are used, so at least nine columns are needed.
            var columnSearch = new List<string>();
            foreach (var col in param.Columns)
            {
                columnSearch.Add(col.Search.Value);
            }
            // Para0 counts as absent here when it is null or empty, whereas DataHandler only
            // checks for null.
            if (string.IsNullOrEmpty(param.Para0))
            {
                // Same matching rules as DataHandler, except a column is unfiltered only when its
                // search value is the empty string, so a null value would throw inside ToLower.
                // Start and Length are ignored, so every matching row is exported in the sorted
                // order.
                var lst = db.m_ComputerShowImage.AsEnumerable().Where(x => (x.IsDelete == null || x.IsDelete == false)
                                                   && (columnSearch[1] == "" || ((x.OriginComputerID != null && x.m_Computer.Name.ToLower().Contains(columnSearch[1].ToLower()))))
                                                   && (columnSearch[2] == "" || ((x.ComputerID != null && x.m_Computer1.Name.ToLower().Contains(columnSearch[2].ToLower()))))
                                                   && (columnSearch[3] == "" || ((x.ComputerName != null && x.ComputerName.ToLower().Contains(columnSearch[3].ToLower()))))
                                                   && (columnSearch[4] == "" || ((x.PictureIndex != null && x.PictureIndex.Value.ToString() == columnSearch[4])))
                                                   && (columnSearch[5] == "" || ((x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[5].ToLower()))))
                                                   && (columnSearch[6] == "" || ((x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[6]))))
                                                   && (columnSearch[7] == "" || ((x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[7].ToLower()))))
                                                   && (columnSearch[8] == "" || ((x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[8]))))
                        ).Select(x => new ezComputerShowImage
                        {
                            ID = x.ID,
                            OriginComputer = x.OriginComputerID != null ? x.m_Computer.Name : "",
                            Computer = x.ComputerID != null ? x.m_Computer1.Name : "",
                            ComputerName = x.ComputerName,
                            PictureIndex = x.PictureIndex,
                            CreatedBy = x.CreatedBy,
                            CreatedDate = x.CreatedDate,
                            UpdatedBy = x.UpdatedBy,
                            UpdatedDate = x.UpdatedDate
                        })
                        .AsQueryable().SortBy(param.SortOrder).ToList();
                byte[] FileBytes;
                using (OfficeOpenXml.ExcelPackage excel = new OfficeOpenXml.ExcelPackage())
                {
                    var workSheet = excel.Workbook.Worksheets.Add("Sheet1");
                    // LoadFromCollection with true writes a header row of the ezComputerShowImage
                    // property names in row 1 and one row per record from row 2, so the sheet's
                    // columns follow that class's public properties.
                    workSheet.Cells[1, 1].LoadFromCollection(lst, true);
                    // Serialises the package to bytes before the using block disposes it.
                    FileBytes = excel.GetAsByteArray();
                }
                var filename = string.Format("ExportData.xlsx");
                // Every export downloads under the same fixed name with the xlsx content type.
                return File(FileBytes, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", filename);
            }
            else
            {
                // The Para0 branch builds the list and sheet with the same filter, projection and
                // workbook steps as the branch above.
                var lst = db.m_ComputerShowImage.AsEnumerable().Where(x => (x.IsDelete == null || x.IsDelete == false)
                                                   && (columnSearch[1] == "" || ((x.OriginComputerID != null && x.m_Computer.Name.ToLower().Contains(columnSearch[1].ToLower()))))
                                                   && (columnSearch[2] == "" || ((x.ComputerID != null && x.m_Computer1.Name.ToLower().Contains(columnSearch[2].ToLower()))))
                                                   && (columnSearch[3] == "" || ((x.ComputerName != null && x.ComputerName.ToLower().Contains(columnSearch[3].ToLower()))))
                                                   && (columnSearch[4] == "" || ((x.PictureIndex != null && x.PictureIndex.Value.ToString() == columnSearch[4])))
                                                   && (columnSearch[5] == "" || ((x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[5].ToLower()))))
                                                   && (columnSearch[6] == "" || ((x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[6]))))
                                                   && (columnSearch[7] == "" || ((x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[7].ToLower()))))
                                                   && (columnSearch[8] == "" || ((x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[8]))))
                        ).Select(x => new ezComputerShowImage
                        {
                            ID = x.ID,
                            OriginComputer = x.OriginComputerID != null ? x.m_Computer.Name : "",
                            Computer = x.ComputerID != null ? x.m_Computer1.Name : "",
                            ComputerName = x.ComputerName,
                            PictureIndex = x.PictureIndex,
                            CreatedBy = x.CreatedBy,
                            CreatedDate = x.CreatedDate,
                            UpdatedBy = x.UpdatedBy,
                            UpdatedDate = x.UpdatedDate
                        })
                        .AsQueryable().SortBy(param.SortOrder).ToList();
                byte[] FileBytes;
                using (OfficeOpenXml.ExcelPackage excel = new OfficeOpenXml.ExcelPackage())
                {
                    var workSheet = excel.Workbook.Worksheets.Add("Sheet1");
                    workSheet.Cells[1, 1].LoadFromCollection(lst, true);
                    FileBytes = excel.GetAsByteArray();
                }
                var filename = string.Format("ExportData.xlsx");
                return File(FileBytes, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", filename);
            }
        }

        /// <summary>
        /// A missing id gives 400 and an unknown id gives 404; soft-deleted rows are still found by
        /// Find and shown.
        /// </summary>
        public ActionResult Details(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_ComputerShowImage m_ComputerShowImage = db.m_ComputerShowImage.Find(id);
            if (m_ComputerShowImage == null)
            {
                return HttpNotFound();
            }
            return View(m_ComputerShowImage);
        }

        public ActionResult Create()
        {
            // The origin list offers only computers with IsACM true, the target list only those
            // with IsACM false or null, so one computer cannot appear in both; both lists leave
            // out inactive computers and any whose IsDelete is not exactly false, sorted by name
            // with ID as value.
            ViewBag.OriginComputerID = new SelectList(db.m_Computer.Where(x => x.Inactive == false && x.IsACM == true && x.IsDelete == false).OrderBy(x => x.Name), "ID", "Name");
            ViewBag.ComputerID = new SelectList(db.m_Computer.Where(x => x.Inactive == false && x.IsDelete == false && (x.IsACM == false || x.IsACM == null)).OrderBy(x => x.Name), "ID", "Name");
            return View();
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(m_ComputerShowImage m_ComputerShowImage)
        {
            // On success the server sets the key and the audit and status fields itself,
            // overriding any values bound from the form.
            if (ModelState.IsValid)
            {
                m_ComputerShowImage.ID = Guid.NewGuid();
                m_ComputerShowImage.Inactive = false;
                m_ComputerShowImage.CreatedDate = DateTime.Now;
                m_ComputerShowImage.IsDelete = false;
                // The creator is the authenticated user name; UpdatedBy and UpdatedDate stay unset
                // until the first edit.
                m_ComputerShowImage.CreatedBy = HttpContext.User.Identity.Name;
                db.m_ComputerShowImage.Add(m_ComputerShowImage);
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            // When validation fails the dropdowns are rebuilt with the posted IDs as selected
            // values so the form shows the user's choices again.
            ViewBag.OriginComputerID = new SelectList(db.m_Computer.Where(x => x.Inactive == false && x.IsACM == true && x.IsDelete == false).OrderBy(x => x.Name), "ID", "Name", m_ComputerShowImage.OriginComputerID);
            ViewBag.ComputerID = new SelectList(db.m_Computer.Where(x => x.Inactive == false && x.IsDelete == false && (x.IsACM == false || x.IsACM == null)).OrderBy(x => x.Name), "ID", "Name", m_ComputerShowImage.ComputerID);
            return View(m_ComputerShowImage);
        }

        public ActionResult Edit(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_ComputerShowImage m_ComputerShowImage = db.m_ComputerShowImage.Find(id);
            if (m_ComputerShowImage == null)
            {
                return HttpNotFound();
            }
            // The stored OriginComputerID and ComputerID become the selected items; if that
            // computer is now inactive or deleted it is not in the list, so nothing is
            // preselected.
            ViewBag.OriginComputerID = new SelectList(db.m_Computer.Where(x => x.Inactive == false && x.IsACM == true && x.IsDelete == false).OrderBy(x => x.Name), "ID", "Name", m_ComputerShowImage.OriginComputerID);
            ViewBag.ComputerID = new SelectList(db.m_Computer.Where(x => x.Inactive == false && x.IsDelete == false && (x.IsACM == false || x.IsACM == null)).OrderBy(x => x.Name), "ID", "Name", m_ComputerShowImage.ComputerID);
            return View(m_ComputerShowImage);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(m_ComputerShowImage m_ComputerShowImage, Guid id)
        {
            // Loads the stored row before validation and copies onto it only the editable fields,
            // so ID, CreatedBy, CreatedDate and IsDelete keep their stored values whatever the
            // form posts.
            var data = db.m_ComputerShowImage.Find(id);
            if (ModelState.IsValid)
            {
                data.OriginComputerID = m_ComputerShowImage.OriginComputerID;
                data.ComputerID = m_ComputerShowImage.ComputerID;
                data.ComputerName = m_ComputerShowImage.ComputerName;
                data.PictureIndex = m_ComputerShowImage.PictureIndex;
                // Inactive is taken from the form here, unlike Create, which always starts it as
                // false.
                data.Inactive = m_ComputerShowImage.Inactive;
                data.UpdatedDate = DateTime.Now;
                data.UpdatedBy = HttpContext.User.Identity.Name;
                // The row was loaded through db, so change tracking lets SaveChanges update it
                // without re-attaching.
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            // Rebuilds the dropdowns from the posted values when validation fails, keeping the
            // same IsACM split used by Create.
            ViewBag.OriginComputerID = new SelectList(db.m_Computer.Where(x => x.Inactive == false && x.IsACM == true && x.IsDelete == false).OrderBy(x => x.Name), "ID", "Name", m_ComputerShowImage.OriginComputerID);
            ViewBag.ComputerID = new SelectList(db.m_Computer.Where(x => x.Inactive == false && x.IsDelete == false && (x.IsACM == false || x.IsACM == null)).OrderBy(x => x.Name), "ID", "Name", m_ComputerShowImage.ComputerID);
            return View(m_ComputerShowImage);
        }

        /// <summary>
        /// Only shows the confirmation page; nothing changes until the POST below.
        /// </summary>
        public ActionResult Delete(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_ComputerShowImage m_ComputerShowImage = db.m_ComputerShowImage.Find(id);
            if (m_ComputerShowImage == null)
            {
                return HttpNotFound();
            }
            return View(m_ComputerShowImage);
        }

        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(Guid id)
        {
            m_ComputerShowImage m_ComputerShowImage = db.m_ComputerShowImage.Find(id);
            // CommonAction.CheckDeleteData is asked whether this record may be removed; when it
            // returns false, a model-level error is added, which makes ModelState invalid and
            // sends the user back to the confirmation view.
            if (!CommonAction.CheckDeleteData("m_ComputerShowImage", id))
                ModelState.AddModelError("", "Không thể xóa dữ liệu do đã có các dữ liệu liên quan. Bạn cần kiểm tra lại thông tin trước khi xóa dữ liệu.");
            if (ModelState.IsValid)
            {
                // Soft delete: the row stays in the table, and the IsDelete filters in DataHandler
                // and Export hide it from the grid and the export.
                m_ComputerShowImage.IsDelete = true;
                m_ComputerShowImage.UpdatedDate = DateTime.Now;
                // Records who deleted the row in the update audit fields, since there are no
                // separate delete columns.
                m_ComputerShowImage.UpdatedBy = HttpContext.User.Identity.Name;
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            return View(m_ComputerShowImage);
        }

        /// <summary>
        /// Releases the shared context when MVC disposes the controller at the end of the request,
        /// and base.Dispose runs afterwards.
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
