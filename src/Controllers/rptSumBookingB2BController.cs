/*
 * Serves the B2B booking revenue summary report. GET fills the drop-downs for profile code,
 * profile name and booking status. POST either shows the report in the view or exports it as an
 * Excel workbook, depending on which submit button was pressed. Both paths parse dd/MM/yyyy dates
 * and call Rpt_Booking_Summary_Revenue_B2B, scoped to the signed-in user's site. The controller
 * owns the entity context and disposes it with itself.
 */
using FormsAuthenticationExtensions;
using OfficeOpenXml;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using WebsiteProject.Helper;
using WebsiteProject.Models;

namespace WebsiteProject.Controllers
{
    [AuthorizeController]
    public class rptSumBookingB2BController : BaseController
    {
        /// <summary>
        /// Lives as long as the controller and is released in Dispose below.
        /// </summary>
        private ezTicketEntities db = new ezTicketEntities();

        //
        // GET: /rptSumBookingB2B/

        public ActionResult Index()
        {

            // Lists only profiles whose IsDelete is null or false. Distinct merges duplicate
            // codes, and the code serves as both value and text.
            ViewBag.ProfileCode = new SelectList(db.m_Profile.Where(x => x.IsDelete == null || x.IsDelete == false).OrderBy(x => x.ProfileCode).Select(x => new { ProfileCode = x.ProfileCode }).Distinct(), "ProfileCode", "ProfileCode");
            ViewBag.ProfileName = new SelectList(db.m_Profile.Where(x => x.IsDelete == null || x.IsDelete == false).OrderBy(x => x.Name).Select(x => new { ProfileName = x.Name }).Distinct(), "ProfileName", "ProfileName");
            // BOOKING_STATUS items supply Item1 as the posted value and Item2 as the shown text.
            ViewBag.BookingStatus = new SelectList(CommonData.BOOKING_STATUS, "Item1", "Item2");
            return View();
        }


        //
        // POST: /rptSumBookingB2B/

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Index(string submit, string fromdate, string todate,string profileCode, string profileName, string taxNo,string bookingStatus)
        {
            // Reads the site Guid from the "Site" entry of the forms ticket's user data. A missing
            // or malformed entry throws here, before either branch and outside both try blocks.
            var siteId = Guid.Parse(((System.Web.Security.FormsIdentity)System.Web.HttpContext.Current.User.Identity).Ticket.GetStructuredUserData()["Site"]);
            // Compares against the report button's caption. Any other value, including null, takes
            // the export branch.
            if (submit == "Xem báo cáo")
            {
                // Both dates are required. The empty key puts the error in the validation summary
                // rather than on a field.
                if (String.IsNullOrWhiteSpace(fromdate) || String.IsNullOrWhiteSpace(todate))
                {
                    ModelState.AddModelError("", "Bạn cần nhập đầy đủ các thông tin bắt buộc");
                }
                if (ModelState.IsValid)
                {
                    try
                    {
                        // Parsing is exact and uses the invariant culture, so a day or month
                        // without its leading zero throws FormatException, which the catch below
                        // reports.
                        DateTime _fromdate = DateTime.ParseExact(fromdate, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                        DateTime _todate = DateTime.ParseExact(todate, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);

                        // ToList runs the query here, inside the try, so database errors are
                        // caught too.
                        ViewBag.Result = db.Rpt_Booking_Summary_Revenue_B2B(profileCode, profileName,taxNo, bookingStatus, _fromdate, _todate, siteId).ToList();

                    }
                    catch (Exception ex)
                    {
                        // Every failure gets the same generic message, and the exception details
                        // are discarded.
                        ModelState.AddModelError("", "Có lỗi xảy ra. Hãy thử lại.");
                    }
                }
            }
            else
            {
                // This branch does not check for empty dates. A null date throws inside the try,
                // and the form is shown again with the error.
                byte[] bytes = null;
                using (ExcelPackage pck = new OfficeOpenXml.ExcelPackage())
                {
                    try
                    {
                        DateTime _fromdate = DateTime.ParseExact(fromdate, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                        DateTime _todate = DateTime.ParseExact(todate, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                        var result = db.Rpt_Booking_Summary_Revenue_B2B(profileCode, profileName, taxNo, bookingStatus, _fromdate, _todate, siteId).ToList();

                        ExcelWorksheet ws = pck.Workbook.Worksheets.Add("Sheet1");

                        // Writes one row per result item, starting at row 2, with one column per
                        // public property.
                        ws.Cells[2, 1].LoadFromCollection(result);
                        // Taken before the using block ends, because the package is disposed on
                        // leaving it, including on the return below.
                        bytes = pck.GetAsByteArray();

                        string reportName = String.Format("ExportRptBookingSummaryRevenue.xlsx");

                        return File(bytes, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", reportName);

                    }
                    catch (Exception ex)
                    {
                        // After a failure, control falls through and the form is rebuilt and shown
                        // again.
                        ModelState.AddModelError("", "Có lỗi xảy ra. Hãy thử lại.");
                    }
                }
            }
            // Echoes the inputs back. The fourth SelectList argument keeps each drop-down on the
            // user's choice.
            ViewBag.FromDate = fromdate;
            ViewBag.ToDate = todate;
            ViewBag.ProfileCode = new SelectList(db.m_Profile.Where(x => x.IsDelete == null || x.IsDelete == false).OrderBy(x => x.ProfileCode).Select(x => new { ProfileCode = x.ProfileCode }).Distinct(), "ProfileCode", "ProfileCode", profileCode);
            ViewBag.ProfileName = new SelectList(db.m_Profile.Where(x => x.IsDelete == null || x.IsDelete == false).OrderBy(x => x.Name).Select(x => new { ProfileName = x.Name }).Distinct(), "ProfileName", "ProfileName", profileName);
            ViewBag.BookingStatus = new SelectList(CommonData.BOOKING_STATUS, "Item1", "Item2", bookingStatus);

            return View();

        }

        /// <summary>
        /// MVC calls this when it releases the controller, which frees the context's connection.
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
