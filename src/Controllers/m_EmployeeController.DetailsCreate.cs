/*
 * Shows one employee and creates new ones. Details looks an employee up by key and answers 400
 * when no key is given and 404 when it matches nothing. The GET Create fills ViewBag pick lists
 * with lookup rows that are neither inactive nor deleted. The POST Create parses the dd/MM/yyyy
 * date texts, shrinks an optional uploaded photo, stamps the employee with a new ID and creator,
 * adds one link row per chosen zone and meal shift, and saves them all in one SaveChanges call; on
 * invalid input it calls the GET Create to rebuild the lists.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using WebsiteProject.Helper;
using WebsiteProject.Models;

namespace WebsiteProject.Controllers
{
    public partial class m_EmployeeController : BaseController
    {
        // GET: Details
        public ActionResult Details(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(System.Net.HttpStatusCode.BadRequest);
            }
            // Find looks the employee up by primary key.
            m_Employee m_Employee = db.m_Employee.Find(id);
            if (m_Employee == null)
            {
                return HttpNotFound();
            }
            return View(m_Employee);
        }

        // GET: Create
        public ActionResult Create()
        {
            ViewBag.PositionID = new SelectList(db.m_Position.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.Name), "ID", "Name");
            ViewBag.DepartmentID = new SelectList(db.m_Department.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.Name), "ID", "Name");
            // AsEnumerable loads every ward row first, so the filter and the string.Join label run
            // in memory; a ward with translated names "A" and "B" is listed as "A/B", and these
            // lists are not sorted.
            ViewBag.WardID = new SelectList((from x in db.m_Ward.AsEnumerable()
                                             where x.Inactive == false && x.IsDelete == false
                                             select new { K = x.ID, V = string.Join("/", x.m_Ward_i18n.Select(y => y.Name)) }), "K", "V");
            ViewBag.DistrictID = new SelectList((from x in db.m_District.AsEnumerable()
                                                 where x.Inactive == false && x.IsDelete == false
                                                 select new { K = x.ID, V = string.Join("/", x.m_District_i18n.Select(y => y.Name)) }), "K", "V");
            ViewBag.CityID = new SelectList((from x in db.m_City.AsEnumerable()
                                             where x.Inactive == false && x.IsDelete == false
                                             select new { K = x.ID, V = string.Join("/", x.m_City_i18n.Select(y => y.Name)) }), "K", "V");
            ViewBag.EmployeeGroupID = new SelectList(db.m_EmployeeGroup.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.Name), "ID", "Name");
            ViewBag.EmployeeTypeID = new SelectList(db.m_EmployeeType.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.Name), "ID", "Name");
            // Zones and meal shifts are multi-selects, and their chosen IDs post back as the
            // EmployeeZones and EmployeeMeals arrays.
            ViewBag.EZone = new MultiSelectList(db.m_Zone.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.ZoneCode), "ID", "ZoneCode");
            ViewBag.EMeal = new MultiSelectList(db.m_MealShift.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.Name), "ID", "Name");
            return View();
        }

        // POST: Create, the same fields as the Edit POST
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(m_Employee m_Employee, string WorkingDateStr, string DateOfBirthStr, string IdentityDateStr, Guid[] EmployeeZones, Guid[] EmployeeMeals, HttpPostedFileBase ImageProperties)
        {
            // All three parses share one try, so if WorkingDateStr fails, the other two dates are
            // not parsed. A blank text leaves the bound value untouched, and "05/03/2021" parses
            // as 5 March 2021.
            try
            {
                if (!string.IsNullOrWhiteSpace(WorkingDateStr)) m_Employee.WorkingDate = DateTime.ParseExact(WorkingDateStr, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                if (!string.IsNullOrWhiteSpace(DateOfBirthStr)) m_Employee.DateOfBirth = DateTime.ParseExact(DateOfBirthStr, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                if (!string.IsNullOrWhiteSpace(IdentityDateStr)) m_Employee.IdentityDate = DateTime.ParseExact(IdentityDateStr, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
            }
            catch
            {
                ModelState.AddModelError("", "WorkingDate/DateOfBirth phải theo format dd/MM/yyyy");
            }
            // This check covers both binding errors and the date-format error added above.
            if (ModelState.IsValid)
            {
                if (ImageProperties != null)
                {
                    using (System.IO.MemoryStream memory = new System.IO.MemoryStream())
                    {
                        // FromStream is called with image-data validation on, so an upload that is
                        // not a readable image throws here.
                        System.Drawing.Image image = System.Drawing.Image.FromStream(ImageProperties.InputStream, true, true);
                        // The helper is given a 250 by 250 size, and the result is saved in the
                        // upload's own format.
                        WebsiteProject.Helper.CommonAction.FixedSize(image, 250, 250, false).Save(memory, image.RawFormat);
                        m_Employee.Avatar = memory.ToArray();
                        // This stores a data-URI prefix, such as "data:image/png;base64" for a PNG
                        // upload.
                        m_Employee.ImageType = string.Format("data:{0};base64", ImageProperties.ContentType);
                    }
                }
                // The ID is set here, replacing any posted value, because the zone and meal link
                // rows below need it.
                m_Employee.ID = Guid.NewGuid();
                m_Employee.Inactive = false;
                m_Employee.IsDelete = false;
                m_Employee.CreatedDate = DateTime.Now;
                m_Employee.CreatedBy = HttpContext.User.Identity.Name;
                db.m_Employee.Add(m_Employee);
                // A null array means nothing was chosen, so no link rows are added. Duplicate IDs
                // in the array each add their own row.
                foreach (Guid zoneID in EmployeeZones ?? new Guid[0])
                {
                    db.m_EmployeeZone.Add(new m_EmployeeZone { ID = Guid.NewGuid(), EmployeeID = m_Employee.ID, ZoneID = zoneID, Inactive = false, IsDelete = false, CreatedDate = DateTime.Now, CreatedBy = m_Employee.CreatedBy });
                }
                foreach (Guid mealShiftID in EmployeeMeals ?? new Guid[0])
                {
                    db.m_EmployeeMealShift.Add(new m_EmployeeMealShift { ID = Guid.NewGuid(), EmployeeID = m_Employee.ID, MealShiftID = mealShiftID, Inactive = false, IsDelete = false, CreatedDate = DateTime.Now, CreatedBy = m_Employee.CreatedBy });
                }
                // The employee and all its link rows are saved in this single call.
                db.SaveChanges();
                return RedirectToAction("Index");
            }

            // Invalid input: the pick lists of the GET form again; the posted choices and date texts
            // come back from ModelState.
            Create();
            return View(m_Employee);
        }
    }
}
