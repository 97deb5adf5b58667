/*
 * Serves the pages that start data synchronisation runs and report on them. Create fills pick
 * lists from m_SyncByTable and m_Site, and TableBind, DataBind and GetInfo return more of that
 * data as JSON. SyncFull and SyncDetail write m_SyncActivityLastLog header rows and
 * m_SyncActivityLog detail rows under a caller-supplied group GUID, of the kind GetGuid returns,
 * then chain Hangfire jobs so the detail items run one after another in the order they were
 * written. DataHandler and GetResult read those logs back for DataTables grids. All actions share
 * one context that Dispose releases.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.UI.WebControls;
using WebsiteProject.Helper;
using WebsiteProject.Models;
using System.Data.Entity;
using Hangfire;
using MimeKit;
using System.Data.SqlClient;
using EntityState = System.Data.Entity.EntityState;

namespace WebsiteProject.Controllers
{
    [AuthorizeController]
    public class m_SyncController : BaseController
    {
        /// <summary>
        /// Shared by every action of this controller instance and released in Dispose.
        /// </summary>
        private ezTicketEntities db = new ezTicketEntities();

        // GET: m_Sync
        public ActionResult Index(string flag,string name)
        {
            // Both values go to the view unchanged; nothing here checks them.
            ViewBag.Name = name;
            ViewBag.Flag = flag;
            return View();
        }

        // GET: m_Sync/Details/5
        public ActionResult Details(Guid? id, Guid? siteid)
        {
            // Both IDs are needed because the log filter matches on site and on activity group.
            if (id == null || siteid == null)
            {
                return new HttpStatusCodeResult(System.Net.HttpStatusCode.BadRequest);
            }

            // AsEnumerable loads the whole m_SyncActivityLog table and filters it in memory,
            // reading each row's m_SyncActivityLastLog navigation property to compare
            // ActivityGroup.
            List<m_SyncActivityLog> log = db.m_SyncActivityLog.AsEnumerable().Where(x => x.SiteID == siteid && x.m_SyncActivityLastLog.ActivityGroup == id).ToList();
            ViewBag.Data = log;
            return View();
        }

        public JsonResult DataHandler(DTParameters param)
        {
            try
            {
                var filter = new List<string>();
                foreach (var item in param.Columns)
                {
                    filter.Add(item.Search.Value);
                }
                // The recursive CTE builds a comma-separated list of table names per
                // ActivityGroup and site, adding one name per step in TableName order. For tables A, B and
                // C it yields "A", "A, B" and "A, B, C". Each string starts with the one before
                // it, so MAX picks the full list. MAXRECURSION 0 lifts the default limit of 100
                // steps, so groups with more tables still complete.
                List<ezSyncActivityLastLog> dt = db.Database.SqlQuery<ezSyncActivityLastLog>(@"WITH x as 
(
  SELECT ActivityGroup, ActivityDate, SiteCode, SiteID, TableName = CONVERT(NVARCHAR(MAX), TableName),
    r1 = ROW_NUMBER() OVER (PARTITION BY ActivityGroup, SiteID ORDER BY TableName)
  FROM dbo.m_SyncActivityLastLog JOIN m_Site on m_Site.ID = m_SyncActivityLastLog.SiteID
),
a AS 
(
  SELECT ActivityGroup, ActivityDate, SiteCode, SiteID, TableName, r1 FROM x WHERE r1 = 1
),
r AS
(
  SELECT ActivityGroup, ActivityDate, SiteCode, SiteID, TableName, r1 FROM a WHERE r1 = 1
  UNION ALL
  SELECT x.ActivityGroup, x.ActivityDate, x.SiteCode, x.SiteID, r.TableName + N', ' + x.TableName, x.r1
    FROM x INNER JOIN r
	ON r.ActivityGroup = x.ActivityGroup
	AND r.SiteID = x.SiteID
	AND x.r1 = r.r1 + 1
)
SELECT ActivityGroup, ActivityDate, SiteCode, SiteID, MAX(TableName) TableList
  FROM r
  GROUP BY ActivityGroup, ActivityDate, SiteCode, SiteID 
  OPTION (MAXRECURSION 0)").AsQueryable().SortBy(param.SortOrder).ToList<ezSyncActivityLastLog>();
                // Paging happens in memory after the full result is sorted. For example, Start 20
                // and Length 10 return rows 21 to 30. Both counts equal the full row count because
                // no search narrows the list.
                var result = new DTResult<ezSyncActivityLastLog>
                {
                    draw = param.Draw,
                    data = dt.Skip(param.Start).Take(param.Length).ToList(),
                    recordsFiltered = dt.Count(),
                    recordsTotal = dt.Count()
                };

                // Without AllowGet, MVC returns this JSON only to POST requests and throws on a
                // GET.
                var jsonResult = Json(result);
                // Lifts the serializer's default size cap so large grids are not rejected.
                jsonResult.MaxJsonLength = int.MaxValue;

                return jsonResult;
            }
            catch (Exception ex)
            {
                // Errors come back as an object with an Error property instead of the DataTables
                // shape, still with a success status code.
                return Json(new { Error = ex.Message });
            }
        }

        // GET: m_Sync/Create
        public ActionResult Create()
        {
            // Keeps active rows in Seq order and reduces them to their GroupBy values. The
            // anonymous type has value equality, so Distinct lists each group once.
            ViewBag.SyncGroup = new SelectList(db.m_SyncByTable.AsEnumerable().Where(x => x.IsDelete == false).OrderBy(x => x.Seq).Select(x => new { K = x.GroupBy }).Distinct(), "K", "K");
            // Lists every active table across all groups, as ID and Description pairs.
            ViewBag.SyncTable = new SelectList(db.m_SyncByTable.AsEnumerable().Where(x => x.IsDelete == false).OrderBy(x => x.Seq).Select(x => new ezSyncTable {
                ID = x.ID, Description = x.Description
            }), "ID", "Description");
            ezSync o = new ezSync();
            // Offers only sites that are neither inactive nor deleted, all unselected. The name
            // joins the site's titles whose language code is vi, ignoring case, so it is empty
            // when there is none and runs several together with no separator when there are more.
            o.SiteList = db.m_Site.AsEnumerable().Where(x => x.Inactive == false && x.IsDelete == false).Select(x => new ezSyncSite
            {
                SiteID = x.ID,
                IsSelected = false,
                SiteName = String.Join("", x.m_Site_i18n.Where(y => y.LangCode.ToLower() == "vi").Select(y => y.Title))
            }).ToList<ezSyncSite>();
            return View(o);
        }

        public JsonResult TableBind(string GroupName)
        {
            // Uses the same filter and order as Create's table list, narrowed to one group. An
            // unknown or null GroupName gives an empty list.
            List<ezSyncTable> listReturn = db.m_SyncByTable.AsEnumerable().Where(x => x.GroupBy == GroupName && x.IsDelete == false)
                .OrderBy(x => x.Seq).Select(x => new ezSyncTable
                {
                    ID = x.ID,
                    Description = x.Description,
                    IsSelected = false,
                    Seq = x.Seq
                }).ToList<ezSyncTable>();
            return Json(listReturn, JsonRequestBehavior.AllowGet);
        }

        public JsonResult DataBind(Guid? TableID)
        {
            if (TableID != null)
            {
                m_SyncByTable o = db.m_SyncByTable.FirstOrDefault(x => x.ID == TableID.Value);
                if (o != null)
                {
                    // The stored TableSelect text runs as raw SQL, and its columns map onto
                    // ezSyncByData properties by name. The query executes when Json serializes the
                    // result.
                    if (!String.IsNullOrWhiteSpace(o.TableSelect))
                    {
                        var dt = db.Database.SqlQuery<ezSyncByData>(o.TableSelect);
                        return Json(dt, JsonRequestBehavior.AllowGet);
                    }
                }
                else
                {
                    return Json(new List<ezSyncByData>(), JsonRequestBehavior.AllowGet);
                }
            }
            // A missing ID, an unknown ID or a blank TableSelect all end in an empty list.
            return Json(new List<ezSyncByData>(), JsonRequestBehavior.AllowGet);
        }

        public JsonResult GetInfo(string GroupName)
        {
            // Unlike TableBind, each item carries the physical TableName rather than the ID.
            List<ezSyncTable> listReturn = db.m_SyncByTable.AsEnumerable().Where(x => x.GroupBy == GroupName && x.IsDelete == false).OrderBy(x => x.Seq).Select(x => new ezSyncTable
            {
                TableName = x.TableName,
                Description = x.Description,
                IsSelected = false
            }).ToList<ezSyncTable>();
            return Json(listReturn, JsonRequestBehavior.AllowGet);
        }

        public JsonResult GetGuid()
        {
            // Returns a new random GUID on each call; nothing is stored.
            return Json(Guid.NewGuid(), JsonRequestBehavior.AllowGet);
        }

        public JsonResult GetResult(string SyncID)
        {
            try
            {
                List<ezSyncActivityLog> dt = new List<ezSyncActivityLog>();

                if (!String.IsNullOrEmpty(SyncID))
                {

                    // Both tables are loaded whole and joined in memory, so a header with no
                    // detail rows drops out. Guid.Parse runs per row inside Where, which means a
                    // SyncID that is not a GUID throws, and lands in the catch, only when the join
                    // yields at least one row. SiteName costs one extra query per row that has a
                    // SiteID.
                    dt = (from ll in db.m_SyncActivityLastLog.AsEnumerable()
                        join l in db.m_SyncActivityLog.AsEnumerable() on ll.ID equals l.SyncActivityLastLogID
                        select new { ll, l })
                        .AsEnumerable()
                        .Where(x => x.ll.ActivityGroup == Guid.Parse(SyncID))
                        .Select(x => new ezSyncActivityLog
                        {
                            TableID = x.l.TableID,
                            TableName = x.l.TableName,
                            Status = x.l.Status,
                            SiteName = x.ll.SiteID.HasValue ? db.m_Site.FirstOrDefault(y => y.ID == x.ll.SiteID.Value).SiteCode : ""
                        })
                        .ToList();
                }
                // Sends no draw value and no paging: the whole list goes back in one response.
                var result = new DTResult<ezSyncActivityLog>
                {
                    data = dt,
                    recordsFiltered = dt.Count(),
                    recordsTotal = dt.Count()
                };

                var jsonResult = Json(result);
                jsonResult.MaxJsonLength = int.MaxValue;
                // Unlike DataHandler, this result also answers GET requests.
                jsonResult.JsonRequestBehavior = JsonRequestBehavior.AllowGet;
                return jsonResult;
            }
            catch (Exception ex)
            {
                return Json(new { Error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        public JsonResult SyncFull(String[] TableSync, String[] SiteList, string NewGuid)
        {
            List<Guid> aSyncListBySeq = new List<Guid>();
            // NewGuid must be a valid GUID string. Guid.Parse runs before the empty-input check
            // and throws otherwise.
            Guid NewID = Guid.Parse(NewGuid);

            if (TableSync is null || TableSync.Count() == 0 || SiteList is null || SiteList.Count() == 0)
            {
                // Returns a message string instead of an ID list when no tables or no sites are
                // chosen.
                return Json("Bạn chọn đầy đủ các thông tin.", JsonRequestBehavior.AllowGet);
            }

            var ActivityDate = DateTime.Now;
            // Every table ID must parse as a GUID, or Guid.Parse throws.
            var aTableGuidList = TableSync.Select(x => Guid.Parse(x)).ToList();
            // Keeps the chosen tables in Seq order, each row once even if TableSync repeats an ID.
            // The sequence is lazy, so it is read again from the database for each site.
            var aTableSyncList = db.m_SyncByTable.AsEnumerable().Where(x => aTableGuidList.Contains(x.ID))
                .OrderBy(x => x.Seq).Distinct();

            foreach (var item in SiteList)
            {
                foreach (var aTable in aTableSyncList)
                {
                    // Writes one header per site and table pair. For example, 2 sites and 3 tables
                    // give 6 headers, all sharing ActivityGroup NewID and one ActivityDate.
                    var aActivityLogID = Guid.NewGuid();

                    db.m_SyncActivityLastLog.Add(new m_SyncActivityLastLog()
                    {
                        ID = aActivityLogID,
                        SiteID = Guid.Parse(item),
                        TableName = aTable.TableName,
                        ActivityDate = ActivityDate,
                        ActivityGroup = NewID,
                        TableID = aTable.ID,
                        IsDelete = false
                    });
                    db.SaveChanges();

                    // Each table expands into its m_SyncByTableRef rows in Seq order, adding one
                    // PENDING detail row per ref. aSyncListBySeq is therefore ordered by site,
                    // then table Seq, then ref Seq.
                    var tableref = aTable.m_SyncByTableRef.OrderBy(x => x.Seq);
                    if (tableref != null)
                    {
                        foreach (var aTableRef in tableref)
                        {
                            var aSyncItemID = Guid.NewGuid();
                            aSyncListBySeq.Add(aSyncItemID);
                            db.m_SyncActivityLog.Add(new m_SyncActivityLog
                            {
                                ID = aSyncItemID,
                                TableID = aTableRef.ID,
                                SiteID = Guid.Parse(item),
                                TableName = aTableRef.TableName,
                                SyncActivityLastLogID = aActivityLogID,
                                SyncType = "F",
                                Status = "PENDING",
                                CreatedDate = DateTime.Now,
                                IsDelete = false,
                                CreatedBy = System.Web.HttpContext.Current.User.Identity.Name
                            });
                        }
                        db.SaveChanges();
                    }
                }
            }

            if (aSyncListBySeq.Count > 0)
            {
                // The first item is enqueued directly, and each later item becomes a continuation
                // of the job before it. Hangfire therefore runs them one at a time in list order,
                // and by default a continuation starts only after its parent succeeds.
                string jobID = BackgroundJob.Enqueue(() => CommonAction.SyncFullItem(
                    aSyncListBySeq[0]));
                aSyncListBySeq.RemoveAt(0);
                foreach (var item in aSyncListBySeq)
                {
                    // Each foreach iteration captures its own item. Hangfire stores the argument
                    // value when the job is created.
                    jobID = BackgroundJob.ContinueWith(jobID, () => CommonAction.SyncFullItem(
                   item));
                }
            }
            return Json(aSyncListBySeq);
        }

        public JsonResult SyncDetail(Guid TableSyncID, Guid[] SyncData, Guid NewID)
        {
            var TableSync = db.m_SyncByTable.
                FirstOrDefault(x => x.ID == TableSyncID);

            if (TableSync == null)
            {
                return Json("Bảng dữ liệu không tồn tại", JsonRequestBehavior.AllowGet);
            }

            var aActivityDate = DateTime.Now;
            var aActivityLogID = Guid.NewGuid();

            // SyncDetail writes a single header with no SiteID, unlike SyncFull's one header per
            // site.
            db.m_SyncActivityLastLog.Add(new m_SyncActivityLastLog()
            {
                ID = aActivityLogID,
                ActivityDate = aActivityDate,
                ActivityGroup = NewID,
                TableID = TableSyncID,
                TableName = TableSync.TableName,
                IsDelete = false
            });
            db.SaveChanges();

            var aSyncListBySeq = new List<Guid>();

            // A null SyncData counts as empty, which leaves the header with no detail rows and
            // queues no jobs.
            foreach (var item in SyncData ?? new Guid[0])
            {
                var aSyncItemID = Guid.NewGuid();
                aSyncListBySeq.Add(aSyncItemID);
                // TableID takes each value from SyncData. These rows use type D and start with
                // status SYNC... rather than PENDING.
                db.m_SyncActivityLog.Add(new m_SyncActivityLog
                {
                    ID = aSyncItemID,
                    TableID = item,
                    SyncActivityLastLogID = aActivityLogID,
                    SyncType = "D",
                    Status = "SYNC...",
                    CreatedDate = DateTime.Now,
                    IsDelete = false,
                    CreatedBy = System.Web.HttpContext.Current.User.Identity.Name
                });
            }
            // All detail rows are written in a single SaveChanges.
            db.SaveChanges();

            if (aSyncListBySeq.Count > 0)
            {
                // Chains the jobs the same way as SyncFull, but each job calls
                // CommonAction.SyncDetailItem.
                string jobID = BackgroundJob.Enqueue(() => CommonAction.SyncDetailItem(
                    aSyncListBySeq[0]));
                aSyncListBySeq.RemoveAt(0);
                foreach (var item in aSyncListBySeq)
                {
                    jobID = BackgroundJob.ContinueWith(jobID, () => CommonAction.SyncDetailItem(
                   item));
                }
            }
            return Json(aSyncListBySeq, JsonRequestBehavior.AllowGet);
        }

        public JsonResult SyncDetailItem(Guid ItemID)
        {
            return Json(true, JsonRequestBehavior.AllowGet);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Releases the shared context when MVC disposes the controller.
                db.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
