/*
 * Serves a revenue summary report for the signed-in user's site. GET fills the cashier and channel
 * dropdowns. POST either shows the rpt_rev_sum rows on the page or exports the same rows to an
 * Excel file. Both POST paths read the site code from the "Site" value in the forms-authentication
 * ticket and parse dates as dd/MM/yyyy. When anything in the try block fails, they redisplay the
 * form with a generic error.
 */
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Mvc;
using WebsiteProject.Helper;
using WebsiteProject.Models;
using FormsAuthenticationExtensions;
using System.Web.Security;
using System.Web;
using System.Globalization;
using static Dapper.SqlMapper;
using Hangfire;

namespace WebsiteProject.Controllers
{
    [AuthorizeController]
    public class rptRevSumController : BaseController
    {
        /// <summary>
        /// One context per controller instance, used by every action and released in Dispose.
        /// </summary>
        ezTicketEntities db = new ezTicketEntities();

        public ActionResult Index()
        {
            // Lists only cashiers whose IsDelete is null or false; the option value is UserName
            // and the text is Fullname.
            ViewBag.Cashier = new SelectList(db.m_PermissionLogin.Where(x => (x.IsDelete == null || x.IsDelete == false) && x.IsCashier == true), "UserName", "Fullname");
            ViewBag.Chanel = new SelectList(CommonData.CHANEL, "Item1", "Item2");
            return View();
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Index(string submit, string fromdate, string todate, string cashier, string chanel)
        {
            // Only this exact button caption shows the report on screen; any other submit value,
            // including null, takes the Excel export path.
            if (submit == "Xem báo cáo")
            {
                if (string.IsNullOrWhiteSpace(fromdate) || string.IsNullOrWhiteSpace(todate))
                {
                    ModelState.AddModelError("", "Bạn cần nhập đầy đủ các thông tin bắt buộc");
                }
                if (ModelState.IsValid)
                {
                    var userData = ((FormsIdentity)System.Web.HttpContext.Current.User.Identity).Ticket.GetStructuredUserData();
                    string siteCode = db.m_Site.Find(Guid.Parse(userData["Site"])).SiteCode;
                    try
                    {
                        // The day comes first, so 05/03 means the fifth of March; any other shape
                        // throws.
                        DateTime from = DateTime.ParseExact(fromdate, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                        DateTime to = DateTime.ParseExact(todate, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                        ViewBag.Result = db.rpt_rev_sum(string.Empty, string.Empty, from, to, cashier, siteCode, chanel).ToList();
                    }
                    catch (Exception)
                    {
                        ModelState.AddModelError("", "Có lỗi xảy ra. Hãy thử lại.");
                    }
                }
            }
            else
            {
                // The export path skips the required-field check, so empty dates make ParseExact
                // throw and land in the catch block.
                byte[] buffer = null;
                using (ExcelPackage xlPkg = new ExcelPackage())
                {

                    var userData = ((FormsIdentity)System.Web.HttpContext.Current.User.Identity).Ticket.GetStructuredUserData();
                    string siteCode = db.m_Site.Find(Guid.Parse(userData["Site"])).SiteCode;
                    try
                    {
                        DateTime from = DateTime.ParseExact(fromdate, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                        DateTime to = DateTime.ParseExact(todate, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                        List<rpt_rev_sum_Result> rs = db.rpt_rev_sum(string.Empty, string.Empty, from, to, cashier, siteCode, chanel).ToList();
                        // Passing false writes no header row, and data starts at row 2, so row 1
                        // stays empty.
                        xlPkg.Workbook.Worksheets.Add("Sheet1").Cells[2, 1].LoadFromCollection(rs, false);
                        buffer = xlPkg.GetAsByteArray();
                        string fileName = string.Format("ExportRptRevSum.xlsx");
                        // Returning inside the using block is fine, because the bytes are already
                        // copied out before the package is disposed.
                        return File(buffer, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", fileName);
                    }
                    catch (Exception)
                    {
                        ModelState.AddModelError("", "Có lỗi xảy ra. Hãy thử lại.");
                    }
                }
            }
            // Reached after an on-screen report or a failed export; the inputs are echoed back and
            // the chosen cashier and channel are reselected so the form keeps its values.
            ViewBag.FromDate = fromdate;
            ViewBag.ToDate = todate;
            ViewBag.Cashier = new SelectList(db.m_PermissionLogin.Where(x => (x.IsDelete == null || x.IsDelete == false) && x.IsCashier == true), "UserName", "Fullname", cashier);
            ViewBag.Chanel = new SelectList(CommonData.CHANEL, "Item1", "Item2", chanel);
            return View();
        }

        protected override void Dispose(bool disposing)
        {
            // True only when called through Dispose(), so the context is not touched during
            // finalization.
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
