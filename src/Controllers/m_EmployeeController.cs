/*
 * Serves an employee page and the server-side data feed for its grid. Index only hands three
 * request values to the view through ViewBag. DataHandler takes the grid's request (per-column
 * search values, sort order, paging window and draw counter) and loads every employee row into
 * memory. It drops soft-deleted rows and rows that fail any column search, then sorts them. It
 * then projects one page into flat ezEmployee rows, with related names and codes in place of ids,
 * and returns them as JSON. Any exception is turned into a JSON object that holds only the error
 * message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.Mvc;
using WebsiteProject.Helper;
using WebsiteProject.Models;

namespace WebsiteProject.Controllers
{
    [AuthorizeController]
    public partial class m_EmployeeController : BaseController
    {
        /// <summary>
        /// The three values are passed to the view as given, with no checks. When no state is
        /// supplied, the view receives the string "false", not a boolean.
        /// </summary>
        public ActionResult Index(string flag, string name, string state = "false")
        {
            ViewBag.Name = name;
            ViewBag.Flag = flag;
            ViewBag.State = state;
            return View();
        }

        /// <summary>
        /// The flow is: gather column searches, filter and sort the full list, then page and
        /// project it. Both counts are taken from the filtered list, and the whole body sits in one
        /// try, so any failure becomes the error JSON.
        /// </summary>
        public JsonResult DataHandler(DTParameters param)
        {
            try
            {
                JsonResult jsonResult = new JsonResult();

                // The list position matches the column position in the request. The filters below
                // read positions 1 to 26 and never position 0, so the request must carry at least
                // 27 columns. With fewer, indexing throws and the caller gets the error JSON. A
                // null search value means that column is not filtered.
                List<string> columnSearch = new List<string>();
                foreach (DTColumn col in param.Columns)
                {
                    columnSearch.Add(col.Search.Value);
                }

                List<m_Employee> listEmployee = new List<m_Employee>();
                // The two branches differ only in the extra Para1 test on MasterCode in the second
                // one. Para0 itself is used only to choose the branch, so when Para0 is set and
                // Para1 is null the result is the same as in the first branch.
                if (param.Para0 == null)
                {
                    // AsEnumerable makes the Where run in memory over every row of the table. Text
                    // columns match as case-insensitive substrings through ToLower. Dates are
                    // formatted dd/MM/yyyy, with the slash replaced by the current culture's date
                    // separator, and then matched as substrings: a birth date of 5 March 1990
                    // gives "05/03/1990", which matches the search "03/1990". Id and number
                    // columns need exact string equality, so DepartmentID 12 matches "12" but not
                    // "1". A null field fails any search on its column. Rows are kept when
                    // IsDelete is null or false. The kept rows are wrapped back as a queryable
                    // only so that SortBy can apply param.SortOrder.
                    listEmployee = db.m_Employee.AsEnumerable()
                        .Where(x =>
                            (x.IsDelete == null || x.IsDelete == false)
                            &&
                            (
                            (columnSearch[1] == null || (x.MasterCode != null && x.MasterCode.ToLower().Contains(columnSearch[1].ToLower())))
                            && (columnSearch[2] == null || (x.EmployeeCode != null && x.EmployeeCode.ToLower().Contains(columnSearch[2].ToLower())))
                            && (columnSearch[3] == null || (x.EmployeeName != null && x.EmployeeName.ToLower().Contains(columnSearch[3].ToLower())))
                            && (columnSearch[4] == null || (x.DateOfBirth != null && x.DateOfBirth.Value.ToString("dd/MM/yyyy").Contains(columnSearch[4])))
                            && (columnSearch[5] == null || (x.Sex != null && x.Sex.Value.ToString() == columnSearch[5]))
                            && (columnSearch[6] == null || (x.DepartmentID != null && x.DepartmentID.Value.ToString() == columnSearch[6]))
                            && (columnSearch[7] == null || (x.PositionID != null && x.PositionID.Value.ToString() == columnSearch[7]))
                            && (columnSearch[8] == null || (x.WardID != null && x.WardID.Value.ToString() == columnSearch[8]))
                            && (columnSearch[9] == null || (x.DistrictID != null && x.DistrictID.Value.ToString() == columnSearch[9]))
                            && (columnSearch[10] == null || (x.CityID != null && x.CityID.Value.ToString() == columnSearch[10]))
                            && (columnSearch[11] == null || (x.Address != null && x.Address.ToLower().Contains(columnSearch[11].ToLower())))
                            && (columnSearch[12] == null || (x.Telephone != null && x.Telephone.ToLower().Contains(columnSearch[12].ToLower())))
                            && (columnSearch[13] == null || (x.IdentityNo != null && x.IdentityNo.ToLower().Contains(columnSearch[13].ToLower())))
                            && (columnSearch[14] == null || (x.IdentityDate != null && x.IdentityDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[14])))
                            && (columnSearch[15] == null || (x.IdentityPlace != null && x.IdentityPlace.ToLower().Contains(columnSearch[15].ToLower())))
                            && (columnSearch[16] == null || (x.WorkingDate != null && x.WorkingDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[16])))
                            && (columnSearch[17] == null || (x.EmployeeTypeID != null && x.EmployeeTypeID.Value.ToString() == columnSearch[17]))
                            && (columnSearch[18] == null || (x.EmployeeGroupID != null && x.EmployeeGroupID.Value.ToString() == columnSearch[18]))
                            && (columnSearch[19] == null || (x.MaxdayZone != null && x.MaxdayZone.Value.ToString() == columnSearch[19]))
                            && (columnSearch[20] == null || (x.LicensePlate1 != null && x.LicensePlate1.ToLower().Contains(columnSearch[20].ToLower())))
                            && (columnSearch[21] == null || (x.LicensePlate2 != null && x.LicensePlate2.ToLower().Contains(columnSearch[21].ToLower())))
                            && (columnSearch[22] == null || (x.Description != null && x.Description.ToLower().Contains(columnSearch[22].ToLower())))
                            && (columnSearch[23] == null || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[23].ToLower())))
                            && (columnSearch[24] == null || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[24])))
                            && (columnSearch[25] == null || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[25].ToLower())))
                            && (columnSearch[26] == null || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[26])))
                            )
                        ).AsQueryable().SortBy(param.SortOrder).ToList();
                }
                else
                {
                    // Para1, when set, is a second MasterCode substring test that must pass
                    // alongside column search 1. For example, Para1 "ab" together with a column
                    // search of "c" keeps only codes that contain both.
                    listEmployee = db.m_Employee.AsEnumerable()
                        .Where(x =>
                            (x.IsDelete == null || x.IsDelete == false)
                            &&
                            (
                            (param.Para1 == null || (x.MasterCode != null && x.MasterCode.ToLower().Contains(param.Para1.ToLower())))
                            && (columnSearch[1] == null || (x.MasterCode != null && x.MasterCode.ToLower().Contains(columnSearch[1].ToLower())))
                            && (columnSearch[2] == null || (x.EmployeeCode != null && x.EmployeeCode.ToLower().Contains(columnSearch[2].ToLower())))
                            && (columnSearch[3] == null || (x.EmployeeName != null && x.EmployeeName.ToLower().Contains(columnSearch[3].ToLower())))
                            && (columnSearch[4] == null || (x.DateOfBirth != null && x.DateOfBirth.Value.ToString("dd/MM/yyyy").Contains(columnSearch[4])))
                            && (columnSearch[5] == null || (x.Sex != null && x.Sex.Value.ToString() == columnSearch[5]))
                            && (columnSearch[6] == null || (x.DepartmentID != null && x.DepartmentID.Value.ToString() == columnSearch[6]))
                            && (columnSearch[7] == null || (x.PositionID != null && x.PositionID.Value.ToString() == columnSearch[7]))
                            && (columnSearch[8] == null || (x.WardID != null && x.WardID.Value.ToString() == columnSearch[8]))
                            && (columnSearch[9] == null || (x.DistrictID != null && x.DistrictID.Value.ToString() == columnSearch[9]))
                            && (columnSearch[10] == null || (x.CityID != null && x.CityID.Value.ToString() == columnSearch[10]))
                            && (columnSearch[11] == null || (x.Address != null && x.Address.ToLower().Contains(columnSearch[11].ToLower())))
                            && (columnSearch[12] == null || (x.Telephone != null && x.Telephone.ToLower().Contains(columnSearch[12].ToLower())))
                            && (columnSearch[13] == null || (x.IdentityNo != null && x.IdentityNo.ToLower().Contains(columnSearch[13].ToLower())))
                            && (columnSearch[14] == null || (x.IdentityDate != null && x.IdentityDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[14])))
                            && (columnSearch[15] == null || (x.IdentityPlace != null && x.IdentityPlace.ToLower().Contains(columnSearch[15].ToLower())))
                            && (columnSearch[16] == null || (x.WorkingDate != null && x.WorkingDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[16])))
                            && (columnSearch[17] == null || (x.EmployeeTypeID != null && x.EmployeeTypeID.Value.ToString() == columnSearch[17]))
                            && (columnSearch[18] == null || (x.EmployeeGroupID != null && x.EmployeeGroupID.Value.ToString() == columnSearch[18]))
                            && (columnSearch[19] == null || (x.MaxdayZone != null && x.MaxdayZone.Value.ToString() == columnSearch[19]))
                            && (columnSearch[20] == null || (x.LicensePlate1 != null && x.LicensePlate1.ToLower().Contains(columnSearch[20].ToLower())))
                            && (columnSearch[21] == null || (x.LicensePlate2 != null && x.LicensePlate2.ToLower().Contains(columnSearch[21].ToLower())))
                            && (columnSearch[22] == null || (x.Description != null && x.Description.ToLower().Contains(columnSearch[22].ToLower())))
                            && (columnSearch[23] == null || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[23].ToLower())))
                            && (columnSearch[24] == null || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[24])))
                            && (columnSearch[25] == null || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[25].ToLower())))
                            && (columnSearch[26] == null || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[26])))
                            )
                        ).AsQueryable().SortBy(param.SortOrder).ToList();
                }

                // Related rows become display text: a missing department, position, employee type
                // or group gives an empty string. District and city are read through the ward's
                // own chain, so they are empty only when the ward is missing. The employee's own
                // DistrictID and CityID are not used here, although the filters compare them.
                // Select is lazy, so only the rows left after Skip and Take are projected. For
                // example, Start 20 and Length 10 give sorted rows 21 to 30. recordsTotal and
                // recordsFiltered both hold the filtered count, so soft-deleted and non-matching
                // rows are in neither.
                DTResult<ezEmployee> result = new DTResult<ezEmployee>()
                {
                    draw = param.Draw,
                    data = listEmployee.Select(x => new ezEmployee()
                    {
                        ID = x.ID,
                        MasterCode = x.MasterCode,
                        EmployeeCode = x.EmployeeCode,
                        EmployeeName = x.EmployeeName,
                        DateOfBirth = x.DateOfBirth,
                        Sex = x.Sex,
                        Department = (x.m_Department == null ? "" : x.m_Department.Name),
                        Position = (x.m_Position == null ? "" : x.m_Position.Name),
                        Ward = (x.m_Ward == null ? "" : x.m_Ward.Code),
                        District = (x.m_Ward == null ? "" : x.m_Ward.m_District.Code),
                        City = (x.m_Ward == null ? "" : x.m_Ward.m_District.m_City.Code),
                        Address = x.Address,
                        Telephone = x.Telephone,
                        IdentityNo = x.IdentityNo,
                        IdentityDate = x.IdentityDate,
                        IdentityPlace = x.IdentityPlace,
                        WorkingDate = x.WorkingDate,
                        EmployeeType = (x.m_EmployeeType == null ? "" : x.m_EmployeeType.Name),
                        EmployeeGroup = (x.m_EmployeeGroup == null ? "" : x.m_EmployeeGroup.Name),
                        MaxdayZone = x.MaxdayZone,
                        LicensePlate1 = x.LicensePlate1,
                        LicensePlate2 = x.LicensePlate2,
                        Description = x.Description,
                        CreatedBy = x.CreatedBy,
                        CreatedDate = x.CreatedDate,
                        UpdatedBy = x.UpdatedBy,
                        UpdatedDate = x.UpdatedDate
                    }).Skip(param.Start).Take(param.Length).ToList(),
                    recordsFiltered = listEmployee.Count(),
                    recordsTotal = listEmployee.Count(),
                };

                // Json without a request-behaviour argument refuses GET requests in ASP.NET MVC,
                // so this feed answers POST only. The length limit is raised so that large pages
                // are not rejected by the serializer's default maximum.
                jsonResult = Json(result);
                jsonResult.MaxJsonLength = Int32.MaxValue;
                return jsonResult;

            }
            catch (Exception ex)
            {
                // The error object has no draw, data or count fields and is sent as a normal JSON
                // response. The page has to look for the error property to tell this case apart
                // from an empty result.
                return Json(new { error = ex.Message });
            }
        }
    }
}
