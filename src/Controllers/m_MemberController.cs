/*
 * Backs an admin area for member records with four actions: an index page, a JSON paging and
 * filtering endpoint for a grid, an Excel export of the same filtered rows, and a details page.
 * DataHandler and Export both read the per-column search values by position from DTParameters.
 * They load every member into memory, filter with case-insensitive substring matches, resolve ward
 * names from their "vi" translations and sort with SortBy. The two differ in how an unused column
 * is signalled: null in DataHandler, an empty string in Export. All actions share one
 * ezTicketEntities context, which is released in Dispose.
 */
using FormsAuthenticationExtensions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.Data.Entity.Validation;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Principal;
using System.Web;
using System.Web.Mvc;
using System.Web.UI.WebControls;
using WebsiteProject.Models;


namespace WebsiteProject.Controllers
{

    [AuthorizeController]
    public class m_MemberController : Controller
    {
        /// <summary>
        /// One context per controller instance, used by every action and disposed together with the
        /// controller.
        /// </summary>
        private ezTicketEntities db = new ezTicketEntities();


        // GET: m_Member
        public ActionResult Index(string flag, string name, string state = "false")
        {
            // The query values go to the view unchanged; state arrives as the text "false" when
            // the caller omits it, not as a bool.
            ViewBag.Name = name;
            ViewBag.Flag = flag;
            ViewBag.State = state;

            return View();
        }

        public JsonResult DataHandler(DTParameters param)
        {
            try
            {
                // Each entry's position is the column's position in the grid. The filter reads
                // entries 1 to 15 and 18 to 21 and never reads 0, 16 or 17. A request with fewer
                // than 22 columns throws here, and the catch block turns that into an error
                // response.
                List<String> columnSearch = new List<string>();

                foreach (var column in param.Columns)
                {
                    columnSearch.Add(column.Search.Value);
                }

                // AsEnumerable pulls the whole m_Member table, so every condition runs in memory,
                // and the ward conditions run extra queries per row. A null search value lets
                // every row through for that column. Dates are compared as dd/MM/yyyy text: a
                // birthday of 5 March 1990 becomes "05/03/1990", so the search "03/1990" matches.
                // CardIssueCount must equal the search exactly: "2" matches 2 but not 12. The
                // profile filter searches m_Profile.Name, while the row shows ProfileCode. A
                // WardID of Guid.Empty yields an empty Ward.
                var _data = db.m_Member.AsEnumerable()
                    .Where(x => (columnSearch[1] == null || (x.Fullname != null && x.Fullname.ToLower().Contains(columnSearch[1].ToLower()))) &&
                                (columnSearch[2] == null || (x.Gender != null && x.Gender.ToLower().Contains(columnSearch[2].ToLower()))) &&
                                (columnSearch[3] == null || (x.Address != null && x.Address.ToLower().Contains(columnSearch[3].ToLower()))) &&
                                (columnSearch[4] == null || (x.BirthDay != null && x.BirthDay.Value.ToString("dd/MM/yyyy").Contains(columnSearch[4]))) &&
                                (columnSearch[5] == null || (x.Email != null && x.Email.ToLower().Contains(columnSearch[5].ToLower()))) &&
                                (columnSearch[6] == null || (x.AlternativeEmail != null && x.AlternativeEmail.ToLower().Contains(columnSearch[6].ToLower()))) &&
                                (columnSearch[7] == null || (x.CellPhone != null && x.CellPhone.ToLower().Contains(columnSearch[7].ToLower()))) &&
                                (columnSearch[8] == null || (x.CardIssueCount.ToString().Equals(columnSearch[8]))) &&
                                (columnSearch[9] == null || (x.PhoneNumber != null && x.PhoneNumber.ToLower().Contains(columnSearch[9].ToLower()))) &&
                                (columnSearch[10] == null || (x.PostalCode != null && x.PostalCode.ToLower().Contains(columnSearch[10].ToLower()))) &&
                                (columnSearch[11] == null || (x.WardID != Guid.Empty && (string.Join("", db.m_Ward.Find(x.WardID).m_Ward_i18n.Where(y => y.LangCode == "vi").Select(y => y.Name))).ToLower().Contains(columnSearch[11].ToLower()))) &&
                                (columnSearch[12] == null || (x.IdentityCard != null && x.IdentityCard.ToLower().Contains(columnSearch[12].ToLower()))) &&
                                (columnSearch[13] == null || (x.MemberType != null && x.MemberType.ToLower().Contains(columnSearch[13].ToLower()))) &&
                                (columnSearch[14] == null || (x.ProfileID != null && x.m_Profile.Name.ToLower().Contains(columnSearch[14].ToLower()))) &&
                                (columnSearch[15] == null || (x.Username != null && x.Username.ToLower().Contains(columnSearch[15].ToLower()))) &&
                                (columnSearch[18] == null || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[18].ToLower()))) &&
                                (columnSearch[19] == null || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[19]))) &&
                                (columnSearch[20] == null || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[20].ToLower()))) &&
                                (columnSearch[21] == null || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[21])))
                          ).Select(x => new ezMember
                          {
                              ID = x.ID,
                              Fullname = x.Fullname,
                              Gender = x.Gender,
                              Address = x.Address,
                              BirthDay = x.BirthDay,
                              Email = x.Email,
                              AlternativeEmail = x.AlternativeEmail,
                              CellPhone = x.CellPhone,
                              CardIssueCount = x.CardIssueCount,
                              PhoneNumber = x.PhoneNumber,
                              PostalCode = x.PostalCode,
                              Ward = x.WardID == Guid.Empty ? "" : (string.Join("", db.m_Ward.FirstOrDefault(y => y.ID == x.WardID) == null ? null : db.m_Ward.Find(x.WardID).m_Ward_i18n.Where(y => y.LangCode == "vi").Select(y => y.Name))),
                              IdentityCard = x.IdentityCard,
                              MemberType = x.MemberType,
                              Profile = x.ProfileID == null? "" : x.m_Profile.ProfileCode,
                              Username = x.Username,
                              Avatar = x.Avatar,
                              CreatedBy = x.CreatedBy,
                              CreatedDate = x.CreatedDate,
                              UpdatedBy = x.UpdatedBy,
                              UpdatedDate = x.UpdatedDate,
                          }).AsQueryable().SortBy(param.SortOrder).ToList();

                // Paging is applied after sorting: Start=20 and Length=10 return the 21st to 30th
                // rows. Both counts are the filtered count, so the grid reports no separate
                // unfiltered total. Draw is echoed back so the client can match the response to
                // its request.
                DTResult<ezMember> result = new DTResult<ezMember>
                {
                    draw = param.Draw,
                    data = _data.Skip(param.Start).Take(param.Length).ToList(),
                    recordsFiltered = _data.Count(),
                    recordsTotal = _data.Count()
                };
                // JsonResult has no HTTP verb restriction set here, so DataHandler answers only
                // POST requests by default.
                var js = Json(result);
                // Lifts the serializer's length cap so a large page of rows is not rejected during
                // serialization.
                js.MaxJsonLength = int.MaxValue;
                return js;
            }
            catch (Exception e)
            {
                // Any failure, such as too few columns or a failing lookup, comes back as a normal
                // JSON object holding only the message, with no draw or data fields.
                return Json(new
                {
                    error = e.Message
                });
            }


        }


        /// <summary>
        /// The grid's parameters arrive as one JSON string in the query string rather than as bound
        /// fields.
        /// </summary>
        [HttpGet]
        public FileContentResult Export(string data)
        {
            // Removing every backslash and then the outer quotes unwraps a JSON string that was
            // encoded twice. For example, "{\"Draw\":1}" with its surrounding quotes becomes
            // {"Draw":1}, which then deserializes into DTParameters.
            data = data.Replace(@"\", string.Empty);
            data = data.Trim('"');
            var parameters = JsonConvert.DeserializeObject<DTParameters>(data);
            // Here an unused column must be an empty string, because the conditions below test for
            // "" rather than null.
            List<String> columnSearch = new List<string>();

            foreach (var column in parameters.Columns)
            {
                columnSearch.Add(column.Search.Value);
            }
            // Every export gets the same download name.
            var fileName = $"ExportData.xlsx";

            // The filter is the same as DataHandler's, with "" as the no-filter marker. The
            // anonymous type's property names become the sheet's header row. The projection leaves
            // out ID and puts ProfileCode under the ProfileID heading. The query is deferred and
            // runs only when LoadFromCollection enumerates it, and it is never paged.
            var query = db.m_Member.AsEnumerable()
                    .Where(x => (columnSearch[1] == "" || (x.Fullname != null && x.Fullname.ToLower().Contains(columnSearch[1].ToLower()))) &&
                                (columnSearch[2] == "" || (x.Gender != null && x.Gender.ToLower().Contains(columnSearch[2].ToLower()))) &&
                                (columnSearch[3] == "" || (x.Address != null && x.Address.ToLower().Contains(columnSearch[3].ToLower()))) &&
                                (columnSearch[4] == "" || (x.BirthDay != null && x.BirthDay.Value.ToString("dd/MM/yyyy").Contains(columnSearch[4]))) &&
                                (columnSearch[5] == "" || (x.Email != null && x.Email.ToLower().Contains(columnSearch[5].ToLower()))) &&
                                (columnSearch[6] == "" || (x.AlternativeEmail != null && x.AlternativeEmail.ToLower().Contains(columnSearch[6].ToLower()))) &&
                                (columnSearch[7] == "" || (x.CellPhone != null && x.CellPhone.ToLower().Contains(columnSearch[7].ToLower()))) &&
                                (columnSearch[8] == "" || (x.CardIssueCount.ToString().Equals(columnSearch[8]))) &&
                                (columnSearch[9] == "" || (x.PhoneNumber != null && x.PhoneNumber.ToLower().Contains(columnSearch[9].ToLower()))) &&
                                (columnSearch[10] == "" || (x.PostalCode != null && x.PostalCode.ToLower().Contains(columnSearch[10].ToLower()))) &&
                                (columnSearch[11] == "" || (x.WardID != Guid.Empty && (string.Join("", db.m_Ward.Find(x.WardID).m_Ward_i18n.Where(y => y.LangCode == "vi").Select(y => y.Name))).ToLower().Contains(columnSearch[11].ToLower()))) &&
                                (columnSearch[12] == "" || (x.IdentityCard != null && x.IdentityCard.ToLower().Contains(columnSearch[12].ToLower()))) &&
                                (columnSearch[13] == "" || (x.MemberType != null && x.MemberType.ToLower().Contains(columnSearch[13].ToLower()))) &&
                                (columnSearch[14] == "" || (x.ProfileID != null && x.m_Profile.Name.ToLower().Contains(columnSearch[14].ToLower()))) &&
                                (columnSearch[15] == "" || (x.Username != null && x.Username.ToLower().Contains(columnSearch[15].ToLower()))) &&
                                (columnSearch[18] == "" || (x.CreatedBy != null && x.CreatedBy.ToLower().Contains(columnSearch[18].ToLower()))) &&
                                (columnSearch[19] == "" || (x.CreatedDate != null && x.CreatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[19]))) &&
                                (columnSearch[20] == "" || (x.UpdatedBy != null && x.UpdatedBy.ToLower().Contains(columnSearch[20].ToLower()))) &&
                                (columnSearch[21] == "" || (x.UpdatedDate != null && x.UpdatedDate.Value.ToString("dd/MM/yyyy").Contains(columnSearch[21])))
                          ).Select(x => new {
                              Fullname = x.Fullname,
                              Gender = x.Gender,
                              Address = x.Address,
                              BirthDay = x.BirthDay,
                              Email = x.Email,
                              AlternativeEmail = x.AlternativeEmail,
                              CellPhone = x.CellPhone,
                              CardIssueCount = x.CardIssueCount,
                              PhoneNumber = x.PhoneNumber,
                              PostalCode = x.PostalCode,
                              Ward = x.WardID == Guid.Empty ? "" : (string.Join("", db.m_Ward.FirstOrDefault(y => y.ID == x.WardID) == null ? null : db.m_Ward.Find(x.WardID).m_Ward_i18n.Where(y => y.LangCode == "vi").Select(y => y.Name))),
                              IdentityCard = x.IdentityCard,
                              MemberType = x.MemberType,
                              ProfileID = x.ProfileID == null ? "" : x.m_Profile.ProfileCode,
                              Username = x.Username,
                              Avatar = x.Avatar,
                              CreatedBy = x.CreatedBy,
                              CreatedDate = x.CreatedDate,
                              UpdatedBy = x.UpdatedBy,
                              UpdatedDate = x.UpdatedDate,
                          }).AsQueryable().SortBy(parameters.SortOrder);


            byte[] fileBytes;
            using (var pkg = new ExcelPackage())
            {
                // EPPlus builds the workbook in memory, so the whole result set is held at once.
                var ws = pkg.Workbook.Worksheets.Add("Sheet1");
                // The true argument writes the property names into row 1, and the data starts at
                // row 2, column A.
                ws.Cells[1, 1].LoadFromCollection(query, true);
                // The bytes are taken inside the using block, before the package is disposed.
                fileBytes = pkg.GetAsByteArray();
            }
            // The standard content type for .xlsx files, so browsers offer the file as a
            // spreadsheet download.
            return File(fileBytes, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", fileName);
        }


        // GET: m_Member/Details/5
        public ActionResult Details(Guid? id)
        {
            // A missing id returns 400, and an id with no matching member returns 404.
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_Member m_Member = db.m_Member.Find(id);
            if (m_Member == null)
            {
                return HttpNotFound();
            }
            // A member whose WardID matches no ward, including Guid.Empty, shows blank city,
            // district and ward.
            var ward = db.m_Ward.FirstOrDefault(y => y.ID == m_Member.WardID);
            if (ward == null)
            {
                ViewBag.City = "";
                ViewBag.District = "";
                ViewBag.Ward = "";
            }
            else
            {
                // The names come from walking ward to district to city and taking each level's
                // "vi" translation. If a level has several "vi" rows, their names are joined with
                // no separator.
                ViewBag.City = string.Join("", ward.m_District.m_City.m_City_i18n.Where(y => y.LangCode == "vi").Select(y => y.Name));
                ViewBag.District = string.Join("", ward.m_District.m_District_i18n.Where(y => y.LangCode == "vi").Select(y => y.Name));
                ViewBag.Ward = string.Join("", ward.m_Ward_i18n.Where(y => y.LangCode == "vi").Select(y => y.Name));
            }
            
            return View(m_Member);
        }

        /// <summary>
        /// MVC calls this when the request ends. Disposing the shared context here closes its
        /// connection once, after all the action's lazy loads have run.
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
