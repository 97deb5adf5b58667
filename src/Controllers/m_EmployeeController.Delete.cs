/*
 * Soft-deletes employee records. The GET action finds the record by id and shows a confirmation
 * view. The POST action finds it again and asks CommonAction.CheckDeleteData whether related data
 * blocks the delete. If nothing blocks it, the action flags the record as deleted, stamps the
 * update fields and saves. Both actions share one context, which Dispose releases.
 */
using System;
using System.Linq.Dynamic.Core;
using System.Data.Entity;
using System.Web;
using System.Web.Mvc;
using WebsiteProject.Models;
using WebsiteProject.Helper;
using System.Net;

namespace WebsiteProject.Controllers
{
    public partial class m_EmployeeController : BaseController
    {
        /// <summary>
        /// Entities found through this context are tracked by it, so SaveChanges persists the flag
        /// changes made in DeleteConfirmed.
        /// </summary>
        private ezTicketEntities db = new ezTicketEntities();
        
        // GET: /m_Employee/Delete/5
        public ActionResult Delete(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_Employee m_employee = db.m_Employee.Find(id);
            if (m_employee == null)
            {
                return HttpNotFound();
            }
            return View(m_employee);
        }

        // POST: /m_Employee/Delete/5
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(Guid id)
        {
            m_Employee m_employee = db.m_Employee.Find(id);
            if (m_employee == null)
            {
                return HttpNotFound();
            }

            // An empty key adds a model-level error, which makes ModelState invalid and skips the
            // update.
            if (!CommonAction.CheckDeleteData("m_Employee", id, null))
                ModelState.AddModelError("", "Không thể xóa dữ liệu do đã có các dữ liệu liên quan. Bạn cần kiểm tra lại thông tin trước khi xóa dữ liệu.");
            
            if (ModelState.IsValid)
            {
                // The row stays in the table, and only the flag changes.
                m_employee.IsDelete = true;
                m_employee.UpdatedDate = DateTime.Now;
                m_employee.UpdatedBy = System.Web.HttpContext.Current.User.Identity.Name;

                db.SaveChanges();

                return RedirectToAction("Index");
            }
            // This runs when the delete is blocked, and the view shows the added error.
            return View(m_employee);
        }
                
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
