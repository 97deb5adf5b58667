/*
 * Builds an Excel workbook of active, non-deleted employee records that match the filters sent by
 * a data-table grid, and returns it as a download. A single GET action decodes the grid's JSON
 * parameters, collects each column's search text by position, and filters the employee set in
 * memory. It then sorts the rows, projects them into flat rows with lookup names, writes them to
 * one worksheet with EPPlus, and returns the bytes as an .xlsx file. Two near-identical branches
 * exist: the one taken when Para0 is empty ignores Para1, while the other also filters master
 * codes by Para1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.UI.WebControls;
using OfficeOpenXml;
using WebsiteProject;
using WebsiteProject.Helper;
using WebsiteProject.Models;
using Newtonsoft.Json;

namespace WebsiteProject.Controllers
{
    public partial class m_EmployeeController : BaseController
    {
        #region Export
        /// <summary>
        /// Returns an .xlsx file built from the grid's current filters and sort order. The data
        /// argument carries a JSON-serialized DTParameters object in the query string.
        /// </summary>
        [HttpGet]
        public FileContentResult Export(string data)
        {
            // The JSON can arrive escaped and wrapped in quotes, for example "{\"Columns\":...}"
            // with outer quotes. Removing every backslash and trimming the outer quote characters
            // turns it back into plain JSON, but it also strips any backslash that belongs inside
            // a search value.
            data = data.Replace("\\", string.Empty).Trim(new char[] { '"' });
            // Columns, SortOrder, Para0 and Para1 are all read from this object, so
            // deserialization has to succeed before any filtering can start.
            var param = JsonConvert.DeserializeObject<DTParameters>(data);
            // Search values are stored by column position so the predicates below can address them
            // as columnSearch[1] to columnSearch[26]. The Columns array therefore needs at least
            // 27 entries, or the indexer throws; entry 0 is collected but never read.
            List<string> columnSearch = new List<string>();
            foreach (var item in param.Columns)
            {
                columnSearch.Add(item.Search.Value);
            }
            // Para0 only chooses the branch here and its value is not used afterwards. Only a null
            // or empty Para0 takes this branch, which skips the Para1 master-code filter.
            if (string.IsNullOrEmpty(param.Para0))
            {
                // AsEnumerable loads the employee rows and filters them in memory, which allows
                // ToLower and ToString("dd/MM/yyyy") inside the predicate. An empty search value
                // switches off that column's test. Text fields match a case-insensitive substring.
                // Dates are formatted first and then matched as a substring, so a birth date of 5
                // March 1990 becomes "05/03/1990" and the search "03/1990" matches it. ID and
                // number fields must equal the search text exactly, so DepartmentID 7 matches "7"
                // but not "07". A record with a null field fails any active filter on that field.
                IQueryable<m_Employee> data_source_no_para = db.m_Employee.AsEnumerable().Where(x => (x.Inactive == false && (x.IsDelete == null || x.IsDelete == false) &&
                                                                                (columnSearch[1] == "" || (x.MasterCode != null && x.MasterCode.ToLower().Contains(columnSearch[1].ToLower()))) &&
                                                                                (columnSearch[2] == "" || (x.EmployeeCode != null && x.EmployeeCode.ToLower().Contains(columnSearch[2].ToLower()))) &&
                                                                                (columnSearch[3] == "" || (x.EmployeeName != null && x.EmployeeName.ToLower().Contains(columnSearch[3].ToLower()))) &&
                                                                                (columnSearch[4] == "" || (x.DateOfBirth != null && x.DateOfBirth.Value.ToString("dd/MM/yyyy").Contains(columnSearch[4]))) &&
                                                                                (columnSearch[5] == "" || (x.Sex != null && x.Sex.Value.ToString() == columnSearch[5])) &&
                                                                                (columnSearch[6] == "" || (x.DepartmentID != null && x.DepartmentID.Value.ToString() == columnSearch[6])) &&
                                                                                (columnSearch[7] == "" || (x.PositionID != null && x.PositionID.Value.ToString() == columnSearch[7])) &&
                                                                                (columnSearch[8] == "" || (x.WardID != null && x.WardID.Value.ToString() == columnSearch[8])) &&
                                                                                (columnSearch[9] == "" || (x.DistrictID != null && x.DistrictID.Value.ToString() == columnSearch[9])) &&
                                                                                (columnSearch[10] == "" || (x.CityID != null && x.CityID.Value.ToString() == columnSearch[10])) &&
                                                                                (columnSearch[11] == "" || (x.Address != null && x.Address.ToLower().Contains(columnSearch[11].ToLower()))) &&
                                                                                (columnSearch[12] == "" || (x.Telephone != null && x.Telephone.ToLower().Contains(columnSearch[12].ToLower()))) &&
                                                                                (columnSearch[13] == "" || (x.IdentityNo != null && x.IdentityNo.ToLower().Contains(columnSearch[13].ToLower()))) &&
                                                                                (columnSearch[14] == "" || (x.IdentityDate != null && x.IdentityDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[14]))) &&
                                                                                (columnSearch[15] == "" || (x.IdentityPlace != null && x.IdentityPlace.ToLower().Contains(columnSearch[15].ToLower()))) &&
                                                                                (columnSearch[16] == "" || (x.WorkingDate != null && x.WorkingDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[16]))) &&
                                                                                (columnSearch[17] == "" || (x.EmployeeTypeID != null && x.EmployeeTypeID.Value.ToString() == columnSearch[17])) &&
                                                                                (columnSearch[18] == "" || (x.EmployeeGroupID != null && x.EmployeeGroupID.Value.ToString() == columnSearch[18])) &&
                                                                                (columnSearch[19] == "" || (x.MaxdayZone != null && x.MaxdayZone.Value.ToString() == columnSearch[19])) &&
                                                                                (columnSearch[20] == "" || (x.LicensePlate1 != null && x.LicensePlate1.ToLower().Contains(columnSearch[20].ToLower()))) &&
                                                                                (columnSearch[21] == "" || (x.LicensePlate2 != null && x.LicensePlate2.ToLower().Contains(columnSearch[21].ToLower()))) &&
                                                                                (columnSearch[22] == "" || (x.Description != null && x.Description.ToLower().Contains(columnSearch[22].ToLower()))) &&
                                                                                (columnSearch[23] == "" || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[23].ToLower()))) &&
                                                                                (columnSearch[24] == "" || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[24]))) &&
                                                                                (columnSearch[25] == "" || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[25].ToLower()))) &&
                                                                                (columnSearch[26] == "" || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[26])))))
                                                .AsQueryable().SortBy(param.SortOrder);

                // Property order in this anonymous type sets the worksheet's column order, and
                // property names become the header texts. Lookup IDs are replaced by names or
                // codes, and an empty string is used when a related record is missing. District
                // and City are read through the ward, not through DistrictID or CityID, so an
                // employee with no ward shows all three blank.
                var data_fill_no_para = data_source_no_para.Select(x => new
                {
                     x.MasterCode,
                     x.EmployeeCode,
                     x.EmployeeName,
                     x.DateOfBirth,
                     x.Sex,
                     Department = (x.m_Department == null ? "" : x.m_Department.Name),
                     Position = (x.m_Position == null ? "" : x.m_Position.Name),
                     Ward = (x.m_Ward == null ? "" : x.m_Ward.Code),
                     District = (x.m_Ward == null ? "" : x.m_Ward.m_District.Code),
                     City = (x.m_Ward == null ? "" : x.m_Ward.m_District.m_City.Code),
                     x.Address,
                     x.Telephone,
                     x.IdentityNo,
                     x.IdentityDate,
                     x.IdentityPlace,
                     x.WorkingDate,
                     EmployeeType = (x.m_EmployeeType == null ? "" : x.m_EmployeeType.Name),
                     EmployeeGroup = (x.m_EmployeeGroup == null ? "" : x.m_EmployeeGroup.Name),
                     x.MaxdayZone,
                     x.LicensePlate1,
                     x.LicensePlate2,
                     x.Description,
                     x.CreatedBy,
                     x.CreatedDate,
                     x.UpdatedBy,
                     x.UpdatedDate,
                });
                // The filter, sort and projection are deferred, so they actually run when
                // LoadFromCollection enumerates data_fill_no_para inside this block.
                byte[] excel_no_para = null;
                // LoadFromCollection writes from cell A1; passing true adds a header row first, so
                // the data starts on row 2.
                using (ExcelPackage package = new ExcelPackage())
                {
                    package.Workbook.Worksheets.Add("Sheet1")
                        .Cells[1, 1].LoadFromCollection(data_fill_no_para, true);
                    // The bytes must be taken before the using block disposes the package.
                    excel_no_para = package.GetAsByteArray();
                }
                // String.Format has no placeholders here, so the name is always ExportData.xlsx.
                var fileName = String.Format("ExportData" + ".xlsx");
                // The MIME type is the standard one for Office Open XML spreadsheets.
                return File(excel_no_para, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", fileName);
            }
            // Uses the same filters as the branch above, plus a master-code filter from Para1.
            // Para1 is switched off only by null, not by an empty string. An empty Para1 still
            // requires a non-null MasterCode, because every string contains "", so rows whose
            // MasterCode is null are dropped.
            IQueryable<m_Employee> data_source = db.m_Employee.AsEnumerable().Where(x => (x.Inactive == false && (x.IsDelete == null || x.IsDelete == false) && (param.Para1 == null || (x.MasterCode != null && x.MasterCode.ToLower().Contains(param.Para1.ToLower()))) &&
                                                                                    (columnSearch[1] == "" || (x.MasterCode != null && x.MasterCode.ToLower().Contains(columnSearch[1].ToLower()))) &&
                                                                                    (columnSearch[2] == "" || (x.EmployeeCode != null && x.EmployeeCode.ToLower().Contains(columnSearch[2].ToLower()))) &&
                                                                                    (columnSearch[3] == "" || (x.EmployeeName != null && x.EmployeeName.ToLower().Contains(columnSearch[3].ToLower()))) &&
                                                                                    (columnSearch[4] == "" || (x.DateOfBirth != null && x.DateOfBirth.Value.ToString("dd/MM/yyyy").Contains(columnSearch[4]))) &&
                                                                                    (columnSearch[5] == "" || (x.Sex != null && x.Sex.Value.ToString() == columnSearch[5])) &&
                                                                                    (columnSearch[6] == "" || (x.DepartmentID != null && x.DepartmentID.Value.ToString() == columnSearch[6])) &&
                                                                                    (columnSearch[7] == "" || (x.PositionID != null && x.PositionID.Value.ToString() == columnSearch[7])) &&
                                                                                    (columnSearch[8] == "" || (x.WardID != null && x.WardID.Value.ToString() == columnSearch[8])) &&
                                                                                    (columnSearch[9] == "" || (x.DistrictID != null && x.DistrictID.Value.ToString() == columnSearch[9])) &&
                                                                                    (columnSearch[10] == "" || (x.CityID != null && x.CityID.Value.ToString() == columnSearch[10])) &&
                                                                                    (columnSearch[11] == "" || (x.Address != null && x.Address.ToLower().Contains(columnSearch[11].ToLower()))) &&
                                                                                    (columnSearch[12] == "" || (x.Telephone != null && x.Telephone.ToLower().Contains(columnSearch[12].ToLower()))) &&
                                                                                    (columnSearch[13] == "" || (x.IdentityNo != null && x.IdentityNo.ToLower().Contains(columnSearch[13].ToLower()))) &&
                                                                                    (columnSearch[14] == "" || (x.IdentityDate != null && x.IdentityDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[14]))) &&
                                                                                    (columnSearch[15] == "" || (x.IdentityPlace != null && x.IdentityPlace.ToLower().Contains(columnSearch[15].ToLower()))) &&
                                                                                    (columnSearch[16] == "" || (x.WorkingDate != null && x.WorkingDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[16]))) &&
                                                                                    (columnSearch[17] == "" || (x.EmployeeTypeID != null && x.EmployeeTypeID.Value.ToString() == columnSearch[17])) &&
                                                                                    (columnSearch[18] == "" || (x.EmployeeGroupID != null && x.EmployeeGroupID.Value.ToString() == columnSearch[18])) &&
                                                                                    (columnSearch[19] == "" || (x.MaxdayZone != null && x.MaxdayZone.Value.ToString() == columnSearch[19])) &&
                                                                                    (columnSearch[20] == "" || (x.LicensePlate1 != null && x.LicensePlate1.ToLower().Contains(columnSearch[20].ToLower()))) &&
                                                                                    (columnSearch[21] == "" || (x.LicensePlate2 != null && x.LicensePlate2.ToLower().Contains(columnSearch[21].ToLower()))) &&
                                                                                    (columnSearch[22] == "" || (x.Description != null && x.Description.ToLower().Contains(columnSearch[22].ToLower()))) &&
                                                                                    (columnSearch[23] == "" || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[23].ToLower()))) &&
                                                                                    (columnSearch[24] == "" || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[24]))) &&
                                                                                    (columnSearch[25] == "" || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[25].ToLower()))) &&
                                                                                    (columnSearch[26] == "" || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[26])))))
                                                    .AsQueryable().SortBy(param.SortOrder);

            // Must stay column-for-column identical to the projection above so both branches
            // produce the same sheet layout. The ward-based District and City lookups and the
            // empty-string defaults follow the same rules.
            var data_fill = data_source.Select(x => new
            {
                 x.MasterCode,
                 x.EmployeeCode,
                 x.EmployeeName,
                 x.DateOfBirth,
                 x.Sex,
                 Department = (x.m_Department == null ? "" : x.m_Department.Name),
                 Position = (x.m_Position == null ? "" : x.m_Position.Name),
                 Ward = (x.m_Ward == null ? "" : x.m_Ward.Code),
                 District = (x.m_Ward == null ? "" : x.m_Ward.m_District.Code),
                 City = (x.m_Ward == null ? "" : x.m_Ward.m_District.m_City.Code),
                 x.Address,
                 x.Telephone,
                 x.IdentityNo,
                 x.IdentityDate,
                 x.IdentityPlace,
                 x.WorkingDate,
                 EmployeeType = (x.m_EmployeeType == null ? "" : x.m_EmployeeType.Name),
                 EmployeeGroup = (x.m_EmployeeGroup == null ? "" : x.m_EmployeeGroup.Name),
                 x.MaxdayZone,
                 x.LicensePlate1,
                 x.LicensePlate2,
                 x.Description,
                 x.CreatedBy,
                 x.CreatedDate,
                 x.UpdatedBy,
                 x.UpdatedDate,
            });

            // As above, the query chain first runs when EPPlus enumerates data_fill, and the row
            // count equals the number of employees that pass every active filter.
            byte[] excel = null;
            using (ExcelPackage package = new ExcelPackage())
            {
                package.Workbook.Worksheets.Add("Sheet1")
                    .Cells[1, 1].LoadFromCollection(data_fill, true);
                // Reads the finished workbook while the package is still open.
                excel = package.GetAsByteArray();
            }
            {
                // The extra braces only scope fileName; the result is the same ExportData.xlsx
                // download as the first branch.
                var fileName = String.Format("ExportData" + ".xlsx");
                return File(excel, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", fileName);
            }
        }
        #endregion
    }
}
