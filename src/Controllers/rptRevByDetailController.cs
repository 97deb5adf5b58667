/*
 * Serves a revenue-detail report, filtered by a date range, a cashier and a channel, either as an
 * on-screen table or as an Excel download. The GET action fills the cashier and channel
 * drop-downs. The POST action works out the user's site code from the forms ticket, parses both
 * dates and calls the context's rpt_rev_detail query. A successful export returns the file at
 * once. Every other outcome redisplays the view with the inputs and drop-downs restored.
 */
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using WebsiteProject.Helper;
using WebsiteProject.Models;
using FormsAuthenticationExtensions;

namespace WebsiteProject.Controllers
{
    [AuthorizeController]
    public class rptRevByDetailController : BaseController
    {
        /// <summary>
        /// One context per controller instance is shared by both actions and released in Dispose.
        /// </summary>
        private ezTicketEntities db = new ezTicketEntities();

        public ActionResult Index()
        {
            // Only cashiers that are not soft-deleted (IsDelete null or false) are listed; the
            // posted value is UserName and the shown text is Fullname.
            ViewBag.Cashier = new SelectList(db.m_PermissionLogin.Where(x => (x.IsDelete == null || x.IsDelete == false)
                            && x.IsCashier == true), "UserName", "Fullname");
            // CHANEL holds tuples whose Item1 is the posted value and whose Item2 is the displayed
            // label.
            ViewBag.Chanel = new SelectList(CommonData.CHANEL, "Item1", "Item2");
            return View();
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Index(string submit, string fromdate, string todate, string cashier, string chanel)
        {
            // Only this exact caption selects the on-screen report; any other submit value,
            // including null, takes the Excel export branch.
            if (submit == "Xem báo cáo")
            {
                // Adding this error makes ModelState invalid, so the query below is skipped and
                // the view shows the message.
                if (string.IsNullOrWhiteSpace(fromdate) || string.IsNullOrWhiteSpace(todate))
                {
                    ModelState.AddModelError("", "Bạn cần nhập đầy đủ các thông tin bắt buộc");
                }
                if (ModelState.IsValid)
                {
                    // The site id is read as a Guid string under the "Site" key of the ticket's
                    // structured user data, and the report is limited to that site's code.
                    var _userData = ((System.Web.Security.FormsIdentity)(HttpContext.User.Identity)).Ticket.GetStructuredUserData();
                    var _siteCode = db.m_Site.Find(Guid.Parse(_userData["Site"])).SiteCode;
                    try
                    {
                        // Dates must match dd/MM/yyyy exactly (two-digit day, two-digit month,
                        // four-digit year); any other shape throws, and the catch turns that into
                        // a general error.
                        DateTime _fromdate = DateTime.ParseExact(fromdate, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                        DateTime _todate = DateTime.ParseExact(todate, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                        // ToList runs the query inside the try, so database failures are caught
                        // here too; the first two arguments are passed as empty strings.
                        ViewBag.Result = db.rpt_rev_detail(string.Empty, string.Empty, _fromdate, _todate, cashier, _siteCode, chanel).ToList();
                    }
                    catch (Exception)
                    {
                        ModelState.AddModelError("", "Có lỗi xảy ra. Hãy thử lại.");
                    }
                }
            }
            else
            {
                byte[] bin = null;
                using (ExcelPackage excel = new ExcelPackage())
                {
                    // The export branch has no required-date check, so a missing date makes
                    // ParseExact throw and ends in the catch below.
                    var _userData = ((System.Web.Security.FormsIdentity)(HttpContext.User.Identity)).Ticket.GetStructuredUserData();
                    var _siteCode = db.m_Site.Find(Guid.Parse(_userData["Site"])).SiteCode;
                    try
                    {
                        DateTime _fromdate = DateTime.ParseExact(fromdate, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                        DateTime _todate = DateTime.ParseExact(todate, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                        List<rpt_rev_detail_Result> list = db.rpt_rev_detail(string.Empty, string.Empty, _fromdate, _todate, cashier, _siteCode, chanel).ToList();
                        // Rows are loaded without a header, starting at row 2, column 1, so row 1
                        // stays empty.
                        excel.Workbook.Worksheets.Add("Sheet1").Cells[2, 1].LoadFromCollection(list, false);
                        bin = excel.GetAsByteArray();
                        var excelfilename = string.Format("ExportRptRevByDetail.xlsx");
                        // Returning inside the using still disposes the package, and the bytes
                        // have already been taken, so the download is unaffected.
                        return File(bin, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", excelfilename);
                    }
                    catch (Exception)
                    {
                        ModelState.AddModelError("", "Có lỗi xảy ra. Hãy thử lại.");
                    }
                }
            }
            // Reached after an error or after the on-screen report; the posted dates are echoed
            // back and the cashier and channel choices are preselected again.
            ViewBag.FromDate = fromdate;
            ViewBag.ToDate = todate;
            ViewBag.Cashier = new SelectList(db.m_PermissionLogin.Where(x => (x.IsDelete == null || x.IsDelete == false)
                            && x.IsCashier == true), "UserName", "Fullname", cashier);
            ViewBag.Chanel = new SelectList(CommonData.CHANEL, "Item1", "Item2", chanel);
            return View();
        }

        protected override void Dispose(bool disposing)
        {
            // The context is released only on explicit disposal, not on the finalizer path.
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
