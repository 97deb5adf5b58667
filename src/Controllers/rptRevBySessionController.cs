/*
 * Produces a revenue-by-session report for a date range and a cashier, shown as a table or
 * exported to Excel. The GET action lists the cashiers. The POST action either validates the dates
 * and fills ViewBag.Result, or builds a worksheet and returns it as a download. Both paths limit
 * the data to the site code that is resolved from the user's forms ticket. The query context is
 * created with the controller and disposed with it.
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
    public class rptRevBySessionController : BaseController
    {
        /// <summary>
        /// This context serves the drop-down query, the site lookup and the report call within a
        /// request.
        /// </summary>
        private ezTicketEntities db = new ezTicketEntities();

        public ActionResult Index()
        {
            // Soft-deleted logins and non-cashiers are filtered out; UserName becomes the posted
            // value.
            ViewBag.Cashier = new SelectList(db.m_PermissionLogin.Where(x => (x.IsDelete == null || x.IsDelete == false)
                            && x.IsCashier == true), "UserName", "Fullname");
            return View();
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Index(string submit, string fromdate, string todate, string cashier)
        {
            // A null or different submit value, such as from an export button, falls through to
            // the else branch.
            if (submit == "Xem báo cáo")
            {
                // Whitespace-only dates count as missing as well.
                if (string.IsNullOrWhiteSpace(fromdate) || string.IsNullOrWhiteSpace(todate))
                {
                    ModelState.AddModelError("", "Bạn cần nhập đầy đủ các thông tin bắt buộc");
                }
                if (ModelState.IsValid)
                {
                    var _userData = ((System.Web.Security.FormsIdentity)(HttpContext.User.Identity)).Ticket.GetStructuredUserData();
                    // Find looks the site up by its Guid key, parsed from the "Site" entry of the
                    // ticket's user data.
                    var _siteCode = db.m_Site.Find(Guid.Parse(_userData["Site"])).SiteCode;
                    try
                    {
                        // Parsing uses the invariant culture, so the server's locale does not
                        // change how day and month are read.
                        DateTime _fromdate = DateTime.ParseExact(fromdate, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                        DateTime _todate = DateTime.ParseExact(todate, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                        // The materialised list is handed to the view; a failing query or an
                        // unparsable date lands in the catch.
                        ViewBag.Result = db.rpt_rev_by_session(_fromdate, _todate, cashier, _siteCode).ToList();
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
                    var _userData = ((System.Web.Security.FormsIdentity)(HttpContext.User.Identity)).Ticket.GetStructuredUserData();
                    // The site is resolved again here because this branch does not share the
                    // variables of the report branch.
                    var _siteCode = db.m_Site.Find(Guid.Parse(_userData["Site"])).SiteCode;
                    try
                    {
                        DateTime _fromdate = DateTime.ParseExact(fromdate, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                        DateTime _todate = DateTime.ParseExact(todate, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                        List<rpt_rev_by_session_Result> list = db.rpt_rev_by_session(_fromdate, _todate, cashier, _siteCode).ToList();
                        // LoadFromCollection with false writes data only, from cell A2 onward,
                        // leaving the first row blank.
                        excel.Workbook.Worksheets.Add("Sheet1").Cells[2, 1].LoadFromCollection(list, false);
                        bin = excel.GetAsByteArray();
                        var excelfilename = string.Format("ExportRptRevBySession.xlsx");
                        // On success this return skips the view rebuild below.
                        return File(bin, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", excelfilename);
                    }
                    catch (Exception)
                    {
                        ModelState.AddModelError("", "Có lỗi xảy ra. Hãy thử lại.");
                    }
                }

            }
            // The dates are echoed so the form keeps them after a postback.
            ViewBag.FromDate = fromdate;
            ViewBag.ToDate = todate;
            // The cashier list is rebuilt with the posted cashier selected, because the GET
            // action's ViewBag does not carry over to this request.
            ViewBag.Cashier = new SelectList(db.m_PermissionLogin.Where(x => (x.IsDelete == null || x.IsDelete == false)
                            && x.IsCashier == true), "UserName", "Fullname", cashier);
            return View();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // This disposes the context created in the field initializer.
                db.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
