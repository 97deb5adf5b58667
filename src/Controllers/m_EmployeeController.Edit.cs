/*
 * Loads one employee by id and prepares its edit form. A missing id gives 400 and an unknown id
 * gives 404. Three nullable dates become dd/MM/yyyy strings, or empty strings when null. ViewBag
 * receives dropdown and multi-select lists built only from records that are neither inactive nor
 * deleted, with the employee's current values preselected where a selected value is passed. The
 * entity itself is the view model.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using WebsiteProject.Helper;
using WebsiteProject.Models;
using System.Data.Entity;


using System.Net;
using System.Linq.Dynamic.Core;
using System.Data;
using Dapper;

namespace WebsiteProject.Controllers
{
    public partial class m_EmployeeController : BaseController
    {
        public ActionResult Edit(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_Employee m_employee = db.m_Employee.Find((Guid)id);
            if (m_employee == null)
            {
                return HttpNotFound();
            }
            ViewBag.WorkingDateStr = m_employee.WorkingDate != null ? m_employee.WorkingDate.Value.ToString("dd/MM/yyyy") : "";
            ViewBag.DateOfBirthStr = m_employee.DateOfBirth != null ? m_employee.DateOfBirth.Value.ToString("dd/MM/yyyy") : "";
            ViewBag.IdentityDateStr = m_employee.IdentityDate != null ? m_employee.IdentityDate.Value.ToString("dd/MM/yyyy") : "";
            ViewBag.PositionID = new SelectList(db.m_Position.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.Name), "ID", "Name", m_employee.PositionID);
            ViewBag.DepartmentID = new SelectList(db.m_Department.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.Name), "ID", "Name", m_employee.DepartmentID);
            // AsEnumerable makes the filter and name join run in memory, so every ward row is read
            // first. Each option's text joins all its i18n names with "/", so names "A" and "B"
            // show as "A/B". The value and text come from the K and V properties of each
            // KeyValueItem.
            ViewBag.WardID = new SelectList(db.m_Ward.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false).Select(x => new KeyValueItem<Guid, string>(
                x.ID,
                String.Join("/", x.m_Ward_i18n.Select(y => y.Name))
            )), "K", "V", m_employee.WardID);
            // Districts and cities get no selected value here, so the form shows neither
            // preselected.
            ViewBag.DistrictID = new SelectList(db.m_District.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false).Select(x => new KeyValueItem<Guid, string>(
                x.ID,
                String.Join("/", x.m_District_i18n.Select(y => y.Name))
            )), "K", "V");
            ViewBag.CityID = new SelectList(db.m_City.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false).Select(x => new KeyValueItem<Guid, string>(
                x.ID,
                String.Join("/", x.m_City_i18n.Select(y => y.Name))
            )), "K", "V");
            ViewBag.EmployeeGroupID = new SelectList(db.m_EmployeeGroup.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.Name), "ID", "Name", m_employee.EmployeeGroupID);
            ViewBag.EmployeeTypeID = new SelectList(db.m_EmployeeType.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.Name), "ID", "Name", m_employee.EmployeeTypeID);
            // Only active, non-deleted zone links count as current, and their ZoneIDs preselect
            // options in the zone multi-select.
            var lstOldZone = m_employee.m_EmployeeZone.Where(x => x.Inactive == false && x.IsDelete == false).Select(x => x.ZoneID).ToArray();
            ViewBag.EZone = new MultiSelectList(db.m_Zone.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.ZoneCode), "ID", "ZoneCode",
                lstOldZone);
            // Meal shifts follow the same rule, with MealShiftID as the preselected value.
            var lstOldMeal = m_employee.m_EmployeeMealShift.Where(x => x.Inactive == false && x.IsDelete == false).Select(x => x.MealShiftID).ToArray();
            ViewBag.EMeal = new MultiSelectList(db.m_MealShift.Where(x => x.Inactive == false && x.IsDelete == false).OrderBy(x => x.Name), "ID", "Name",lstOldMeal);

            return View(m_employee);
        }

    }
}
