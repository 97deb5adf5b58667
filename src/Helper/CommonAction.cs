/*
 * Helper routines shared by the web app. They build a user's menu tree from the permission tables,
 * generate upsert SQL for synced rows, and resize images with GDI+. They push rows to each site's
 * server as JSON and record the outcome in the sync logs, email a plain-text summary using SMTP
 * settings kept in m_SystemConfig, and decide whether a master record may be deleted. The two sync
 * methods take a sync-log id and read table metadata from m_SyncByTable and m_SyncByTableRef to
 * build raw queries that run through Dapper on the context's connection. They post each resulting
 * row, set the log status, then call SendMail. CheckDeleteData reads the detail records written by
 * SyncFullItem together with the TableChecklist map.
 */
using Dapper;
using Hangfire;
using Microsoft.CSharp.RuntimeBinder;
using MimeKit;
using OfficeOpenXml;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Net;
using System.Net.Security;
using System.Web;
using WebsiteProject.Models;

namespace WebsiteProject.Helper
{
    /// <summary>
    /// All members are static, and each method opens its own ezTicketEntities context and disposes
    /// it before returning. The only state shared between calls is the two static lookup
    /// dictionaries.
    /// </summary>
    public class CommonAction
    {
        /// <summary>
        /// Maps a table name to its key columns, separated by semicolons, for the WHERE clause
        /// built in BuildSqlStatement. A table not listed here is matched on ID alone, while
        /// m_PermissionLoginGroup, for example, is matched on USERNAME and GROUPID together.
        /// </summary>
        private static Dictionary<string, string> TableKeyColumns = new Dictionary<string, string>
        {
            { "m_PermissionLogin","USERNAME" },
            { "m_PermissionLoginGroup","USERNAME;GROUPID" },
            { "m_PermissionLoginSite","USERNAME;SITEID" },
            { "m_PermissionGroupRole","GROUPID;ROLEID" },
        };

        /// <summary>
        /// The side menu of a user: the menu entries his groups' roles allow, as a tree.
        /// </summary>
        public static List<MenuRole> GetMenu(string userName)
        {
            using (var db = new ezTicketEntities())
            {
                // The roles of the user's active groups; an entry with no role is a heading.
                var roles = from lg in db.m_PermissionLoginGroup
                            join g in db.m_PermissionGroup on lg.GroupID equals g.ID
                            join gr in db.m_PermissionGroupRole on g.ID equals gr.GroupID
                            join r in db.m_PermissionRole on gr.RoleID equals r.ID
                            where lg.UserName == userName && g.Inactive != true && g.IsDelete != true && r.Inactive != true && r.IsDelete != true
                            select r.ID;
                // roles stays an unexecuted query, so Contains becomes a subquery in the same SQL
                // statement. The ToList after OrderBy runs that statement, and the projection into
                // MenuRole then happens in memory on the sorted rows.
                var menus = db.m_PermissionMenu.Where(x => x.Inactive != true && x.IsDelete != true && (x.RoleID == null || roles.Contains(x.RoleID.Value)))
                    .OrderBy(x => x.Sort).ToList()
                    .Select(x => new MenuRole { ID = x.ID, ParentID = x.ParentID, Name = x.Name, Url = x.Url, Controller = x.Controller }).ToList();
                // Every entry gets its children, not only top-level ones, so the tree can nest to
                // any depth. Children are the same MenuRole objects held in menus and keep the
                // Sort order, because menus is already sorted.
                foreach (var item in menus)
                {
                    item.Children = menus.Where(x => x.ParentID == item.ID).ToList();
                }
                // Only roots are returned. A root with no Url and no visible children, such as a
                // heading whose entries all belong to roles the user lacks, is dropped. Empty
                // headings below the root level are not filtered.
                return menus.Where(x => x.ParentID == null && (x.Url != null || x.Children.Count > 0)).ToList();
            }
        }

        /// <summary>
        /// The SQL statement that stores one synced row (column name to value) in a table.
        /// </summary>
        public static string BuildSqlStatement(IDictionary<string, object> args, string table, IDbConnection db)
        {
            // The row is updated where its key matches, else inserted; the values stay parameters
            // named after their columns.
            var keys = TableKeyColumns.ContainsKey(table) ? TableKeyColumns[table].Split(';') : new[] { "ID" };
            // Every key in args becomes both an insert column and a parameter, so args must
            // contain the key columns, spelled as in TableKeyColumns, for the WHERE parameters to
            // bind.
            var cols = args.Keys.ToList();
            // For a table not in the map, the WHERE is "[ID] = @ID". For m_PermissionLoginSite it
            // is "[USERNAME] = @USERNAME AND [SITEID] = @SITEID".
            string where = string.Join(" AND ", keys.Select(k => string.Format("[{0}] = @{0}", k)));
            // The SET list skips the key columns, ignoring case, so a column passed as "UserName"
            // is not updated when the key is "USERNAME". For args {ID, Name} on an unlisted table,
            // set is "[Name] = @Name".
            string set = string.Join(", ", cols.Where(c => !keys.Contains(c, StringComparer.OrdinalIgnoreCase)).Select(c => string.Format("[{0}] = @{0}", c)));
            // A row that is all key (a link row) has nothing to update: it is only inserted when missing.
            return string.Format(set == "" ? "IF NOT EXISTS (SELECT 1 FROM [{0}] WHERE {1}) INSERT INTO [{0}] ({3}) VALUES ({4})" : "IF EXISTS (SELECT 1 FROM [{0}] WHERE {1}) UPDATE [{0}] SET {2} WHERE {1} ELSE INSERT INTO [{0}] ({3}) VALUES ({4})",
                table, where, set, string.Join(", ", cols.Select(c => "[" + c + "]")), string.Join(", ", cols.Select(c => "@" + c)));
        }

        #region ProcImage
        /// <summary>
        /// Scales an image into a Width by Height box without ever enlarging it. With needToFill
        /// false, the smaller scale factor is used, so the whole image fits. With needToFill true,
        /// the larger factor is used, so one side fills the box and the other is centred and
        /// cropped by a negative offset. The caller owns the returned Bitmap and must dispose it.
        /// </summary>
        public static Image FixedSize(Image imgPhoto, int Height, int Width, bool needToFill)
        {

            int sourceWidth = imgPhoto.Width;

            int sourceHeight = imgPhoto.Height;

            int sourceX = 0;

            int sourceY = 0;

            int destX = 0;

            int destY = 0;

            float nPercent = 0;

            float nPercentW = 0;

            float nPercentH = 0;

            // Example: a 400x200 source into a 100x100 box gives nPercentW 0.25 and nPercentH 0.5.
            nPercentW = ((float)Width / (float)sourceWidth);

            nPercentH = ((float)Height / (float)sourceHeight);

            if (!needToFill)
            {

                // Fit mode takes the smaller factor. In the example this is 0.25, giving a 100x50
                // image drawn at (0,0) on a 100x50 bitmap.
                if (nPercentH < nPercentW)
                {
                    nPercent = nPercentH;
                }
                else
                {

                    nPercent = nPercentW;
                }
            }
            else
            {

                // Fill mode takes the larger factor. In the example this is 0.5, so destX = (100 -
                // 400*0.5)/2 = -50, and the 200x100 drawing is shifted left by 50 to keep its
                // middle. Convert.ToInt16 rounds the offset to whole pixels.
                if (nPercentH > nPercentW)
                {
                    nPercent = nPercentH;
                    destX = System.Convert.ToInt16((Width -
                                 (sourceWidth * Math.Min(nPercent, 1))) / 2);
                }
                else
                {
                    nPercent = nPercentW;
                    destY = System.Convert.ToInt16((Height -
                                 (sourceHeight * Math.Min(nPercent, 1))) / 2);
                }

            }
            // The cap keeps images smaller than the box at their own size rather than stretching
            // them up.
            if (nPercent > 1)
                nPercent = 1;

            int destWidth = (int)Math.Round(sourceWidth * nPercent);

            int destHeight = (int)Math.Round(sourceHeight * nPercent);



            // The bitmap is the scaled size clipped to the box. In the fill example, the 200x100
            // scaled image gets a 100x100 bitmap. Format32bppRgb has no alpha, so Clear(White)
            // fills any area the drawing leaves uncovered.
            Bitmap bmPhoto = new Bitmap(destWidth <= Width ? destWidth : Width
                             , destHeight < Height ? destHeight : Height,
                              PixelFormat.Format32bppRgb);

            Graphics grPhoto = Graphics.FromImage(bmPhoto);
            grPhoto.Clear(Color.White);
            grPhoto.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Default;
            grPhoto.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            grPhoto.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            grPhoto.DrawImage(imgPhoto,
                new Rectangle(destX, destY, destWidth, destHeight),
                new Rectangle(sourceX, sourceY, sourceWidth, sourceHeight),
                GraphicsUnit.Pixel);
            // The Graphics is released by hand here rather than by a using block, so an exception
            // from DrawImage would skip this call.
            grPhoto.Dispose();
            return bmPhoto;
        }

        /// <summary>
        /// Resize a System.Drawing.Image while keeping aspect ratio
        /// </summary>
        /// <param name="source">a single image</param>
        /// <param name="width">width</param>
        /// <param name="height">height</param>
        /// <returns>resized image</returns>

        public static Image ResizeImageKeepAspectRatio(Image source, int width, int height)
        {
            Image result = null;
            try
            {
                // When the size already matches, a clone is returned, so the caller can dispose
                // the result without touching source.
                if (source.Width == width && source.Height == height)
                {
                    result = (Image)source.Clone();
                }
                else
                {
                    // Unlike FixedSize, this method fills the whole target box and crops the
                    // overflow, and it enlarges images smaller than the target.
                    var sourceRatio = source.Width / (float)source.Height;


                    using (var newBmp = new Bitmap(width, height))
                    {
                        using (var g = Graphics.FromImage(newBmp))
                        {
                            g.CompositingQuality = CompositingQuality.HighQuality;
                            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                            g.SmoothingMode = SmoothingMode.HighQuality;

                            float ratio;
                            var heightRatio = source.Height / (float)height;
                            var widthRatio = source.Width / (float)width;
                            // Dividing by the smaller of the two source-to-target ratios makes the
                            // scaled image cover the box on both axes. Example: 400x200 into
                            // 100x100 gives heightRatio 2 and widthRatio 4, so the ratio is 2 and
                            // the scaled size is 200x100.
                            if (widthRatio < heightRatio)
                            {
                                ratio = widthRatio;
                            }
                            else
                            {
                                ratio = heightRatio;
                            }

                            var newWidth = (int)(source.Width / ratio);
                            var newHeight = (int)(source.Height / ratio);
                            // Truncation by the int cast can leave a dimension one pixel short of
                            // the target, so it is raised back to the target size.
                            if (newWidth < width)
                            {
                                newWidth = width;
                            }
                            if (newHeight < height)
                            {
                                newHeight = height;
                            }
                            int cutStartPixelX = 0, cutStartPixelY = 0;

                            // The overflow is split evenly, so the crop is centred. In the
                            // example, cutStartPixelX is (200-100)/2 = 50 and the image is drawn
                            // at x = -50.
                            if (newWidth > width)
                            {
                                cutStartPixelX = (newWidth - width) / 2;
                            };

                            if (newHeight > height)
                            {
                                cutStartPixelY = (newHeight - height) / 2;
                            }

                            g.DrawImage(source, -cutStartPixelX, -cutStartPixelY, newWidth, newHeight);
                        }

                        // The clone is taken because newBmp is disposed when its using block ends.
                        // The caller owns the clone.
                        result = (Image)newBmp.Clone();

                    }

                }
            }
            catch (Exception)
            {
                // Any failure, including one from a null or zero-height source, yields null, so
                // callers must check the result.
                result = null;
            }


            return result;
        }

        #endregion ProcImage

        /// <summary>
        /// Pushes the detail rows of one master record to the site servers. id is an
        /// m_SyncActivityLog whose TableID holds the master record's ID. Each failure is saved to
        /// the log at once, the final status becomes DONE only if it is still "SYNC...", and a
        /// summary is emailed at the end.
        /// </summary>
        public static void SyncDetailItem(Guid id)
        {
            using (ezTicketEntities db = new ezTicketEntities())
            {
                IDbConnection connection = (SqlConnection)db.Database.Connection;
                m_SyncActivityLog aSyncItemInfo = db.m_SyncActivityLog.Find(id);
                // The log's parent last-log entry names the master table configuration through its
                // TableID.
                m_SyncActivityLastLog aSyncMasterItem = aSyncItemInfo.m_SyncActivityLastLog;
                m_SyncByTable aTableInfoMaster = db.m_SyncByTable.Find(aSyncMasterItem.TableID);
                // The reference tables are taken in Seq order, so rows are posted table by table
                // in that order. Filtering happens in memory on the loaded navigation collection.
                var tableRefList = aTableInfoMaster.m_SyncByTableRef.AsEnumerable().Where(x => x.IsDelete == false).OrderBy(x => x.Seq);

                Dictionary<Guid, string> syncHostDic = new Dictionary<Guid, string>();
                // Only active sites get a URL. Trim('/') strips slashes from both ends, so a
                // ServerName of "srv1/" becomes "srv1/pos/Synchronized/sync".
                var siteList = db.m_Site.Where(x => x.Inactive == false).ToList();
                foreach (var item in siteList)
                {
                    syncHostDic.Add(item.ID, string.Format("{0}/pos/Synchronized/sync", (item.ServerName ?? "").Trim('/')));
                }
                string emailContent = "ĐỒNG BỘ DỮ LIỆU CHI TIẾT" + Environment.NewLine;
                // When the master table carries a SiteID, rows go only to that record's site.
                // Otherwise every active site receives them.
                if (aTableInfoMaster.IsHaveSiteID == true)
                {
                    Guid? aSiteID = null;
                    if (string.IsNullOrWhiteSpace(aTableInfoMaster.TableFK))
                    {
                        // The record's SiteID is read straight from the master table. The record
                        // must exist there, or aSiteID stays null and .Value later throws.
                        aSiteID = connection.Query<Guid?>("SELECT SiteID FROM " + aTableInfoMaster.TableName + " WHERE ID = @ID", new { ID = aSyncItemInfo.TableID }).FirstOrDefault();
                    }
                    else
                    {
                        // TableFK is wrapped as a subquery aliased B, so it must be a complete
                        // SELECT that yields ID and SiteID columns.
                        aSiteID = connection.Query<Guid?>("SELECT SiteID FROM (" + aTableInfoMaster.TableFK + ") B WHERE ID = @ID", new { ID = aSyncItemInfo.TableID }).FirstOrDefault();
                    }

                    foreach (var tableItem in tableRefList)
                    {
                        // The query text comes from the reference configuration as "SELECT T.*
                        // FROM T {JoinPart} {WherePart}". The only parameter supplied is @ID,
                        // bound to the master record's ID, so WherePart must select the rows
                        // through @ID.
                        string strQuery = string.Format("SELECT {0}.* FROM {0} {1} {2}", tableItem.TableName, tableItem.JoinPart, tableItem.WherePart);
                        var syncTableData = connection.Query(strQuery, new { ID = aSyncItemInfo.TableID });
                        foreach (var dataItem in syncTableData)
                        {
                            var client = new RestClient();
                            // The record's site must be active, because only active sites are in
                            // syncHostDic and a missing key throws.
                            client.BaseUrl = new Uri(syncHostDic[aSiteID.Value]);
                            var request = new RestRequest(Method.POST);
                            request.RequestFormat = DataFormat.Json;
                            var body = new { TableName = tableItem.TableName, DataItem = dataItem };
                            request.AddHeader("Accept", "application/json");
                            request.AddHeader("Authorization", "Bearer YOUR_SYNC_API_TOKEN");
                            // The JSON body carries the target table name and the whole row as
                            // read by Dapper.
                            request.AddBody(body);
                            var response = client.Execute(request);
                            // A row counts as accepted only on HTTP 200 with a body of exactly
                            // "OK", quotes included. A 200 with any other body marks the log ERR,
                            // and any other status code marks it API ERROR.
                            if (response.StatusCode == HttpStatusCode.OK)
                            {
                                if (response.Content != "\"OK\"")
                                {
                                    // Looking the log up again returns the entity already tracked
                                    // by this context. Each failure overwrites the previous
                                    // status, and the loop goes on with the next row.
                                    aSyncItemInfo = db.m_SyncActivityLog.First(x => x.ID == id);
                                    aSyncItemInfo.Status = "ERR";
                                    db.SaveChanges();
                                    emailContent += string.Format("-{0}: {1}{2}", aSyncItemInfo.TableName, aSyncItemInfo.Status, Environment.NewLine);
                                }

                            }
                            else
                            {
                                aSyncItemInfo = db.m_SyncActivityLog.FirstOrDefault(x => x.ID == id);
                                aSyncItemInfo.Status = "API ERROR";
                                db.SaveChanges();
                                emailContent += string.Format("-{0}: {1}{2}", aSyncItemInfo.TableName, aSyncItemInfo.Status, Environment.NewLine);
                            }
                        }
                    }
                    // A status still at "SYNC..." means no row failed, so it becomes DONE. An ERR
                    // or API ERROR status is kept as it is.
                    aSyncItemInfo = db.m_SyncActivityLog.FirstOrDefault(x => x.ID == id);
                    if (aSyncItemInfo.Status == "SYNC...") aSyncItemInfo.Status = "DONE";
                    emailContent += string.Format("-{0}: {1}{2}", aSyncItemInfo.TableName, aSyncItemInfo.Status, Environment.NewLine);
                    db.SaveChanges();
                }
                else
                {
                    // Without a SiteID column, the same rows are queried again and posted once for
                    // every active site.
                    foreach (var siteItem in siteList)
                    {
                        // Each site gets a heading line in the email, followed by a line for every
                        // failure at that site.
                        emailContent += string.Format("- SITE: {0}-{1}", siteItem.SiteCode, Environment.NewLine);
                        foreach (var tableItem in tableRefList)
                        {
                            string strQuery = string.Format("SELECT {0}.* FROM {0} {1} {2}", tableItem.TableName, tableItem.JoinPart, tableItem.WherePart);
                            var syncTableData = connection.Query(strQuery, new { ID = aSyncItemInfo.TableID });
                            foreach (var dataItem in syncTableData)
                            {
                                var client = new RestClient();
                                client.BaseUrl = new Uri(syncHostDic[siteItem.ID]);

                                var request = new RestRequest(Method.POST);
                                request.RequestFormat = DataFormat.Json;

                                var body = new { TableName = tableItem.TableName, DataItem = dataItem };
                                request.AddHeader("Accept", "application/json");
                                request.AddHeader("Authorization", "Bearer YOUR_SYNC_API_TOKEN");
                                request.AddBody(body);
                                var response = client.Execute(request);
                                if (response.StatusCode == HttpStatusCode.OK)
                                {
                                    if (response.Content != "\"OK\"")
                                    {
                                        aSyncItemInfo = db.m_SyncActivityLog.First(x => x.ID == id);
                                        aSyncItemInfo.Status = "ERR";
                                        db.SaveChanges();
                                        emailContent += string.Format("-{0}: {1}{2}", aSyncItemInfo.TableName, aSyncItemInfo.Status, Environment.NewLine);
                                    }
                                }
                                else
                                {
                                    aSyncItemInfo = db.m_SyncActivityLog.FirstOrDefault(x => x.ID == id);
                                    aSyncItemInfo.Status = "API ERROR";
                                    emailContent += string.Format("-{0}: {1}{2}", aSyncItemInfo.TableName, aSyncItemInfo.Status, Environment.NewLine);

                                    db.SaveChanges();
                                }
                            }
                        }
                    }
                    // The final status is decided once, after all sites. A failure at any one site
                    // keeps it from becoming DONE.
                    aSyncItemInfo = db.m_SyncActivityLog.FirstOrDefault(x => x.ID == id);
                    if (aSyncItemInfo.Status == "SYNC...") aSyncItemInfo.Status = "DONE";
                    emailContent += string.Format("-{0}: {1}{2}", aSyncItemInfo.TableName, aSyncItemInfo.Status, Environment.NewLine);
                    db.SaveChanges();
                }

                // The email goes out whatever the outcome. SendMail itself returns early when
                // email sync is switched off.
                SendMail(emailContent);


            }
        }
        /// <summary>
        /// Pushes, for one site, the reference-table rows of every non-deleted master record. Here
        /// the log's TableID holds an m_SyncByTableRef ID, not a record ID. The method writes one
        /// m_SyncActivityLogDetail per posted row and keeps a running "success/total" status on the
        /// log.
        /// </summary>
        public static void SyncFullItem(Guid id)
        {
            using (ezTicketEntities db = new ezTicketEntities())
            {
                IDbConnection connection = (SqlConnection)db.Database.Connection;
                m_SyncActivityLog aSyncItemInfo = db.m_SyncActivityLog.FirstOrDefault(x => x.ID == id);
                var aSiteInfo = db.m_Site.FirstOrDefault(x => x.ID == aSyncItemInfo.SiteID);
                string syncHost = "";
                // A log whose site is unknown is marked "SITE INFO ERROR" and the method returns
                // without sending an email.
                if (aSiteInfo == null)
                {
                    aSyncItemInfo = db.m_SyncActivityLog.FirstOrDefault(x => x.ID == id);
                    aSyncItemInfo.Status = "SITE INFO ERROR";
                    db.SaveChanges();
                    return;
                }
                syncHost = string.Format("{0}/pos/Synchronized/sync", (aSiteInfo.ServerName ?? "").Trim('/'));
                m_SyncActivityLastLog aSyncMasterItem = db.m_SyncActivityLastLog.FirstOrDefault(x => x.ID == aSyncItemInfo.SyncActivityLastLogID);
                // AsEnumerable loads every m_SyncByTable row and filters in memory. The parent's
                // TableID must not be null.
                m_SyncByTable aTableInfoMaster = db.m_SyncByTable.AsEnumerable().FirstOrDefault(x => x.ID == aSyncMasterItem.TableID.Value);

                string strQuery = string.Empty;
                if (string.IsNullOrWhiteSpace(aTableInfoMaster.TableFK))
                {
                    // Only rows whose ISDELETE is null or 0 are taken, and they are restricted to
                    // the site when the table has a SiteID column.
                    strQuery = String.Format("SELECT * FROM {0} WHERE ISNULL(ISDELETE,0) = 0 {1}", aTableInfoMaster.TableName, aTableInfoMaster.IsHaveSiteID == true ? " AND SiteID = @SiteID" : "");
                }
                else
                {
                    // Here TableFK is used as a prefix, not as a subquery, so it must be a SELECT
                    // with no WHERE clause of its own for the appended WHERE to be valid.
                    strQuery = String.Format("{0} WHERE ISNULL(ISDELETE,0) = 0 {1}", aTableInfoMaster.TableFK, aTableInfoMaster.IsHaveSiteID == true ? " AND SiteID = @SiteID" : "");
                }
                //Sync Table
                var aTableRef = db.m_SyncByTableRef.First(x => x.ID == aSyncItemInfo.TableID);

                // @SiteID is bound from the parent last-log entry. It is ignored when the query
                // has no SiteID filter.
                var masterDataItemList = connection.Query(strQuery, new { SiteID = aSyncMasterItem.SiteID });
                int countSuccess = 0;
                int countFail = 0;
                // With no master rows, the status becomes "0/0" and no email is sent.
                if (masterDataItemList.Count() == 0)
                {
                    aSyncItemInfo = db.m_SyncActivityLog.FirstOrDefault(x => x.ID == id);
                    aSyncItemInfo.Status = string.Format("{0}/{1}", countSuccess, (countSuccess + countFail));
                    db.SaveChanges();
                    return;
                }
                string emailContent = "ĐỒNG BỘ DỮ LIỆU FULL SITE " + aSiteInfo.SiteCode + Environment.NewLine;
                foreach (var aMasterData in masterDataItemList)
                {
                    string strRefQuery = String.Format("SELECT {0}.* FROM {0} {1} {2}", aTableRef.TableName, aTableRef.JoinPart, aTableRef.WherePart);
                    // Permission-login tables are keyed by user name and all others by ID. The
                    // master row is dynamic, so a missing UserName or ID column fails only at run
                    // time.
                    var syncTableData = connection.Query(strRefQuery,
                        new { ID = aTableInfoMaster.TableName.Contains("m_PermissionLogin") ? aMasterData.UserName : aMasterData.ID });
                    foreach (var dataItem in syncTableData)
                    {
                        var client = new RestClient();
                        client.BaseUrl = new Uri(syncHost);

                        var request = new RestRequest(Method.POST);
                        request.RequestFormat = DataFormat.Json;

                        var body = new { TableName = aTableRef.TableName, DataItem = dataItem };
                        request.AddHeader("Accept", "application/json");
                        request.AddHeader("Authorization", "Bearer YOUR_SYNC_API_TOKEN");
                        request.AddBody(body);
                        var response = client.Execute(request);
                        if (response.StatusCode == HttpStatusCode.OK)
                        {
                            if (response.Content == "\"OK\"")
                            {
                                countSuccess++;

                                // Detail records are saved by the SaveChanges below, either after
                                // this master row finishes or in the API error branch. The DataID
                                // format, which is the user name or the upper-case GUID, is the
                                // one CheckDeleteData compares against.
                                db.m_SyncActivityLogDetail.Add(new m_SyncActivityLogDetail()
                                {
                                    ID = Guid.NewGuid(),
                                    SyncActivityLogID = id,
                                    TableName = aTableRef.TableName,
                                    DataID = aTableInfoMaster.TableName.Contains("m_PermissionLogin") ? aMasterData.UserName : ((Guid)aMasterData.ID).ToString().ToUpper(),
                                    Status = true
                                });
                            }
                            else
                            {
                                countFail++;
                                db.m_SyncActivityLogDetail.Add(new m_SyncActivityLogDetail()
                                {
                                    ID = Guid.NewGuid(),
                                    SyncActivityLogID = id,
                                    TableName = aTableRef.TableName,
                                    DataID = aTableInfoMaster.TableName.Contains("m_PermissionLogin") ? aMasterData.UserName : ((Guid)aMasterData.ID).ToString().ToUpper(),
                                    Status = false
                                });
                            }

                        }
                        else
                        {
                            // A non-200 reply stops the whole run at once. The status API ERROR is
                            // saved along with the details added so far, and no email is sent.
                            aSyncItemInfo = db.m_SyncActivityLog.FirstOrDefault(x => x.ID == id);
                            aSyncItemInfo.Status = "API ERROR";
                            db.SaveChanges();
                            emailContent += string.Format("- {0}: {1}{2}", aSyncItemInfo.TableName, aSyncItemInfo.Status, Environment.NewLine);
                            return;
                        }
                    }
                    aSyncItemInfo = db.m_SyncActivityLog.FirstOrDefault(x => x.ID == id);
                    // The status is a running tally after each master row. For example, three
                    // accepted rows and one rejected row give "3/4", and the email gets one line
                    // per master row showing the tally so far.
                    aSyncItemInfo.Status = string.Format("{0}/{1}", countSuccess, (countSuccess + countFail));
                    emailContent += string.Format("- {0}: {1}{2}", aSyncItemInfo.TableName, aSyncItemInfo.Status, Environment.NewLine);
                    db.SaveChanges();
                }

                SendMail(emailContent);
            }
        }

        /// <summary>
        /// Sends body as a plain-text email using the settings stored in m_SystemConfig. Each First
        /// throws if its key is missing.
        /// </summary>
        public static void SendMail(string body)
        {
            // Configure email client

            string ServerMail = string.Empty;
            int ServerPort = 0;
            bool UseSSL = false;
            string UserName = string.Empty;
            string Password = string.Empty;

            string SendTo = string.Empty;
            string SendFrom = string.Empty;
            string Subject = string.Empty;
            using (ezTicketEntities db = new ezTicketEntities())
            {
                // Only the exact text "false" switches email off. Any other value, including
                // "False", goes on to send.
                if (db.m_SystemConfig.First(x => x.ConfigKey == "EmailSync").ConfigValue == "false")
                {
                    return;
                }
                ServerMail = db.m_SystemConfig.First(x => x.ConfigKey == "EmailHost").ConfigValue;
                // The port and SSL values must parse as an integer and a boolean, or Convert
                // throws.
                ServerPort = Convert.ToInt32(db.m_SystemConfig.First(x => x.ConfigKey == "EmailPort").ConfigValue);
                UseSSL = Convert.ToBoolean(db.m_SystemConfig.First(x => x.ConfigKey == "EmailSsl").ConfigValue);
                UserName = db.m_SystemConfig.First(x => x.ConfigKey == "EmailUser").ConfigValue;
                Password = db.m_SystemConfig.First(x => x.ConfigKey == "EmailPass").ConfigValue;

                SendTo = db.m_SystemConfig.First(x => x.ConfigKey == "EmailTo").ConfigValue;
                SendFrom = db.m_SystemConfig.First(x => x.ConfigKey == "EmailFrom").ConfigValue;
                Subject = db.m_SystemConfig.First(x => x.ConfigKey == "EmailSubject").ConfigValue;
                MimeMessage mailMessage = new MimeMessage();
                mailMessage.From.Add(MailboxAddress.Parse(SendFrom));
                // Recipients may be separated by commas or semicolons. Blank entries are dropped
                // and each address is trimmed before parsing.
                foreach (var item in SendTo.Split(new string[] { ",", ";" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    mailMessage.To.Add(MailboxAddress.Parse(item.Trim()));
                }
                mailMessage.Subject = Subject;
                mailMessage.Body = new TextPart("plain")
                {
                    Text = body.ToString()
                };

                using (var client = new MailKit.Net.Smtp.SmtpClient())
                {
                    // The server certificate is accepted only when there are no SSL policy errors.
                    client.ServerCertificateValidationCallback = (s, c, h, e) => e == SslPolicyErrors.None;
                    if (client.IsConnected) client.Disconnect(true);
                    // Connect to the server
                    client.Connect(ServerMail, ServerPort, UseSSL);
                    client.Authenticate(UserName, Password);
                    client.Send(mailMessage);
                    client.Disconnect(true);
                }
            }
        }

        /// <summary>
        /// Returns true when a record may be deleted. It returns false if the record has been
        /// pushed to a site, as recorded in m_SyncActivityLogDetail, or if a live row in any
        /// dependent table listed in TableChecklist still refers to it. Logins are checked by
        /// Username, and other tables by id.
        /// </summary>
        public static bool CheckDeleteData(string tableName, Guid? id, string Username = null)
        {
            using (var db = new ezTicketEntities())
            {
                if (tableName == "m_PermissionLogin")
                {
                    // A login that appears in any sync detail record under its user name has been
                    // pushed to a site and is kept.
                    if (db.m_SyncActivityLogDetail.Any(x => x.TableName == tableName && x.DataID == Username))
                    {
                        return false;
                    }
                    var aItem = db.m_PermissionLogin.FirstOrDefault(x => x.UserName == Username);
                    if (aItem == null)
                    {
                        return false;
                    }
                    // A login that has ever signed in is kept. Deletion is allowed only for
                    // unsynced, never-used accounts.
                    if (aItem.LastLogin.HasValue)
                    {
                        return false;
                    }
                    return true;
                }
                else
                {
                    // The id is compared as an upper-case GUID string, matching the DataID format
                    // written by SyncFullItem.
                    if (db.m_SyncActivityLogDetail.Any(x => x.TableName == tableName && x.DataID == id.ToString().ToUpper()))
                    {
                        return false;
                    }

                    // The lookup ignores case. A table missing from TableChecklist throws
                    // KeyNotFoundException.
                    string checkString = TableChecklist[tableName];

                    if (string.IsNullOrWhiteSpace(checkString))
                    {
                        return true;
                    }

                    foreach (var tableItem in checkString.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        var fullClassName = string.Format("WebsiteProject.Models.{0}", tableItem);
                        // The foreign key column is the table name with "m_" removed plus "ID".
                        // For m_City this is CityID, which is checked in m_District.
                        string keyCol = string.Format("{0}ID", tableName.Replace("m_",""));
                        // The entity set is resolved from the model class name, and Dynamic LINQ
                        // filters it with id as @0. Rows whose IsDelete is true do not block
                        // deletion.
                        var liveRows = db.Set(fullClassName).AsQueryable().Where(string.Format("{0} = @0 and (IsDelete == null or IsDelete = false)", keyCol), id);
                        if (liveRows != null)
                        {
                            if (liveRows.Count() > 0)
                            {
                                return false;
                            }
                        }
                    }
                    return true;
                }
            }

        }

        /// <summary>
        /// For each table, lists the tables, separated by semicolons, that hold a foreign key to
        /// it. An empty string means nothing blocks deletion. For example, an m_Zone row is kept
        /// while any live row of the five listed tables refers to its ZoneID.
        /// </summary>
        private static Dictionary<string, string> TableChecklist = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "m_AccountReceivable","m_AccountReceivableApprove"},
            { "m_AccountReceivableApprove",""},
            { "m_AccountType",""},
            { "m_AppSettings",""},
            { "m_BankAccount",""},
            { "m_Camera","m_ConfigComputerCamera;m_ConfigServiceCamera"},
            { "m_CancellationRule","m_ProfileCancellationRule"},
            { "m_Card",""},
            { "m_CardReader",""},
            { "m_Channel",""},
            { "m_City","m_District"},
            { "m_Computer","m_ComputerShowImage;m_ConfigComputerCamera;m_ConfigServiceZoneByComputer;m_ConfigComputerCardReader"},
            { "m_ComputerShowImage",""},
            { "m_ComputerType","m_Computer"},
            { "m_ConfigComputerCamera",""},
            { "m_ConfigComputerCardReader",""},
            { "m_ConfigServiceCamera",""},
            { "m_ConfigServiceZone",""},
            { "m_ConfigServiceZoneByComputer",""},
            { "m_Currency",""},
            { "m_Department",""},
            { "m_DepositRule","m_ProfileDepositRule"},
            { "m_District","m_Ward"},
            { "m_EmailTemplate",""},
            { "m_Employee","m_EmployeeZone;m_EmployeeMealShift"},
            { "m_EmployeeGroup","m_Employee"},
            { "m_EmployeeMealShift",""},
            { "m_EmployeeType","m_Employee"},
            { "m_EmployeeZone",""},
            { "m_ExchangeRate","m_Currency"},
            { "m_FileManager",""},
            { "m_FreeOfCharge",""},
            { "m_FreeOfChargeService",""},
            { "m_InvStore",""},
            { "m_Language",""},
            { "m_MealShift",""},
            { "m_Member",""},
            { "m_Message",""},
            { "m_Nationality",""},
            { "m_PaymentGateway",""},
            { "m_PaymentParameter",""},
            { "m_PaymentSetting",""},
            { "m_PermissionGroup","m_PermissionGroupRole;m_PermissionLoginGroup"},
            { "m_PermissionGroupRole",""},
            { "m_PermissionLog",""},
            { "m_PermissionLogin","m_PermissionLoginGroup;m_PermissionLoginSite"},
            { "m_PermissionLoginGroup",""},
            { "m_PermissionLoginSite",""},
            { "m_PermissionLogModule",""},
            { "m_PermissionMenu",""},
            { "m_PermissionRole","m_PermissionGroupRole;m_PermissionMenu"},
            { "m_Position","m_Employee"},
            { "m_Profile","m_AccountReceivable;m_Member;m_ProfileCancellationRule;m_ProfileDepositRule;m_ProfilePaymentMethod;m_PromotionLinkProfile"},
            { "m_ProfileCancellationRule",""},
            { "m_ProfileDepositRule",""},
            { "m_ProfileLevel","m_Profile"},
            { "m_ProfilePaymentMethod",""},
            { "m_Promotion","m_PromotionLink"},
            { "m_PromotionLink",""},
            { "m_PromotionLinkProfile",""},
            { "m_Reason",""},
            { "m_Region","m_City"},
            { "m_SaleInCharge",""},
            { "m_Seat",""},
            { "m_Service","m_ServiceGenerate;m_ServiceAllocated;m_ServicePackage"},
            { "m_ServiceAllocated",""},
            { "m_ServiceGenerate",""},
            { "m_ServiceGroup","m_ServiceSubGroup;m_Service"},
            { "m_ServicePackage",""},
            { "m_ServiceQuantityDaily",""},
            { "m_ServiceRate","m_PromotionLink"},
            { "m_ServiceRateDaily",""},
            { "m_ServiceSubGroup","m_Service"},
            { "m_Site","m_Zone;m_Service;m_ServiceGroup;m_ServiceRate;m_ServiceSubGroup;m_PermissionLoginSite;m_BankAccount;m_CancellationRule;m_DepositRule;m_EmailTemplate"},
            { "m_SiteSetting","m_Site;m_SiteSettingGateway"},
            { "m_SiteSettingGateway",""},
            { "m_SyncActivityLastLog",""},
            { "m_SyncActivityLog",""},
            { "m_SyncActivityLogDetail",""},
            { "m_SyncByTable",""},
            { "m_SyncByTableRef",""},
            { "m_SystemConfig",""},
            { "m_SystemInfo",""},
            { "m_Voucher","m_VoucherDetail"},
            { "m_VoucherDetail",""},
            { "m_Ward","m_Employee;m_Member;m_Profile;m_Site"},
            { "m_Zone","m_Computer;m_ConfigServiceZone;m_EmployeeZone;m_Seat;m_ServiceAllocated"},
            { "m_ZoneType","m_Zone"},
        };
    }
}
