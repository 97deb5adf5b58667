/*
 * Serves the site administration grid: Index renders the page and passes three query-string values
 * to the view, and DataHandler answers the grid's server-side paging requests. DataHandler reads a
 * search string for each column from a DTParameters request. It keeps the m_Site rows that are not
 * deleted and match every non-null search, and narrows by site code when Para0 is present. It then
 * sorts, and projects one page into ezSite rows inside a DTResult. All data comes from the one
 * ezTicketEntities context the controller holds, and any exception is returned as a message
 * object, not an error status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using WebsiteProject.Helper;
using WebsiteProject.Models;
using System.Data.SqlClient;
using Dapper;
using System.Web.UI.WebControls;


namespace WebsiteProject.Controllers
{
    [AuthorizeController]
    public partial class m_SiteController : BaseController
    {
        /// <summary>
        /// One entity context per controller instance. ASP.NET MVC builds a new controller for each
        /// request, so both actions share it only within that request.
        /// </summary>
        ezTicketEntities db = new ezTicketEntities();
        //
        // GET: /m_Site/
        public ActionResult Index(string flag, string code, string state= "false")
        {
            // Code, flag and state are handed to the view unchanged; nothing here checks or parses
            // them.
            ViewBag.Code = code;
            ViewBag.Flag = flag;
            // When the query string omits state it defaults to the string "false", not a bool, so
            // the view receives text either way.
            ViewBag.State = state;
            // Renders the view that matches the action name, which reads the three ViewBag values
            // set above.
            return View();
        }
        /// <summary>
        /// Returns one page of sites, filtered and sorted, for a grid that posts DTParameters. It
        /// also returns the counts the grid needs for its pager.
        /// </summary>
        public JsonResult DataHandler(DTParameters param)
        {
            // Everything from reading the columns to serialising the result sits inside this try,
            // so any exception reaches the catch below, including an index past the end of the
            // search list.
            try
            {
                // Gathers each column's search text by its position in the request, so the numbers
                // used in the predicates below are column positions. A null entry means that
                // column has no filter. If Columns is null the loop throws and the catch answers
                // with the message.
                List<string> ColumnSearch = new List<string>();
                foreach (var item in param.Columns)
                {
                    ColumnSearch.Add(item.Search.Value);
                }
                // Both branches below replace this list, so the empty list is only an initial
                // value.
                var DataResult = new List<m_Site>();
                // Only whether Para0 is null is tested; its value is never read. When it is set,
                // the else branch adds a SiteCode filter taken from Para1 on top of the same
                // column filters.
                if (param.Para0 == null) {
                    // AsEnumerable makes the whole m_Site set load and every condition run in
                    // memory as LINQ to Objects. That is why ToLower, formatted ToString and
                    // string.Join over navigation collections can be used here. Text columns match
                    // case-insensitively by substring. Numeric columns 3, 6, 7, 10, 12, 13 and 15
                    // must equal the value's ToString exactly. Positions 0 and 27 carry no
                    // condition. Columns must hold at least 32 entries, or an index throws once a
                    // row reaches that term.
                    DataResult = db.m_Site.AsEnumerable().Where(x => (x.IsDelete == null || x.IsDelete == false)
                                                       && (ColumnSearch[1] == null || (x.SiteCode != null && x.SiteCode.ToLower().Contains(ColumnSearch[1].ToLower())))
                                                       && (ColumnSearch[2] == null || (x.Email != null && x.Email.ToLower().Contains(ColumnSearch[2].ToLower())))
                                                       && (ColumnSearch[3] == null || (x.FeaturedBoosts.ToString() == ColumnSearch[3].ToLower()))
                                                       && (ColumnSearch[4] == null || (x.Hotline != null && x.Hotline.ToLower().Contains(ColumnSearch[4].ToLower())))
                                                       && (ColumnSearch[5] == null || (x.Email != null && x.Email.ToLower().Contains(ColumnSearch[5].ToLower())))
                                                       && (ColumnSearch[6] == null || (x.Lat.ToString() == ColumnSearch[6]))
                                                       && (ColumnSearch[7] == null || (x.Lng.ToString() == ColumnSearch[7]))
                                                       && (ColumnSearch[8] == null || (x.LogoUrl != null && x.LogoUrl.ToLower().Contains(ColumnSearch[8].ToLower())))
                                                       && (ColumnSearch[9] == null || (x.PhoneNum != null && x.PhoneNum.ToLower().Contains(ColumnSearch[9].ToLower())))
                                                       && (ColumnSearch[10] == null || (x.StarRanking.ToString() == ColumnSearch[10]))
                                                       && (ColumnSearch[11] == null || (x.SiteSettingID != null && x.m_SiteSetting.ID.ToString().Contains(ColumnSearch[11].ToLower())))
                                                       && (ColumnSearch[12] == null || (x.BookingCount != null && x.BookingCount.Value.ToString() == ColumnSearch[12]))
                                                       && (ColumnSearch[13] == null || (x.ViewCount != null && x.ViewCount.Value.ToString() == ColumnSearch[13]))
                                                       && (ColumnSearch[14] == null || (x.LastBookingCreated != null && x.LastBookingCreated.Value.ToString("dd/MM/yyyy").Contains(ColumnSearch[14])))
                                                       && (ColumnSearch[15] == null || (x.PriceFrom.ToString() == ColumnSearch[15]))
                                                       && (ColumnSearch[16] == null || (x.CurrencyCode != null && x.CurrencyCode.ToLower().Contains(ColumnSearch[16].ToLower())))
                                                       && (ColumnSearch[17] == null || (x.OtherRefLink1 != null && x.OtherRefLink1.ToLower().Contains(ColumnSearch[17].ToLower())))
                                                       && (ColumnSearch[18] == null || (x.OtherRefLink2 != null && x.OtherRefLink2.ToLower().Contains(ColumnSearch[18].ToLower())))
                                                       && (ColumnSearch[19] == null || (x.SaleContacts != null && x.SaleContacts.ToLower().Contains(ColumnSearch[19].ToLower())))
                                                       && (ColumnSearch[20] == null || (x.SalePhoneNums != null && x.SalePhoneNums.ToLower().Contains(ColumnSearch[20].ToLower())))
                                                       && (ColumnSearch[21] == null || (x.WardID != null && string.Join("/", x.m_Ward.m_Ward_i18n.Select(y => y.Name)).ToLower().Contains(ColumnSearch[21].ToLower())))
                                                       && (ColumnSearch[22] == null || (x.WardID != null && string.Join("/", x.m_Ward.m_District.m_District_i18n.Select(y => y.Name)).ToLower().Contains(ColumnSearch[22].ToLower())))
                                                       && (ColumnSearch[23] == null || (x.WardID != null && string.Join("/", x.m_Ward.m_District.m_City.m_City_i18n.Select(y => y.Name)).ToLower().Contains(ColumnSearch[23].ToLower())))
                                                       && (ColumnSearch[24] == null || (x.ServerName != null && x.ServerName.ToLower().Contains(ColumnSearch[24].ToLower())))
                                                       && (ColumnSearch[25] == null || (x.DatabaseName != null && x.DatabaseName.ToLower().Contains(ColumnSearch[25].ToLower())))
                                                       && (ColumnSearch[26] == null || (x.Username != null && x.Username.ToLower().Contains(ColumnSearch[26].ToLower())))
                                                       && (ColumnSearch[28] == null || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(ColumnSearch[28].ToLower())))
                                                       && (ColumnSearch[29] == null || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(ColumnSearch[29])))
                                                       && (ColumnSearch[30] == null || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(ColumnSearch[30].ToLower())))
                                                       && (ColumnSearch[31] == null || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(ColumnSearch[31])))
                                                     )
                                                      .AsQueryable().SortBy(param.SortOrder).ToList();
                } else
                {
                    // Adds a case-insensitive substring match of Para1 against SiteCode; a null
                    // Para1 adds nothing. Column 11 tests a substring of the setting ID, so a
                    // search of 1 matches IDs 1, 10 or 21. Dates become dd/MM/yyyy text before a
                    // substring test, so a search of /03/ matches any date in March. Columns 21 to
                    // 23 join all translated names with "/", so names A and B become a/b and
                    // either name matches. Keep both predicates in step, since they use the same
                    // positions.
                    DataResult = db.m_Site.AsEnumerable().Where(x => (x.IsDelete == null || x.IsDelete == false)
                                                        && (param.Para1 == null || (x.SiteCode != null && x.SiteCode.ToLower().Contains(param.Para1.ToLower())))
                                                       && (ColumnSearch[1] == null || (x.SiteCode != null && x.SiteCode.ToLower().Contains(ColumnSearch[1].ToLower())))
                                                       && (ColumnSearch[2] == null || (x.Email != null && x.Email.ToLower().Contains(ColumnSearch[2].ToLower())))
                                                       && (ColumnSearch[3] == null || (x.FeaturedBoosts.ToString() == ColumnSearch[3].ToLower()))
                                                       && (ColumnSearch[4] == null || (x.Hotline != null && x.Hotline.ToLower().Contains(ColumnSearch[4].ToLower())))
                                                       && (ColumnSearch[5] == null || (x.Email != null && x.Email.ToLower().Contains(ColumnSearch[5].ToLower())))
                                                       && (ColumnSearch[6] == null || (x.Lat.ToString() == ColumnSearch[6]))
                                                       && (ColumnSearch[7] == null || (x.Lng.ToString() == ColumnSearch[7]))
                                                       && (ColumnSearch[8] == null || (x.LogoUrl != null && x.LogoUrl.ToLower().Contains(ColumnSearch[8].ToLower())))
                                                       && (ColumnSearch[9] == null || (x.PhoneNum != null && x.PhoneNum.ToLower().Contains(ColumnSearch[9].ToLower())))
                                                       && (ColumnSearch[10] == null || (x.StarRanking.ToString() == ColumnSearch[10]))
                                                       && (ColumnSearch[11] == null || (x.SiteSettingID != null && x.m_SiteSetting.ID.ToString().Contains(ColumnSearch[11].ToLower())))
                                                       && (ColumnSearch[12] == null || (x.BookingCount != null && x.BookingCount.Value.ToString() == ColumnSearch[12]))
                                                       && (ColumnSearch[13] == null || (x.ViewCount != null && x.ViewCount.Value.ToString() == ColumnSearch[13]))
                                                       && (ColumnSearch[14] == null || (x.LastBookingCreated != null && x.LastBookingCreated.Value.ToString("dd/MM/yyyy").Contains(ColumnSearch[14])))
                                                       && (ColumnSearch[15] == null || (x.PriceFrom.ToString() == ColumnSearch[15]))
                                                       && (ColumnSearch[16] == null || (x.CurrencyCode != null && x.CurrencyCode.ToLower().Contains(ColumnSearch[16].ToLower())))
                                                       && (ColumnSearch[17] == null || (x.OtherRefLink1 != null && x.OtherRefLink1.ToLower().Contains(ColumnSearch[17].ToLower())))
                                                       && (ColumnSearch[18] == null || (x.OtherRefLink2 != null && x.OtherRefLink2.ToLower().Contains(ColumnSearch[18].ToLower())))
                                                       && (ColumnSearch[19] == null || (x.SaleContacts != null && x.SaleContacts.ToLower().Contains(ColumnSearch[19].ToLower())))
                                                       && (ColumnSearch[20] == null || (x.SalePhoneNums != null && x.SalePhoneNums.ToLower().Contains(ColumnSearch[20].ToLower())))
                                                       && (ColumnSearch[21] == null || (x.WardID != null && string.Join("/", x.m_Ward.m_Ward_i18n.Select(y => y.Name)).ToLower().Contains(ColumnSearch[21].ToLower())))
                                                       && (ColumnSearch[22] == null || (x.WardID != null && string.Join("/", x.m_Ward.m_District.m_District_i18n.Select(y => y.Name)).ToLower().Contains(ColumnSearch[22].ToLower())))
                                                       && (ColumnSearch[23] == null || (x.WardID != null && string.Join("/", x.m_Ward.m_District.m_City.m_City_i18n.Select(y => y.Name)).ToLower().Contains(ColumnSearch[23].ToLower())))
                                                       && (ColumnSearch[24] == null || (x.ServerName != null && x.ServerName.ToLower().Contains(ColumnSearch[24].ToLower())))
                                                       && (ColumnSearch[25] == null || (x.DatabaseName != null && x.DatabaseName.ToLower().Contains(ColumnSearch[25].ToLower())))
                                                       && (ColumnSearch[26] == null || (x.Username != null && x.Username.ToLower().Contains(ColumnSearch[26].ToLower())))
                                                       && (ColumnSearch[28] == null || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(ColumnSearch[28].ToLower())))
                                                       && (ColumnSearch[29] == null || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(ColumnSearch[29])))
                                                       && (ColumnSearch[30] == null || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(ColumnSearch[30].ToLower())))
                                                       && (ColumnSearch[31] == null || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(ColumnSearch[31])))
                                                     )
                                                      .AsQueryable().SortBy(param.SortOrder).ToList();
                }
                // Sorting happens before paging, so Skip(Start).Take(Length) picks from the
                // sorted, filtered list: Start 20 with Length 10 yields the 21st to 30th rows.
                // recordsFiltered and recordsTotal both carry the filtered count, so the grid's
                // total reflects the active filters. Ward, District and City are empty strings
                // when WardID is null, and the navigation chain is then never read. Draw is echoed
                // back so the client can match this reply to its request.
                var result = new DTResult<ezSite>
                {
                    draw = param.Draw,
                    data = DataResult.Select(x => new ezSite
                    {
                        ID = x.ID,
                        SiteCode = x.SiteCode,
                        Email = x.Email,
                        FeaturedBoosts = x.FeaturedBoosts,
                        Hotline = x.Hotline,
                        Lat = x.Lat,
                        Lng = x.Lng,
                        LogoUrl = x.LogoUrl,
                        PhoneNum = x.PhoneNum,
                        StarRanking = x.StarRanking,
                        SiteSettingID = x.SiteSettingID,
                        BookingCount = x.BookingCount,
                        ViewCount = x.ViewCount,
                        LastBookingCreated = x.LastBookingCreated,
                        PriceFrom = x.PriceFrom,
                        CurrencyCode = x.CurrencyCode,
                        OtherRefLink1 = x.OtherRefLink1,
                        OtherRefLink2 = x.OtherRefLink2,
                        SaleContacts = x.SaleContacts,
                        SalePhoneNums = x.SalePhoneNums,
                        Ward = x.WardID != null ? string.Join("/" , x.m_Ward.m_Ward_i18n.Select(y => y.Name)) : "",
                        District = x.WardID != null ? string.Join("/", x.m_Ward.m_District.m_District_i18n.Select(y => y.Name)) : "",
                        City = x.WardID != null ? string.Join("/", x.m_Ward.m_District.m_City.m_City_i18n.Select(y => y.Name)) : "",
                        ServerName = x.ServerName,
                        DatabaseName = x.DatabaseName,
                        Username = x.Username,
                        CreatedBy = x.CreatedBy,
                        CreatedDate = x.CreatedDate,
                        UpdatedBy = x.UpdatedBy,
                        UpdatedDate = x.UpdatedDate
                    }).Skip(param.Start).Take(param.Length).ToList(),
                    recordsFiltered = DataResult.Count(),
                    recordsTotal = DataResult.Count()
                };
                // Json without JsonRequestBehavior.AllowGet makes MVC refuse GET requests, so the
                // grid has to POST to this action.
                var jsondata = Json(result);
                // Lifts the JavaScriptSerializer length limit so that a large page of sites does
                // not fail to serialise.
                jsondata.MaxJsonLength = int.MaxValue;
                return jsondata;
            }
            catch (Exception ex)
            {
                // A failure still returns normal JSON: a Msg<string> built from the exception
                // message. The client has to recognise this shape in place of a DTResult, because
                // the HTTP status gives no sign of the error.
                return Json(new Msg<string>(ex.Message));
            }
        }        
	}
}
