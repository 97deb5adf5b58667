/*
 * Backs an administration screen for vouchers, in ASP.NET MVC with Entity Framework. Each request
 * gets one ezTicketEntities context, which is disposed with the controller. A DataTables grid
 * posts DTParameters to DataHandler, which filters and pages vouchers in memory. Export reads the
 * same parameters as a JSON query string and returns an Excel file of every matching row. Create,
 * Edit and DeleteConfirmed parse dd/MM/yyyy date strings, stamp audit fields, and mark rows
 * deleted through IsDelete instead of removing them, so both list queries hide those rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using WebsiteProject.Models;
using System.Net;
using System.Data.Entity.Validation;
using WebsiteProject.Helper;
using Newtonsoft.Json;
using System.Data.Entity;
using WebsiteProject.Controllers;
using System.IO;
using System.Dynamic;
using System.Transactions;
using MailKit.Net.Imap;
using OfficeOpenXml;
using OfficeOpenXml.Table;
using System.Web.UI.WebControls;
using Hangfire;

namespace WebsiteProject.Controllers
{
    /// <summary>
    /// Every action in this class goes through AuthorizeController and shares the helpers inherited
    /// from BaseController.
    /// </summary>
    [AuthorizeController]
    public class m_VoucherController : BaseController
    {
        /// <summary>
        /// One context per controller instance, shared by all actions in a request; Dispose at the
        /// bottom releases it.
        /// </summary>
        private ezTicketEntities db = new ezTicketEntities();
        //Index

        public ActionResult Index(string flag, string name, string state = "false")
        {
            // The view receives the query-string values as given, so State arrives as the text
            // "false" unless the caller supplies another value.
            ViewBag.Name = name;
            ViewBag.Flag = flag;
            ViewBag.State = state;
            return View();
        }

        //------------------------------ Server Side for Manage Voucher ------------------------------

        public JsonResult DataHandler(DTParameters param)
        {
            // Any exception in filtering, number conversion or projection is turned into a JSON
            // object with an error message instead of a failed response.
            try
            {
                // Search values are read by position: index 0 is never used, and indexes 1 to 11
                // map in order to Name, IssuedDate, ExpirationDate, Quantity, DiscountRate,
                // DiscountAmount, Description, CreatedBy, CreatedDate, UpdatedBy and UpdatedDate,
                // so the grid must send at least 12 columns in that order.
                var columnSearch = new List<string>();
                foreach (var item in param.Columns)
                {
                    columnSearch.Add(item.Search.Value);
                }

                // A null search value switches that column's filter off. Text columns match a
                // case-insensitive substring. Dates are compared as dd/MM/yyyy text, so a search
                // of "03/" matches day 3 or month 3. Numeric columns must match exactly after
                // Convert.ToDecimal, and a non-numeric value throws and ends in the catch below.
                var data = new List<m_Voucher>();
                // if no state provided
                if (param.Para0 == null)
                {
                    // AsEnumerable loads the whole m_Voucher table and filters it in memory.
                    // AsQueryable then lets SortBy apply param.SortOrder to the filtered list.
                    data = db.m_Voucher.AsEnumerable().Where(x =>
                    (x.IsDelete == null || x.IsDelete == false)
                     && (columnSearch[1] == null || (x.Name != null && x.Name.ToLower().Contains(columnSearch[1].ToLower()))) &&
                    (columnSearch[2] == null || (x.IssuedDate.HasValue && x.IssuedDate.Value.ToString("dd/MM/yyyy").ToLower().Contains(columnSearch[2].ToLower()))) &&
                    (columnSearch[3] == null || (x.ExpirationDate.HasValue && x.ExpirationDate.Value.ToString("dd/MM/yyyy").ToLower().Contains(columnSearch[3].ToLower()))) &&
                    (columnSearch[4] == null || (x.Quantity.HasValue && x.Quantity.Value == Convert.ToDecimal(columnSearch[4]))) &&
                    (columnSearch[5] == null || (x.DiscountRate.HasValue && x.DiscountRate.Value == Convert.ToDecimal(columnSearch[5]))) &&
                    (columnSearch[6] == null || (x.DiscountAmount.HasValue && x.DiscountAmount.Value == Convert.ToDecimal(columnSearch[6]))) &&
                    (columnSearch[7] == null || (x.Description != null && x.Description.ToLower().Contains(columnSearch[7].ToLower()))) &&
                    (columnSearch[8] == null || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[8].ToLower()))) &&
                    (columnSearch[9] == null || (x.CreatedDate.HasValue && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[9].ToLower()))) &&
                    (columnSearch[10] == null || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[10].ToLower()))) &&
                    (columnSearch[11] == null || (x.UpdatedDate.HasValue && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[11].ToLower()))))
                        .AsQueryable().SortBy(param.SortOrder).ToList();
                }
                // if state provided
                else
                {
                    // When Para0 is present, Para1 adds a second Name substring filter on top of
                    // the column search. Both filters must pass, so Para1 "sale" with column
                    // search "summer" keeps only names containing both.
                    data = db.m_Voucher.AsEnumerable().Where(x =>
                    (x.IsDelete == null || x.IsDelete == false)
                     && (param.Para1 == null || (x.Name != null && x.Name.ToLower().Contains(param.Para1.ToLower())))
                     && (columnSearch[1] == null || (x.Name != null && x.Name.ToLower().Contains(columnSearch[1].ToLower()))) &&
                    (columnSearch[2] == null || (x.IssuedDate.HasValue && x.IssuedDate.Value.ToString("dd/MM/yyyy").ToLower().Contains(columnSearch[2].ToLower()))) &&
                    (columnSearch[3] == null || (x.ExpirationDate.HasValue && x.ExpirationDate.Value.ToString("dd/MM/yyyy").ToLower().Contains(columnSearch[3].ToLower()))) &&
                    (columnSearch[4] == null || (x.Quantity.HasValue && x.Quantity.Value == Convert.ToDecimal(columnSearch[4]))) &&
                    (columnSearch[5] == null || (x.DiscountRate.HasValue && x.DiscountRate.Value == Convert.ToDecimal(columnSearch[5]))) &&
                    (columnSearch[6] == null || (x.DiscountAmount.HasValue && x.DiscountAmount.Value == Convert.ToDecimal(columnSearch[6]))) &&
                    (columnSearch[7] == null || (x.Description != null && x.Description.ToLower().Contains(columnSearch[7].ToLower()))) &&
                    (columnSearch[8] == null || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[8].ToLower()))) &&
                    (columnSearch[9] == null || (x.CreatedDate.HasValue && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[9].ToLower()))) &&
                    (columnSearch[10] == null || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[10].ToLower()))) &&
                    (columnSearch[11] == null || (x.UpdatedDate.HasValue && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[11].ToLower()))))
                        .AsQueryable().SortBy(param.SortOrder).ToList();
                }

                // Paging is applied after filtering: with Start 20 and Length 10, rows 21 to 30 of
                // the sorted list are returned. recordsFiltered and recordsTotal both report the
                // filtered count before paging.
                var result = new DTResult<ezVoucher>
                {
                    draw = param.Draw,
                    data = data.Select(x => new ezVoucher
                    {
                        ID = x.ID,
                        Name = x.Name,
                        IssuedDate = x.IssuedDate,
                        ExpirationDate = x.ExpirationDate,
                        Quantity = x.Quantity,
                        DiscountRate = x.DiscountRate,
                        DiscountAmount = x.DiscountAmount,
                        Description = x.Description,
                        CreatedBy = x.CreatedBy,
                        CreatedDate = x.CreatedDate,
                        UpdatedBy = x.UpdatedBy,
                        UpdatedDate = x.UpdatedDate
                    }).Skip(param.Start).Take(param.Length).ToList(),
                    recordsFiltered = data.Count(),
                    recordsTotal = data.Count()
                };

                var jsonResult = Json(result);
                // Lifts the serializer's length limit so large pages still serialize. Json is
                // called without AllowGet, so this handler answers POST requests only.
                jsonResult.MaxJsonLength = int.MaxValue;
                return jsonResult;
            }
            catch (Exception ex)
            {
                // Only the message is returned, so the grid receives no data and no counts for
                // this draw.
                return Json(new { error = ex.Message });
            }
        }

        /// <summary>
        /// Rebuilds the grid's current filter from a JSON string and returns every matching row as
        /// an xlsx file. It does not page, so Start and Length are ignored.
        /// </summary>
        [HttpGet]
        public FileContentResult Export(string data)
        {
            // Accepts JSON that was quoted again as a string: "{\"Draw\":1}" loses its backslashes
            // and outer quotes and becomes {"Draw":1} before it is deserialized.
            data = data.Replace("\\", string.Empty).Trim('"');
            DTParameters param = JsonConvert.DeserializeObject<DTParameters>(data);

            var columnSearch = new List<string>();
            foreach (var item in param.Columns)
            {
                columnSearch.Add(item.Search.Value);
            }

            // if no state provided
            if (string.IsNullOrEmpty(param.Para0))
            {
                // Here an empty string, not null, switches a column filter off. Numeric columns
                // compare the nullable value directly, so a record with no Quantity never equals a
                // searched number. Unlike DataHandler, rows with Inactive set to true are excluded
                // as well as deleted ones.
                var vouchers = db.m_Voucher.AsEnumerable().Where(x =>
                (x.Inactive == false) && (x.IsDelete == null || x.IsDelete == false)
                 && (columnSearch[1] == "" || ((((x.Name != null ? x.Name.ToLower() : "")).Contains(columnSearch[1].ToLower())))) &&
                (columnSearch[2] == "" || ((((x.IssuedDate != null ? x.IssuedDate.Value.ToString("dd/MM/yyyy") : "")).ToLower().Contains(columnSearch[2].ToLower())))) &&
                (columnSearch[3] == "" || ((((x.ExpirationDate != null ? x.ExpirationDate.Value.ToString("dd/MM/yyyy") : "")).ToLower().Contains(columnSearch[3].ToLower())))) &&
                (columnSearch[4] == "" || ((((x.Quantity))) == ((Convert.ToDecimal(columnSearch[4]))))) &&
                (columnSearch[5] == "" || ((((x.DiscountRate))) == ((Convert.ToDecimal(columnSearch[5]))))) &&
                (columnSearch[6] == "" || ((((x.DiscountAmount))) == ((Convert.ToDecimal(columnSearch[6]))))) &&
                (columnSearch[7] == "" || ((((x.Description != null ? x.Description.ToLower() : "")).Contains(columnSearch[7].ToLower())))) &&
                (columnSearch[8] == "" || ((((x.CreatedBy != null ? x.CreatedBy.ToLower() : "")).Contains(columnSearch[8].ToLower())))) &&
                (columnSearch[9] == "" || ((((x.CreatedDate != null ? x.CreatedDate.Value.ToString("dd/MM/yyyy") : "")).Contains(columnSearch[9].ToLower())))) &&
                (columnSearch[10] == "" || ((((x.UpdatedBy != null ? x.UpdatedBy.ToLower() : "")).Contains(columnSearch[10].ToLower())))) &&
                (columnSearch[11] == "" || ((((x.UpdatedDate != null ? x.UpdatedDate.Value.ToString("dd/MM/yyyy") : "")).Contains(columnSearch[11].ToLower())))))
                    .AsQueryable().SortBy(param.SortOrder);

                // The property order of this anonymous type fixes the spreadsheet column order.
                // Its property names become the header row.
                var rows = (from x in vouchers
                                select new
                                {
                                    x.Name,
                                    x.IssuedDate,
                                    x.ExpirationDate,
                                    x.Quantity,
                                    x.DiscountRate,
                                    x.DiscountAmount,
                                    x.Description,
                                    x.CreatedBy,
                                    x.CreatedDate,
                                    x.UpdatedBy,
                                    x.UpdatedDate
                                }).ToList();

                Byte[] fileBytes = null;
                try
                {
                    // LoadFromCollection with true writes the header in row 1 and one voucher per
                    // row from row 2, all on a single sheet.
                    using (var excelPackage = new ExcelPackage())
                    {
                        //Write the sheet, load the whole query as a collection
                        excelPackage.Workbook.Worksheets.Add("Sheet1").Cells[1, 1].LoadFromCollection(rows, true);
                        fileBytes = excelPackage.GetAsByteArray();
                    }
                }
                catch (Exception ex)
                {
                }
                // Every export is downloaded under the same fixed file name.
                var fileName = string.Format("ExportData.xlsx");
                return File(fileBytes, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", fileName);
            }
            // if state provided
            else
            {
                // When Para1 is empty the name filter is off. Otherwise Name must contain Para1.
                // The remaining column filters match the branch above.
                var vouchers = db.m_Voucher.AsEnumerable().Where(x =>
                          (x.Inactive == false) && (x.IsDelete == null || x.IsDelete == false)
                          && (param.Para1 == "" || ((((x.Name != null ? x.Name.ToLower() : "")).Contains(param.Para1.ToLower()))))
                          && (columnSearch[1] == "" || ((((x.Name != null ? x.Name.ToLower() : "")).Contains(columnSearch[1].ToLower())))) &&
                       (columnSearch[2] == "" || ((((x.IssuedDate != null ? x.IssuedDate.Value.ToString("dd/MM/yyyy") : "")).ToLower().Contains(columnSearch[2].ToLower())))) &&
                       (columnSearch[3] == "" || ((((x.ExpirationDate != null ? x.ExpirationDate.Value.ToString("dd/MM/yyyy") : "")).ToLower().Contains(columnSearch[3].ToLower())))) &&
                       (columnSearch[4] == "" || ((((x.Quantity))) == ((Convert.ToDecimal(columnSearch[4]))))) &&
                       (columnSearch[5] == "" || ((((x.DiscountRate))) == ((Convert.ToDecimal(columnSearch[5]))))) &&
                       (columnSearch[6] == "" || ((((x.DiscountAmount))) == ((Convert.ToDecimal(columnSearch[6]))))) &&
                       (columnSearch[7] == "" || ((((x.Description != null ? x.Description.ToLower() : "")).Contains(columnSearch[7].ToLower())))) &&
                       (columnSearch[8] == "" || ((((x.CreatedBy != null ? x.CreatedBy.ToLower() : "")).Contains(columnSearch[8].ToLower())))) &&
                       (columnSearch[9] == "" || ((((x.CreatedDate != null ? x.CreatedDate.Value.ToString("dd/MM/yyyy") : "")).Contains(columnSearch[9].ToLower())))) &&
                       (columnSearch[10] == "" || ((((x.UpdatedBy != null ? x.UpdatedBy.ToLower() : "")).Contains(columnSearch[10].ToLower())))) &&
                       (columnSearch[11] == "" || ((((x.UpdatedDate != null ? x.UpdatedDate.Value.ToString("dd/MM/yyyy") : "")).Contains(columnSearch[11].ToLower())))))
                                               .AsQueryable().SortBy(param.SortOrder);


                // The same eleven columns, in the same order, as the branch without a state, so
                // both exports share one layout.
                var rows = (from x in vouchers
                               select new
                               {
                                   x.Name,
                                   x.IssuedDate,
                                   x.ExpirationDate,
                                   x.Quantity,
                                   x.DiscountRate,
                                   x.DiscountAmount,
                                   x.Description,
                                   x.CreatedBy,
                                   x.CreatedDate,
                                   x.UpdatedBy,
                                   x.UpdatedDate
                               }).ToList();


                Byte[] fileBytes = null;
                try
                {
                    using (var excelPackage = new ExcelPackage())
                    {
                        // The same single-sheet layout as the other branch, with the header in row
                        // 1.
                        excelPackage.Workbook.Worksheets.Add("Sheet1").Cells[1, 1].LoadFromCollection(rows, true);
                        fileBytes = excelPackage.GetAsByteArray();
                    }
                }
                catch (Exception ex)
                {
                }
                var fileName = string.Format("ExportData.xlsx");
                return File(fileBytes, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", fileName);
            }

        }


        //------------------------------ Get Details for Manage Voucher ------------------------------
        public ActionResult Details(Guid? id)
        {
            // Details, Edit and Delete all answer 400 for a missing id and 404 when Find returns
            // no voucher.
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_Voucher m_Voucher = db.m_Voucher.Find(id);
            if (m_Voucher == null)
            {
                return HttpNotFound();
            }
            return View(m_Voucher);
        }

        ////Voucher
        public ActionResult Create()
        {
            return View();
        }

        /// <summary>
        /// The date fields arrive as separate strings so they can be parsed in dd/MM/yyyy form,
        /// independent of the server culture, instead of by model binding.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(m_Voucher m_Voucher, string ExpirationDateStr, string IssuedDateStr)
        {
            try
            {
                // A blank string leaves the bound date as it is. A bad format adds a model error,
                // which blocks the save and shows the form again.
                if (!string.IsNullOrWhiteSpace(ExpirationDateStr))
                    m_Voucher.ExpirationDate = DateTime.ParseExact(ExpirationDateStr, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);

                if (!string.IsNullOrWhiteSpace(IssuedDateStr))
                    m_Voucher.IssuedDate = DateTime.ParseExact(IssuedDateStr, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", "IssuedDate/ExpirationDate phải theo format dd/MM/yyyy");
            }

            if (ModelState.IsValid)
            {
                // The ID, flags, creation time and creator are always set on the server, whatever
                // the form posted for them.
                m_Voucher.ID = Guid.NewGuid();
                m_Voucher.Inactive = false;
                m_Voucher.CreatedDate = DateTime.Now;
                m_Voucher.IsDelete = false;
                m_Voucher.CreatedBy = HttpContext.User.Identity.Name;
                db.m_Voucher.Add(m_Voucher);
                db.SaveChanges();

                //Tao so thu tu cho tung voucher
                var quantity = (m_Voucher.Quantity != null ? m_Voucher.Quantity.Value : 0);
                // Creates one detail row per unit of Quantity, with codes counting from zero: a
                // Quantity of 3 gives codes "0", "1" and "2". A null Quantity creates none.
                for (int i = 0; i < quantity; i++)
                {
                    var m_VoucherDetail = new m_VoucherDetail();
                    m_VoucherDetail.ID = Guid.NewGuid();
                    m_VoucherDetail.VoucherID = m_Voucher.ID;
                    m_VoucherDetail.VoucherCode = i.ToString();
                    m_VoucherDetail.Inactive = false;
                    m_VoucherDetail.CreatedDate = DateTime.Now;
                    m_VoucherDetail.CreatedBy = HttpContext.User.Identity.Name;
                    m_VoucherDetail.IsDelete = false;
                    db.m_VoucherDetail.Add(m_VoucherDetail);
                    // Each detail is saved on its own, after the parent voucher has already been
                    // saved, so an error partway leaves the voucher with only the details saved so
                    // far.
                    db.SaveChanges();
                }


                return RedirectToAction("Index");
            }
            // Sends back the raw date strings so the form can show what the user typed when it is
            // displayed again.
            ViewBag.ExpirationDateStr = ExpirationDateStr;
            ViewBag.IssuedDateStr = IssuedDateStr;
            return View(m_Voucher);
        }

        public ActionResult Edit(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }

            m_Voucher m_Voucher = db.m_Voucher.Find(id);
            if (m_Voucher == null)
            {
                return HttpNotFound();
            }
            return View(m_Voucher);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(m_Voucher m_Voucher, System.Guid id, string ExpirationDateStr, string IssuedDateStr)
        {
            // Loads the stored voucher and copies selected fields onto it. Fields the form does
            // not cover, such as CreatedBy, CreatedDate and IsDelete, keep their stored values.
            var updateModel = db.m_Voucher.FirstOrDefault(x => x.ID == id);
            if (updateModel == null)
                return HttpNotFound();

            try
            {
                // A blank date string keeps the stored date. Dates change only through these
                // strings and are not taken from the bound model.
                if (!string.IsNullOrWhiteSpace(ExpirationDateStr))
                    updateModel.ExpirationDate = DateTime.ParseExact(ExpirationDateStr, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);

                if (!string.IsNullOrWhiteSpace(IssuedDateStr))
                    updateModel.IssuedDate = DateTime.ParseExact(IssuedDateStr, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", "IssuedDate/ExpirationDate phải theo format dd/MM/yyyy");
            }

            if (ModelState.IsValid)
            {
                // Quantity is overwritten directly: no m_VoucherDetail rows are added or removed
                // here to match the new value.
                updateModel.Name = m_Voucher.Name;
                updateModel.Description = m_Voucher.Description;
                updateModel.DiscountAmount = m_Voucher.DiscountAmount;
                updateModel.DiscountRate = m_Voucher.DiscountRate;
                updateModel.Quantity = m_Voucher.Quantity;
                updateModel.Inactive = m_Voucher.Inactive;
                updateModel.UpdatedDate = DateTime.Now;
                updateModel.UpdatedBy = HttpContext.User.Identity.Name;
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            ViewBag.ExpirationDateStr = ExpirationDateStr;
            ViewBag.IssuedDateStr = IssuedDateStr;
            return View(m_Voucher);
        }

        public ActionResult Delete(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_Voucher m_Voucher = db.m_Voucher.Find(id);
            if (m_Voucher == null)
            {
                return HttpNotFound();
            }
            return View(m_Voucher);
        }
        //------------------------------ Delete Confirmed for Manage Voucher ------------------------------
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(Guid id)
        {
            m_Voucher m_Voucher = db.m_Voucher.Find(id);

            // When CommonAction.CheckDeleteData returns false, the model error makes ModelState
            // invalid, so the voucher is shown again instead of being marked deleted.
            if (!CommonAction.CheckDeleteData("m_Voucher", id, null))
            {
                ModelState.AddModelError("", "Không thể xóa dữ liệu do đã có các dữ liệu liên quan. Bạn cần kiểm tra lại thông tin trước khi xóa dữ liệu.");
            }

            if (ModelState.IsValid)
            {
                // This is a soft delete: the row stays in the table, and the IsDelete checks in
                // DataHandler and Export hide it from now on.
                m_Voucher.IsDelete = true;
                m_Voucher.UpdatedDate = DateTime.Now;
                m_Voucher.UpdatedBy = HttpContext.User.Identity.Name;

                db.SaveChanges();
                return RedirectToAction("Index");
            }
            return View(m_Voucher);
        }

        /// <summary>
        /// Releases the shared context only when disposing is true, then lets the base controller
        /// finish its own cleanup.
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
