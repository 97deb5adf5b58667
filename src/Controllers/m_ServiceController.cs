/*
 * Serves the detail and delete screens for service records through an Entity Framework context
 * that the controller holds. Both GET actions look a record up by id. They answer 400 when the id
 * is missing and 404 when no row matches. The POST delete marks the record as deleted instead of
 * removing the row, unless the related-data check refuses. The context is released when the
 * controller is disposed.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Data.SqlClient;
using WebsiteProject.Models;
using WebsiteProject.Helper;
using EntityState = System.Data.Entity.EntityState;
using System.Web.Configuration;
using System.Net;
using System.Resources;
using System.Security.Principal;
using System.Net.Mail;
using Newtonsoft.Json;
using WebsiteProject.Models.Editors;

namespace WebsiteProject.Controllers
{
    public partial class m_ServiceController : BaseController
    {
        /// <summary>
        /// Created with the controller and shared by every action of this instance; Dispose below
        /// releases it.
        /// </summary>
        private ezTicketEntities db = new ezTicketEntities();


        #region Delete

        // GET: m_ServiceQuantityDaily/Details/5
        public ActionResult DetailsServiceQuantityDaily(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_ServiceQuantityDaily m_ServiceQuantityDaily = db.m_ServiceQuantityDaily.Find(id);
            if (m_ServiceQuantityDaily == null)
            {
                return HttpNotFound();
            }
            return View(m_ServiceQuantityDaily);
        }

        // GET: m_Service/Delete/5
        public ActionResult Delete(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            m_Service m_Service = db.m_Service.Find(id);
            if (m_Service == null)
            {
                return HttpNotFound();
            }
            return View(m_Service);
        }

        // POST: m_Service/Delete/5
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(Guid id)
        {
            m_Service m_Service = db.m_Service.Find(id);
            // A false result adds a model error, which makes ModelState invalid, so the record is
            // left unchanged and the Delete view is shown again with the message.
            if (!CommonAction.CheckDeleteData("m_Service", id, null))
            {
                ModelState.AddModelError("", "Không thể xóa dữ liệu do đã có các dữ liệu liên quan. Bạn cần kiểm tra lại thông tin trước khi xóa dữ liệu.");
            }
            if (ModelState.IsValid)
            {
                // The row stays in the table; the update fields record the current time and the
                // signed-in user's name.
                m_Service.IsDelete = true;
                m_Service.UpdatedDate = DateTime.Now;
                m_Service.UpdatedBy = System.Web.HttpContext.Current.User.Identity.Name;
                db.SaveChanges();
                return RedirectToAction("Index");
            }
            return View(m_Service);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // The context is disposed only on an explicit dispose call (disposing true), not on
            // the finalizer path.
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
