/*
 * Handles the posted employee edit form. It loads the stored employee by id and parses three
 * optional dd/MM/yyyy date strings onto it. If the model state is valid, it resizes any uploaded
 * avatar, copies the form fields and saves. It then syncs the employee's active zone links and
 * meal-shift links with the posted id arrays and redirects to Index. Otherwise it rebuilds every
 * dropdown and multi-select and redisplays the form with the posted values.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using WebsiteProject.Models;
using WebsiteProject.Helper;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;

namespace WebsiteProject.Controllers
{
    public partial class m_EmployeeController : BaseController
    {
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(m_Employee m_Employee, Guid id, string WorkingDateStr, string DateOfBirthStr, string IdentityDateStr, Guid[] EmployeeZones, Guid[] EmployeeMeals, HttpPostedFileBase ImageProperties)
        {
            // The loaded entity is tracked by the context, so later assignments to item are
            // written by SaveChanges; an unknown id returns 404 before anything is parsed.
            var item = db.m_Employee.FirstOrDefault(x => x.ID == id);
            if (item == null) return HttpNotFound();

            // Each non-blank string must match dd/MM/yyyy exactly, e.g. "05/03/2020" becomes 5
            // March 2020. A blank string leaves the stored date unchanged. If a later field fails,
            // the earlier fields stay assigned on item.
            try
            {
                if (!string.IsNullOrWhiteSpace(WorkingDateStr)) item.WorkingDate = DateTime.ParseExact(WorkingDateStr, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                if (!string.IsNullOrWhiteSpace(DateOfBirthStr)) item.DateOfBirth = DateTime.ParseExact(DateOfBirthStr, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                if (!string.IsNullOrWhiteSpace(IdentityDateStr)) item.IdentityDate = DateTime.ParseExact(IdentityDateStr, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);

            }
            catch
            {
                // The empty key makes this a model-level error, so ModelState becomes invalid and
                // the form is redisplayed below.
                ModelState.AddModelError("", "WorkingDate/DateOfBirth phải theo format dd/MM/yyyy");
            }
            // Binding errors on m_Employee also fail this check, and then nothing is saved.
            if (ModelState.IsValid)
            {
                if (ImageProperties != null)
                {
                    using (MemoryStream memory = new MemoryStream())
                    {
                        // The upload is decoded as an image, scaled to 250x250 and saved back in
                        // the original format taken from RawFormat, so Avatar holds encoded image
                        // bytes.
                        Image image = System.Drawing.Image.FromStream(ImageProperties.InputStream, true, true);
                        CommonAction.FixedSize(image, 250, 250, false).Save(memory, image.RawFormat);

                        item.Avatar = memory.ToArray();
                        // Builds a data-URI prefix from the upload's MIME type, e.g. "image/png"
                        // gives "data:image/png;base64".
                        item.ImageType = string.Format("data:{0};base64", ImageProperties.ContentType);
                    }
                }

                // Only the fields listed here are copied from the form. Any other column, and
                // Avatar when no file is posted, keeps its stored value.
                item.MasterCode = m_Employee.MasterCode;
                item.EmployeeCode = m_Employee.EmployeeCode;
                item.EmployeeName = m_Employee.EmployeeName;
                item.Sex = m_Employee.Sex;
                item.DepartmentID = m_Employee.DepartmentID;
                item.PositionID = m_Employee.PositionID;
                item.WardID = m_Employee.WardID;
                item.DistrictID = m_Employee.DistrictID;
                item.CityID = m_Employee.CityID;
                item.Address = m_Employee.Address;
                item.Telephone = m_Employee.Telephone;
                item.IdentityNo = m_Employee.IdentityNo;
                item.IdentityPlace = m_Employee.IdentityPlace;
                item.EmployeeTypeID = m_Employee.EmployeeTypeID;
                item.EmployeeGroupID = m_Employee.EmployeeGroupID;
                item.MaxdayZone = m_Employee.MaxdayZone;
                item.LicensePlate1 = m_Employee.LicensePlate1;
                item.LicensePlate2 = m_Employee.LicensePlate2;
                item.Description = m_Employee.Description;
                item.Inactive = m_Employee.Inactive;
                item.UpdatedDate = DateTime.Now;
                item.UpdatedBy = HttpContext.User.Identity.Name;
                // The employee row is saved before the link sync, so these changes persist even if
                // a later step throws.
                db.SaveChanges();

                // A deferred sequence of the ids of currently active zone links, read from the
                // loaded navigation collection.
                var aCurrentEZoneList = item.m_EmployeeZone.Where(x => x.Inactive == false).Select(x => x.ID);
                if (EmployeeZones == null)
                {
                    // When no zones are posted, every active link for this employee is deactivated
                    // in a single SQL statement that runs directly in the database, bypassing
                    // change tracking.
                    db.Database.ExecuteSqlCommand("UPDATE DBO.m_EmployeeZone SET Inactive = 1 WHERE EmployeeID = @eid AND Inactive = 0", new SqlParameter("@eid", id));
                    db.SaveChanges();
                }
                else
                {
                    // list is a deferred query, so each Count call in the loop below queries
                    // again.
                    var list = db.m_EmployeeZone.Where(x => aCurrentEZoneList.Contains(x.ID));
                    foreach (var link in list.ToList())
                    {
                        // Active links whose zone is not in the posted set are deactivated and
                        // stamped with an audit user and time, saving each one individually.
                        if (!EmployeeZones.Contains(link.ZoneID.Value))
                        {
                            var record = db.m_EmployeeZone.Find(link.ID);
                            record.Inactive = true;
                            record.UpdatedDate = DateTime.Now;
                            record.UpdatedBy = HttpContext.User.Identity.Name;
                            db.SaveChanges();
                        }
                    }

                    // Each posted zone with no active link gets a new active link. For example,
                    // active {A,B} and posted {B,C} deactivates A, keeps B and adds C.
                    foreach (Guid zoneID in EmployeeZones)
                    {
                        if (list.Count(x => x.ZoneID == zoneID) == 0)
                        {
                            m_EmployeeZone record = new m_EmployeeZone();
                            record.ID = Guid.NewGuid();
                            record.EmployeeID = id;
                            record.ZoneID = zoneID;
                            record.Inactive = false;
                            record.CreatedDate = DateTime.Now;
                            record.IsDelete = false;
                            record.CreatedBy = HttpContext.User.Identity.Name;

                            db.m_EmployeeZone.Add(record);
                            db.SaveChanges();
                        }
                    }
                }

                // Meal shifts follow the same deactivate-then-add pattern as zones, keyed on
                // MealShiftID.
                var aCurrentEMealList = item.m_EmployeeMealShift.Where(x => x.Inactive == false).Select(x => x.ID);
                if (EmployeeMeals == null)
                {
                    // ExecuteSqlCommand writes immediately, so this branch needs no SaveChanges.
                    db.Database.ExecuteSqlCommand("UPDATE DBO.m_EmployeeMealShift SET Inactive = 1 WHERE EmployeeID = @eid AND Inactive = 0", new SqlParameter("@eid", id));
                }
                else
                {
                    var list = db.m_EmployeeMealShift.Where(x => aCurrentEMealList.Contains(x.ID));
                    foreach (var link in list.ToList())
                    {
                        if (!EmployeeMeals.Contains(link.MealShiftID.Value))
                        {
                            var record = db.m_EmployeeMealShift.Find(link.ID);
                            record.Inactive = true;
                            record.UpdatedDate = DateTime.Now;
                            record.UpdatedBy = HttpContext.User.Identity.Name;
                            db.SaveChanges();
                        }
                    }

                    foreach (Guid mealShiftID in EmployeeMeals)
                    {
                        if (list.Count(x => x.MealShiftID == mealShiftID) == 0)
                        {
                            m_EmployeeMealShift record = new m_EmployeeMealShift();
                            record.ID = Guid.NewGuid();
                            record.EmployeeID = id;
                            record.MealShiftID = mealShiftID;
                            record.Inactive = false;
                            record.CreatedDate = DateTime.Now;
                            record.IsDelete = false;
                            record.CreatedBy = HttpContext.User.Identity.Name;

                            db.m_EmployeeMealShift.Add(record);
                            db.SaveChanges();
                        }
                    }
                }


                return RedirectToAction("Index");
            }

            // On the invalid path, each lookup list holds only rows that are not inactive or
            // deleted, and preselects the posted value.
            ViewBag.PositionID = new SelectList(db.m_Position.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.Name), "ID", "Name", m_Employee.PositionID);
            ViewBag.DepartmentID = new SelectList(db.m_Department.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.Name), "ID", "Name", m_Employee.DepartmentID);
            // AsEnumerable loads all rows and filters them in memory so the translated names can
            // be joined, e.g. names "X" and "Y" display as "X/Y". The district and city lists are
            // built without a selected value.
            ViewBag.WardID = new SelectList(db.m_Ward.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false).Select(x => new { K = x.ID, V = String.Join("/", x.m_Ward_i18n.Select(y => y.Name)) }), "K", "V", m_Employee.WardID);
            ViewBag.DistrictID = new SelectList(db.m_District.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false).Select(x => new { K = x.ID, V = String.Join("/", x.m_District_i18n.Select(y => y.Name)) }), "K", "V");
            ViewBag.CityID = new SelectList(db.m_City.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false).Select(x => new { K = x.ID, V = String.Join("/", x.m_City_i18n.Select(y => y.Name)) }), "K", "V");
            ViewBag.EmployeeGroupID = new SelectList(db.m_EmployeeGroup.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.Name), "ID", "Name", m_Employee.EmployeeGroupID);
            ViewBag.EmployeeTypeID = new SelectList(db.m_EmployeeType.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.Name), "ID", "Name", m_Employee.EmployeeTypeID);

            // The raw date strings, malformed ones included, are echoed back so the form shows
            // what the user typed.
            ViewBag.WorkingDateStr = WorkingDateStr;
            ViewBag.DateOfBirthStr = DateOfBirthStr;
            ViewBag.IdentityDateStr = IdentityDateStr;
            ViewBag.EZone = new MultiSelectList(db.m_Zone.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.ZoneCode), "ID", "ZoneCode", EmployeeZones);
            ViewBag.EMeal = new MultiSelectList(db.m_MealShift.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.Name), "ID", "Name", EmployeeMeals);

            // The posted model is redisplayed rather than the stored entity.
            return View(m_Employee);
        }
    }
}
