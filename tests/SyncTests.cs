/*
 * Tests the sync module against the running site and the external services it calls. Sync
 * definitions are created through the m_SyncByTable form, with each related-table row taking an
 * index from the editor partial. A sync run uses a fresh id from GetGuid, is started with SyncFull
 * or SyncDetail, and GetResult is polled until no item is waiting. The outcome is then checked on
 * the site server's row endpoint, the mail endpoint, the history grid and the Details page. The
 * run id links the start request, the result polling and the history rows, so each run asks for a
 * new one.
 */
using System.Net;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace WebsiteProject.Tests;

/// <summary>Sync definitions, full and chosen-row syncs to the site-server stand-in, the report mail, the
/// refused delete of a synced row and api/Test (issue 10). The syncs run as Hangfire jobs in the site.</summary>
public class SyncTests
{
    /// <summary>
    /// ZoneDef is the zone sync definition used by every full sync here. Hcm and Hn are site ids
    /// whose results show as HCM01 and HN01.
    /// </summary>
    const string ZoneDef = "5c0e0000-0000-4000-8000-000000000011", Hcm = "6f1b2c3d-0000-4000-8000-000000000001", Hn = "6f1b2c3d-0000-4000-8000-000000000002";
    /// <summary>
    /// A table name is appended to SiteServer to read the rows that site holds; MailDev returns the
    /// captured mails as a JSON array.
    /// </summary>
    const string SiteServer = "http://127.0.0.1:8090/pos/Synchronized/rows/", MailDev = "http://127.0.0.1:1080/email";

    readonly Site site = new();
    /// <summary>
    /// One shared client, without the site's sign-in, reads the external services and the open
    /// api/Test routes.
    /// </summary>
    static readonly HttpClient Plain = new();

    static string Text(HttpResponseMessage r) => WebUtility.HtmlDecode(Site.Body(r));
    static JsonElement Json(string text) => JsonDocument.Parse(text).RootElement;
    /// <summary>
    /// GetGuid answers with a JSON string, which is used as the run id.
    /// </summary>
    string Guid() => Json(site.Get("/m_Sync/GetGuid")).GetString();

    /// <summary>
    /// Filters column 2 of the 9-column definition grid by description.
    /// </summary>
    JsonElement Grid(string description) =>
        site.PostJson("/m_SyncByTable/DataHandler", Site.Grid(9, 2, description)).GetProperty("data");

    /// <summary>Creates a sync definition with one related-table row per name, the rows made by the editor partial.</summary>
    (string Description, string Id) CreateDefinition(params string[] refTables)
    {
        var description = Site.Unique("zz");
        var more = new List<KeyValuePair<string, string>>();
        foreach (var t in refTables)
        {
            // Each related row asks the editor partial for a fresh index and pulls it out of the
            // partial's TableName input name. The index is posted as Details.Index and inside each
            // field name, so the binder can pair the fields of each row.
            var i = Regex.Match(site.Get("/m_SyncByTable/GetSyncByTableRefEditor"), "name=\"Details\\[(\\w+)\\]\\.TableName\"").Groups[1].Value;
            more.AddRange(new Dictionary<string, string> { ["Details.Index"] = i, [$"Details[{i}].TableName"] = t,
                [$"Details[{i}].JoinPart"] = "", [$"Details[{i}].WherePart"] = $"WHERE {t}.ID = @ID", [$"Details[{i}].Seq"] = "1" });
        }
        // The related rows travel as a list of pairs, because Details.Index repeats once per row
        // and a dictionary cannot hold the same key twice.
        var r = site.PostForm("/m_SyncByTable/Create", "/m_SyncByTable/Create", new()
        {
            ["TableName"] = "m_City", ["Description"] = description, ["GroupBy"] = "zzTest", ["Seq"] = "9", ["IsHaveSiteID"] = "false",
            ["TableFK"] = "", ["TableSelect"] = "SELECT ID, Code AS Name FROM m_City"
        }, more);
        Assert.Equal("/m_SyncByTable", r.RequestMessage.RequestUri.AbsolutePath);
        // Taking rows[0] relies on the description being unique.
        return (description, Grid(description)[0].GetProperty("ID").GetString());
    }

    /// <summary>Makes a zone of the current site (HCM01) through its form; returns its code and id as DataBind lists it.</summary>
    (string Code, string Id) CreateZone()
    {
        var code = Site.Unique("zzS");
        site.PostForm("/m_Zone/Create", "/m_Zone/Create", new() { ["ZoneCode"] = code, ["ZoneLang[0].LangCode"] = "vi", ["ZoneLang[0].Title"] = code });
        // DataBind lists a definition's rows with the zone code in Name; Single fails unless
        // exactly one zone has the new code.
        var row = Json(site.Get("/m_Sync/DataBind?TableID=" + ZoneDef)).EnumerateArray().Single(x => x.GetProperty("Name").GetString() == code);
        return (code, row.GetProperty("ID").GetString());
    }

    string FullSync(string siteId)
    {
        var id = Guid();
        // An accepted SyncFull answers with a JSON array, while a refusal comes back as a JSON
        // string.
        Assert.Equal(JsonValueKind.Array, site.PostJson("/m_Sync/SyncFull", new { TableSync = new[] { ZoneDef }, SiteList = new[] { siteId }, NewGuid = id }).ValueKind);
        return id;
    }

    /// <summary>Polls GetResult until no item of the run is waiting; returns "table site status" per item.</summary>
    List<string> Result(string syncId)
    {
        // Reads the results once a second, for at most 61 reads.
        for (var i = 0; ; i++)
        {
            var lines = Json(site.Get("/m_Sync/GetResult?SyncID=" + syncId)).GetProperty("data").EnumerateArray()
                .Select(x => $"{x.GetProperty("TableName").GetString()} {x.GetProperty("SiteName").GetString()} {x.GetProperty("Status").GetString()}").ToList();
            // Returns when at least one item exists and none is PENDING or "SYNC...". After the
            // 61st read it returns whatever it has, so the assertions fail instead of the test
            // hanging; an empty first read keeps it waiting.
            if (i == 60 || lines.Count > 0 && !lines.Any(l => l.EndsWith(" PENDING") || l.EndsWith(" SYNC..."))) return lines;
            Thread.Sleep(1000);
        }
    }

    static string PlainGet(string url) => Plain.GetStringAsync(url).Result;
    /// <summary>The rows the site server holds; a status is written after each master row, so this
    /// waits a little for the row that holds the given text.</summary>
    static string SiteServerRows(string table, string text = "")
    {
        var rows = PlainGet(SiteServer + table);
        // Reads again up to 30 more times, a second apart, until the rows contain the text.
        for (var i = 0; i < 30 && !rows.Contains(text); i++) { Thread.Sleep(1000); rows = PlainGet(SiteServer + table); }
        return rows;
    }
    static List<JsonElement> Mails() => Json(PlainGet(MailDev)).EnumerateArray().ToList();

    [Fact]
    public void CreatedDefinitionShowsInGridDetailsAndExport()
    {
        // Two related tables are added, so Details must show the WHERE clause built for the second
        // one.
        var (description, id) = CreateDefinition("m_City", "m_City_i18n");
        var details = site.Get("/m_SyncByTable/Details/" + id);
        Assert.Contains(description, details);
        Assert.Contains("WHERE m_City_i18n.ID = @ID", details);
        Assert.Contains(description, Site.XlsxText(site.Export("/m_SyncByTable/Export", Site.Grid(9, 2, description))));
        Assert.Contains("id=\"grid\"", site.Get("/m_SyncByTable/Index"));
    }

    [Fact]
    public void EditReplacesTheRelatedTables()
    {
        var (description, id) = CreateDefinition("m_City");
        // The edit posts a single related row, m_District under index "a", and no m_City row.
        var r = site.PostForm("/m_SyncByTable/Edit/" + id, "/m_SyncByTable/Edit/" + id, new()
        {
            ["TableName"] = "m_City", ["Description"] = description + "e", ["GroupBy"] = "zzTest", ["Seq"] = "9", ["IsHaveSiteID"] = "true",
            ["Details.Index"] = "a", ["Details[a].TableName"] = "m_District", ["Details[a].Seq"] = "2"
        });
        Assert.Equal("/m_SyncByTable", r.RequestMessage.RequestUri.AbsolutePath);
        Assert.Equal(description + "e", Grid(description)[0].GetProperty("Description").GetString());
        var details = site.Get("/m_SyncByTable/Details/" + id);
        Assert.Contains("m_District", details);
        // The old m_City clause is gone, so an edit replaces the related tables instead of adding
        // to them.
        Assert.DoesNotContain("WHERE m_City.ID = @ID", details);
    }

    [Fact]
    public void DeleteHidesTheDefinition()
    {
        // Made without related tables, because only the delete path is tested.
        var (description, id) = CreateDefinition();
        Assert.Contains(description, site.Get("/m_SyncByTable/Delete/" + id));
        site.PostForm("/m_SyncByTable/Delete/" + id, "/m_SyncByTable/Delete/" + id, new());
        Assert.Equal(0, Grid(description).GetArrayLength());
    }

    [Fact]
    public void DefinitionPagesAnswer400And404()
    {
        foreach (var a in new[] { "Details", "Edit", "Delete" })
        {
            Assert.Equal(HttpStatusCode.BadRequest, site.Status($"/m_SyncByTable/{a}"));
            Assert.Equal(HttpStatusCode.NotFound, site.Status($"/m_SyncByTable/{a}/{System.Guid.NewGuid()}"));
        }
    }

    [Fact]
    public void NewSyncPageOffersSitesGroupsTablesAndRows()
    {
        var page = WebUtility.HtmlDecode(site.Get("/m_Sync/Create"));
        Assert.Contains("Khu vui chơi Sài Gòn", page);
        Assert.Contains("<option value=\"Danh mục\">", page);
        var group = Uri.EscapeDataString("Danh mục");
        // TableBind, GetInfo and DataBind are each queried for the same group, and must list the
        // zone definition, the m_Zone table and the seeded zone SYNC-Z01 in turn.
        Assert.Contains(Json(site.Get("/m_Sync/TableBind?GroupName=" + group)).EnumerateArray(), x => x.GetProperty("ID").GetString() == ZoneDef);
        Assert.Contains(Json(site.Get("/m_Sync/GetInfo?GroupName=" + group)).EnumerateArray(), x => x.GetProperty("TableName").GetString() == "m_Zone");
        Assert.Contains(Json(site.Get("/m_Sync/DataBind?TableID=" + ZoneDef)).EnumerateArray(), x => x.GetProperty("Name").GetString() == "SYNC-Z01");
        Assert.True(System.Guid.TryParse(Guid(), out _));
    }

    [Fact]
    public void FullSyncReachesTheSiteServerAndShowsInHistory()
    {
        var (code, zone) = CreateZone();
        var run = FullSync(Hcm);
        var result = Result(run);
        Assert.Equal(2, result.Count);
        // Expects one item for m_Zone and one for m_Zone_i18n at HCM01. The backreference requires
        // equal counts on both sides, for example "3/3".
        Assert.All(result, l => Assert.Matches(@"^m_Zone(?:_i18n)? HCM01 (\d+)/\1$", l));
        Assert.Contains(code, SiteServerRows("m_Zone", code));
        // The i18n rows are matched by zone id, because that is what DataBind returned for the
        // zone.
        Assert.Contains(zone, SiteServerRows("m_Zone_i18n", zone));

        // Sorting on column 1 descending puts the newest activity first, so this run appears in
        // the first page of history.
        var history = site.PostJson("/m_Sync/DataHandler", Site.Grid(4, sortBy: "ActivityDate", extra: new()
        {
            ["order"] = new[] { new Dictionary<string, object> { ["column"] = 1, ["dir"] = "desc" } }
        })).GetProperty("data");
        Assert.Contains(history.EnumerateArray(), x => x.GetProperty("ActivityGroup").GetString() == run && x.GetProperty("TableList").GetString() == "m_Zone");
        var details = site.Get($"/m_Sync/Details?id={run}&siteid={Hcm}");
        Assert.Contains("m_Zone_i18n", details);
        // The status of the first item, such as "3/3", must also appear on the run's Details page.
        Assert.Contains(result[0].Split(' ')[2], details);
    }

    [Fact]
    public void HistoryListsEachSitesTablesOfARun()
    {
        var run = Guid();
        // HN01 first, so the last report mail of the run is HCM01's, as ReportMailReachesMaildev expects.
        site.PostJson("/m_Sync/SyncFull", new { TableSync = new[] { ZoneDef }, SiteList = new[] { Hn, Hcm }, NewGuid = run });
        // Two sites times two tables gives four items.
        Assert.Equal(4, Result(run).Count);
        // A page length of 100000 brings back all history rows at once.
        var history = site.PostJson("/m_Sync/DataHandler", Site.Grid(4, extra: new() { ["length"] = 100000 })).GetProperty("data");
        // History has one row per site for this run, and each row lists m_Zone.
        Assert.Equal(new[] { "m_Zone", "m_Zone" }, history.EnumerateArray().Where(x => x.GetProperty("ActivityGroup").GetString() == run).Select(x => x.GetProperty("TableList").GetString()));
    }

    [Fact]
    public void ChosenRowSyncReachesTheSiteServer()
    {
        var (code, zone) = CreateZone();
        var run = Guid();
        Assert.Equal(JsonValueKind.Array, site.PostJson("/m_Sync/SyncDetail", new { TableSyncID = ZoneDef, SyncData = new[] { zone }, NewID = run }).ValueKind);
        // A chosen-row item carries neither table nor site name.
        Assert.Equal(new[] { "  DONE" }, Result(run));
        Assert.Contains(code, SiteServerRows("m_Zone", code));
    }

    [Fact]
    public void ChosenRowSyncToAnUnreachableSiteShowsApiError()
    {
        // A table without SiteID goes to every active site, here also to one whose server refuses connections.
        var code = Site.Unique("S");
        site.PostForm("/m_Site/Create", "/m_Site/Create", new() { ["SiteCode"] = code, ["ServerName"] = "http://127.0.0.1:9", ["SiteLang[0].LangCode"] = "vi", ["SiteLang[0].Title"] = code });
        var (_, definition) = CreateDefinition("m_City");
        var run = Guid();
        site.PostJson("/m_Sync/SyncDetail", new { TableSyncID = definition, SyncData = new[] { "5E7E0000-0000-4000-8000-000000000001" }, NewID = run });
        // Only one item is expected, and its status is API ERROR.
        Assert.Equal(new[] { "  API ERROR" }, Result(run));
    }

    [Fact]
    public void ReportMailReachesMaildev()
    {
        var before = Mails().Count;
        Result(FullSync(Hcm));
        // Waits up to 10 seconds, 20 times 500 ms, for at least two new mails.
        for (var i = 0; i < 20 && Mails().Count < before + 2; i++) Thread.Sleep(500);
        var mails = Mails();
        Assert.True(mails.Count >= before + 2);
        // The last mail is expected to be the report for HCM01's full sync.
        var last = mails.Last();
        Assert.Equal("Báo cáo đồng bộ dữ liệu", last.GetProperty("subject").GetString());
        Assert.Contains("FULL SITE HCM01", last.GetProperty("text").GetString());
        Assert.Contains(last.GetProperty("to").EnumerateArray(), x => x.GetProperty("address").GetString() == "admin@ezticket.local");
    }

    [Fact]
    public void SyncedZoneCannotBeDeleted()
    {
        var (code, zone) = CreateZone();
        Result(FullSync(Hcm));
        // Once a zone has been synced, deleting it is refused with the related-data message.
        var r = site.PostForm("/m_Zone/Delete/" + zone, "/m_Zone/Delete/" + zone, new());
        Assert.Contains("Không thể xóa dữ liệu do đã có các dữ liệu liên quan.", Text(r));
        // The zone is still listed after the refused delete.
        Assert.Contains(code, site.Get("/m_Sync/DataBind?TableID=" + ZoneDef));
    }

    [Fact]
    public void SyncErrorsAreReported()
    {
        // An empty table list is refused with an error string instead of an array.
        Assert.Equal("Bạn chọn đầy đủ các thông tin.", site.PostJson("/m_Sync/SyncFull", new { TableSync = new string[0], SiteList = new[] { Hcm }, NewGuid = Guid() }).GetString());
        // A definition id that does not exist is refused with its own message.
        Assert.Equal("Bảng dữ liệu không tồn tại", site.PostJson("/m_Sync/SyncDetail", new { TableSyncID = System.Guid.NewGuid(), SyncData = new[] { Hcm }, NewID = Guid() }).GetString());
        // Details without a siteid gives 400.
        Assert.Equal(HttpStatusCode.BadRequest, site.Status("/m_Sync/Details?id=" + Guid()));
        // Leaving out SyncData starts nothing and returns an empty array.
        Assert.Equal(0, site.PostJson("/m_Sync/SyncDetail", new { TableSyncID = ZoneDef, NewID = Guid() }).GetArrayLength());   // no row chosen

        // A site that doesn't exist: each item ends with SITE INFO ERROR.
        var unknown = System.Guid.NewGuid().ToString();
        var run = FullSync(unknown);
        string details;
        // Rereads the Details page up to 30 times, a second apart, while it still shows PENDING.
        for (var i = 0; (details = site.Get($"/m_Sync/Details?id={run}&siteid={unknown}")).Contains("PENDING") && i < 30; i++) Thread.Sleep(1000);
        // Two SITE INFO ERROR marks are expected, one for each of the zone definition's two table
        // items.
        Assert.Equal(2, Regex.Matches(details, "SITE INFO ERROR").Count);
    }

    [Fact]
    public void ApiTestAnswersAndBuildsTheStatement()
    {
        // The GET routes answer without sign-in, so the plain client is enough.
        Assert.Equal("[\"value1\",\"value2\"]", PlainGet(Site.Base + "/api/Test"));
        Assert.Equal("\"value\"", PlainGet(Site.Base + "/api/Test/5"));
        // POST returns the SQL statement it built: an update or insert keyed on ID, with one
        // parameter per data column.
        var sql = new Site(false).PostJson("/api/Test", new { table = "m_Zone", data = new { ID = Hcm, ZoneCode = "Z1" } }).GetString();
        Assert.Equal("IF EXISTS (SELECT 1 FROM [m_Zone] WHERE [ID] = @ID) UPDATE [m_Zone] SET [ZoneCode] = @ZoneCode WHERE [ID] = @ID "
            + "ELSE INSERT INTO [m_Zone] ([ID], [ZoneCode]) VALUES (@ID, @ZoneCode)", sql);
        // A login table is keyed by its columns in TableKeyColumns; a row that is all key is only inserted.
        sql = new Site(false).PostJson("/api/Test", new { table = "m_PermissionLoginGroup", data = new { UserName = "u", GroupID = Hcm } }).GetString();
        // The key columns appear upper-cased in the existence check and in their original case in
        // the insert.
        Assert.Equal("IF NOT EXISTS (SELECT 1 FROM [m_PermissionLoginGroup] WHERE [USERNAME] = @USERNAME AND [GROUPID] = @GROUPID) "
            + "INSERT INTO [m_PermissionLoginGroup] ([UserName], [GroupID]) VALUES (@UserName, @GroupID)", sql);
    }
}
