/*
 * Builds an Excel download of active m_Site rows, filtered the same way as the site list grid.
 * Export receives the grid's state as a JSON string and turns it into DTParameters. It collects
 * each column's search text, then filters and sorts the sites in memory. It projects them to a
 * flat row shape and writes that into a one-sheet workbook with EPPlus. The two branches differ
 * only in whether Para1 also restricts SiteCode, and Para0 being empty or not picks the branch.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.Mvc;
using Newtonsoft.Json;
using WebsiteProject.Models;
using WebsiteProject.Helper;
using System.IO;
using System.Dynamic;
using OfficeOpenXml;

namespace WebsiteProject.Controllers
{
    public partial class m_SiteController : BaseController
    {
        /// <summary>
        /// As a GET action it receives the whole grid state in the query string as data, which must
        /// be a non-null JSON object or the first line throws.
        /// </summary>
        [HttpGet]
        public FileContentResult Export(string data)
        {
            // Backslashes are removed and outer double quotes trimmed, so a value sent quoted and
            // escaped, such as "{\"Start\":0}", parses as {"Start":0}.
            data = data.Replace(@"\", string.Empty).Trim(new Char[] { '"' });
            DTParameters param = JsonConvert.DeserializeObject<DTParameters>(data);
            // Search texts are kept as typed, by column position. The filters read positions 1 to
            // 31 except 27, so Columns needs at least 32 entries or indexing throws. A null value
            // is not treated as empty by the == "" tests.
            var columnSearch = new List<string>();
            foreach (DTColumn column in param.Columns)
            {
                columnSearch.Add(column.Search.Value);
            }
            // An empty Para0 selects the branch without the extra SiteCode filter from Para1.
            if (string.IsNullOrEmpty(param.Para0))
            {
                // AsEnumerable loads every m_Site row and evaluates this predicate in memory, so
                // ToLower, formatted ToString and string.Join run as plain C#; AsQueryable only
                // rewraps the result for SortBy with param.SortOrder. A clause passes when its
                // search text is empty. Text columns match by case-insensitive substring, and
                // positions 2 and 5 both test Email. Numbers such as BookingCount need the exact
                // string, so 5 does not match 50. Position 11 is a substring of the setting ID, so
                // 1 matches 1, 10 and 21. Dates are compared as dd/MM/yyyy text, so /03/ matches
                // any March date.
                IQueryable<m_Site> query = db.m_Site.AsEnumerable().Where(x => x.Inactive == false &&
                 (columnSearch[1] == "" || (x.SiteCode != null && x.SiteCode.ToLower().Contains(columnSearch[1].ToLower()))) &&
                 (columnSearch[2] == "" || (x.Email != null && x.Email.ToLower().Contains(columnSearch[2].ToLower()))) &&
                 (columnSearch[3] == "" || (x.FeaturedBoosts.ToString() == (columnSearch[3].ToLower()))) &&
                 (columnSearch[4] == "" || (x.Hotline != null && x.Hotline.ToLower().Contains(columnSearch[4].ToLower()))) &&
                 (columnSearch[5] == "" || (x.Email != null && x.Email.ToLower().Contains(columnSearch[5].ToLower()))) &&
                 (columnSearch[6] == "" || (x.Lat.ToString() == (columnSearch[6]))) &&
                 (columnSearch[7] == "" || (x.Lng.ToString() == (columnSearch[7]))) &&
                 (columnSearch[8] == "" || (x.LogoUrl != null && x.LogoUrl.ToLower().Contains(columnSearch[8].ToLower()))) &&
                 (columnSearch[9] == "" || (x.PhoneNum != null && x.PhoneNum.ToLower().Contains(columnSearch[9].ToLower()))) &&
                 (columnSearch[10] == "" || (x.StarRanking.ToString() == (columnSearch[10]))) &&
                 (columnSearch[11] == "" || ((x.SiteSettingID != null) && x.m_SiteSetting.ID.ToString().Contains(columnSearch[11].ToLower()))) &&
                 (columnSearch[12] == "" || ((x.BookingCount != null) && x.BookingCount.Value.ToString() == (columnSearch[12]))) &&
                 (columnSearch[13] == "" || ((x.ViewCount != null) && x.ViewCount.Value.ToString() == (columnSearch[13]))) &&
                 (columnSearch[14] == "" || ((x.LastBookingCreated != null) && x.LastBookingCreated.Value.ToString("dd/MM/yyyy").Contains(columnSearch[14]))) &&
                 (columnSearch[15] == "" || (x.PriceFrom.ToString() == (columnSearch[15]))) &&
                 (columnSearch[16] == "" || (x.CurrencyCode != null && x.CurrencyCode.ToLower().Contains(columnSearch[16].ToLower()))) &&
                 (columnSearch[17] == "" || (x.OtherRefLink1 != null && x.OtherRefLink1.ToLower().Contains(columnSearch[17].ToLower()))) &&
                 (columnSearch[18] == "" || (x.OtherRefLink2 != null && x.OtherRefLink2.ToLower().Contains(columnSearch[18].ToLower()))) &&
                 (columnSearch[19] == "" || (x.SaleContacts != null && x.SaleContacts.ToLower().Contains(columnSearch[19].ToLower()))) &&
                 (columnSearch[20] == "" || (x.SalePhoneNums != null && x.SalePhoneNums.ToLower().Contains(columnSearch[20].ToLower()))) &&
                 (columnSearch[21] == "" || ((x.WardID != null) && (string.Join("/", x.m_Ward.m_Ward_i18n.Select(y => y.Name)).ToLower().Contains(columnSearch[21].ToLower())))) &&
                 (columnSearch[22] == "" || ((x.WardID != null) && (string.Join("/", x.m_Ward.m_District.m_District_i18n.Select(y => y.Name)).ToLower().Contains(columnSearch[22].ToLower())))) &&
                 (columnSearch[23] == "" || ((x.WardID != null) && (string.Join("/", x.m_Ward.m_District.m_City.m_City_i18n.Select(y => y.Name)).ToLower().Contains(columnSearch[23].ToLower())))) &&
                 (columnSearch[24] == "" || (x.ServerName != null && x.ServerName.ToLower().Contains(columnSearch[24].ToLower()))) &&
                 (columnSearch[25] == "" || (x.DatabaseName != null && x.DatabaseName.ToLower().Contains(columnSearch[25].ToLower()))) &&
                 (columnSearch[26] == "" || (x.Username != null && x.Username.ToLower().Contains(columnSearch[26].ToLower()))) &&
                 (columnSearch[28] == "" || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[28].ToLower()))) &&
                 (columnSearch[29] == "" || ((x.CreatedDate != null) && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[29]))) &&
                 (columnSearch[30] == "" || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[30].ToLower()))) &&
                 (columnSearch[31] == "" || ((x.UpdatedDate != null) && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[31])))
                ).AsQueryable().SortBy(param.SortOrder);

                // The property order here becomes the sheet's column order and the names become
                // its header row. Ward, District and City join every translated name with a slash,
                // so a ward named A and B reads A/B; they are empty when WardID is null. ID is not
                // exported.
                var data_Export = query.Select(x => new
                {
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
                    Ward = (x.WardID != null) ? string.Join("/", x.m_Ward.m_Ward_i18n.Select(y => y.Name)) : "",
                    District = (x.WardID != null) ? string.Join("/", x.m_Ward.m_District.m_District_i18n.Select(y => y.Name)) : "",
                    City = (x.WardID != null) ? string.Join("/", x.m_Ward.m_District.m_City.m_City_i18n.Select(y => y.Name)) : "",
                    ServerName = x.ServerName,
                    DatabaseName = x.DatabaseName,
                    Username = x.Username,
                    CreatedBy = x.CreatedBy,
                    CreatedDate = x.CreatedDate,
                    UpdatedBy = x.UpdatedBy,
                    UpdatedDate = x.UpdatedDate,
                });

                // The using block disposes the package only after GetAsByteArray has serialised
                // the workbook into bytes.
                byte[] bytes = null;
                using (ExcelPackage excel = new ExcelPackage())
                {
                    ExcelWorksheet ws = excel.Workbook.Worksheets.Add("Sheet1");
                    // With true, LoadFromCollection writes the property names in row 1 and one
                    // site per row from row 2. The deferred query is enumerated here, which is
                    // when the load, filter and sort actually run.
                    ws.Cells[1, 1].LoadFromCollection(data_Export, true);
                    bytes = excel.GetAsByteArray();
                }
                // The download name is fixed; String.Format with no arguments returns it
                // unchanged.
                string excelName = String.Format("ExportData.xlsx");
                // The MIME type tells the browser the bytes are an .xlsx workbook.
                return File(bytes, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", excelName);
            }
            else
            {
                // Same predicate as the other branch plus one clause: when Para1 is not null,
                // SiteCode must contain it case-insensitively, in addition to any column 1 search,
                // so both must match.
                IQueryable<m_Site> query = db.m_Site.AsEnumerable().Where(x => x.Inactive == false &&
                (param.Para1 == null || (x.SiteCode != null && x.SiteCode.ToLower().Contains(param.Para1.ToLower()))) &&
                (columnSearch[1] == "" || (x.SiteCode != null && x.SiteCode.ToLower().Contains(columnSearch[1].ToLower()))) &&
                (columnSearch[2] == "" || (x.Email != null && x.Email.ToLower().Contains(columnSearch[2].ToLower()))) &&
                (columnSearch[3] == "" || (x.FeaturedBoosts.ToString() == (columnSearch[3].ToLower()))) &&
                (columnSearch[4] == "" || (x.Hotline != null && x.Hotline.ToLower().Contains(columnSearch[4].ToLower()))) &&
                (columnSearch[5] == "" || (x.Email != null && x.Email.ToLower().Contains(columnSearch[5].ToLower()))) &&
                (columnSearch[6] == "" || (x.Lat.ToString() == (columnSearch[6]))) &&
                (columnSearch[7] == "" || (x.Lng.ToString() == (columnSearch[7]))) &&
                (columnSearch[8] == "" || (x.LogoUrl != null && x.LogoUrl.ToLower().Contains(columnSearch[8].ToLower()))) &&
                (columnSearch[9] == "" || (x.PhoneNum != null && x.PhoneNum.ToLower().Contains(columnSearch[9].ToLower()))) &&
                (columnSearch[10] == "" || (x.StarRanking.ToString() == (columnSearch[10]))) &&
                (columnSearch[11] == "" || ((x.SiteSettingID != null) && x.m_SiteSetting.ID.ToString().Contains(columnSearch[11].ToLower()))) &&
                (columnSearch[12] == "" || ((x.BookingCount != null) && x.BookingCount.Value.ToString() == (columnSearch[12]))) &&
                (columnSearch[13] == "" || ((x.ViewCount != null) && x.ViewCount.Value.ToString() == (columnSearch[13]))) &&
                (columnSearch[14] == "" || ((x.LastBookingCreated != null) && x.LastBookingCreated.Value.ToString("dd/MM/yyyy").Contains(columnSearch[14]))) &&
                (columnSearch[15] == "" || (x.PriceFrom.ToString() == (columnSearch[15]))) &&
                (columnSearch[16] == "" || (x.CurrencyCode != null && x.CurrencyCode.ToLower().Contains(columnSearch[16].ToLower()))) &&
                (columnSearch[17] == "" || (x.OtherRefLink1 != null && x.OtherRefLink1.ToLower().Contains(columnSearch[17].ToLower()))) &&
                (columnSearch[18] == "" || (x.OtherRefLink2 != null && x.OtherRefLink2.ToLower().Contains(columnSearch[18].ToLower()))) &&
                (columnSearch[19] == "" || (x.SaleContacts != null && x.SaleContacts.ToLower().Contains(columnSearch[19].ToLower()))) &&
                (columnSearch[20] == "" || (x.SalePhoneNums != null && x.SalePhoneNums.ToLower().Contains(columnSearch[20].ToLower()))) &&
                (columnSearch[21] == "" || ((x.WardID != null) && (string.Join("/", x.m_Ward.m_Ward_i18n.Select(y => y.Name)).ToLower().Contains(columnSearch[21].ToLower())))) &&
                (columnSearch[22] == "" || ((x.WardID != null) && (string.Join("/", x.m_Ward.m_District.m_District_i18n.Select(y => y.Name)).ToLower().Contains(columnSearch[22].ToLower())))) &&
                (columnSearch[23] == "" || ((x.WardID != null) && (string.Join("/", x.m_Ward.m_District.m_City.m_City_i18n.Select(y => y.Name)).ToLower().Contains(columnSearch[23].ToLower())))) &&
                (columnSearch[24] == "" || (x.ServerName != null && x.ServerName.ToLower().Contains(columnSearch[24].ToLower()))) &&
                (columnSearch[25] == "" || (x.DatabaseName != null && x.DatabaseName.ToLower().Contains(columnSearch[25].ToLower()))) &&
                (columnSearch[26] == "" || (x.Username != null && x.Username.ToLower().Contains(columnSearch[26].ToLower()))) &&
                (columnSearch[28] == "" || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[28].ToLower()))) &&
                (columnSearch[29] == "" || ((x.CreatedDate != null) && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[29]))) &&
                (columnSearch[30] == "" || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[30].ToLower()))) &&
                (columnSearch[31] == "" || ((x.UpdatedDate != null) && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[31])))
                ).AsQueryable().SortBy(param.SortOrder);

                // Identical to the projection in the other branch; the two must stay in step for
                // both exports to share one column layout.
                var data_Export = query.Select(x => new
                {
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
                    Ward = (x.WardID != null) ? string.Join("/", x.m_Ward.m_Ward_i18n.Select(y => y.Name)) : "",
                    District = (x.WardID != null) ? string.Join("/", x.m_Ward.m_District.m_District_i18n.Select(y => y.Name)) : "",
                    City = (x.WardID != null) ? string.Join("/", x.m_Ward.m_District.m_City.m_City_i18n.Select(y => y.Name)) : "",
                    ServerName = x.ServerName,
                    DatabaseName = x.DatabaseName,
                    Username = x.Username,
                    CreatedBy = x.CreatedBy,
                    CreatedDate = x.CreatedDate,
                    UpdatedBy = x.UpdatedBy,
                    UpdatedDate = x.UpdatedDate,
                });

                // Writes and returns the workbook exactly as the other branch does.
                byte[] bytes = null;
                using (ExcelPackage excel = new ExcelPackage())
                {
                    ExcelWorksheet ws = excel.Workbook.Worksheets.Add("Sheet1");
                    ws.Cells[1, 1].LoadFromCollection(data_Export, true);
                    bytes = excel.GetAsByteArray();
                }
                string excelName = String.Format("ExportData.xlsx");
                return File(bytes, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", excelName);
            }
        }
    }
}
