/*
 * Tests eight list controllers (cities, zones, zone types, seats, computer images, computer types,
 * service cameras and card readers) through their HTML forms, the JSON DataHandler grid, the Excel
 * export and the Details, Edit and Delete pages. The Forms table drives every test. Create posts a
 * controller's fields with a fresh key, then finds the new row in one of two ways. It searches the
 * key column, or, for the camera list whose KeyColumn is 0, it compares grid ids from before and
 * after the post. Most tests are theories over every Forms entry, so a controller added there is
 * covered by them all.
 */
using System.Net;
using System.Text.Json;
using Xunit;

namespace WebsiteProject.Tests;

/// <summary>Cities, zones, zone types, seats and devices (issue 6).</summary>
public class CityZoneDeviceTests
{
    /// <summary>
    /// Seeded fixtures: the region every new city is given, whose code the grid shows, and a city
    /// with linked data, so its delete must be refused.
    /// </summary>
    const string RegionMB = "C12E0000-0000-4000-8000-000000000001", CityWithDistrict = "C12E0000-0000-4000-8000-000000000011";
    /// <summary>
    /// A seeded computer type that already has computers, so deleting it is refused.
    /// </summary>
    const string TypeWithComputers = "C12E0000-0000-4000-8000-000000000031";
    /// <summary>
    /// Seeded computers used as the origin and target of every computer image row; the grid shows
    /// them as CZ-ACM-01 and CZ-POS-01.
    /// </summary>
    const string Acm = "C12E0000-0000-4000-8000-000000000041", Pos = "C12E0000-0000-4000-8000-000000000042";
    /// <summary>
    /// The camera list has no free-text key, so a camera's address is its key. The field builder
    /// sends Cam2Id for Cam2 and Cam1Id for anything else.
    /// </summary>
    const string Cam1 = "rtsp://127.0.0.1/cz-cam-01", Cam2 = "rtsp://127.0.0.1/cz-cam-02";
    const string Cam1Id = "C12E0000-0000-4000-8000-000000000051", Cam2Id = "C12E0000-0000-4000-8000-000000000052";
    /// <summary>
    /// The second site, switched to through /MultiSite/ChangeSite to check that rows follow the
    /// current site.
    /// </summary>
    const string Site2 = "6f1b2c3d-0000-4000-8000-000000000002";
    /// <summary>
    /// Compared verbatim against the page returned when a delete is refused because linked rows
    /// exist.
    /// </summary>
    const string Blocked = "Không thể xóa dữ liệu do đã có các dữ liệu liên quan.";

    /// <summary>
    /// xUnit builds a new class instance for each test, so each test has its own Site.
    /// </summary>
    readonly Site site = new();

    // Per controller: grid columns, the grid column searched by the key (0: none) and the form fields for a key.
    static readonly Dictionary<string, (int Columns, int KeyColumn, Func<CityZoneDeviceTests, string, Dictionary<string, string>> Fields)> Forms = new()
    {
        ["m_City"] = (7, 1, (t, k) => new() { ["Code"] = k, ["RegionID"] = RegionMB, ["CityLang[0].LangCode"] = "vi", ["CityLang[0].Name"] = "Tên " + k }),
        ["m_Zone"] = (8, 1, (t, k) => new() { ["ZoneCode"] = k, ["ZoneService"] = "dv", ["ZoneTypeID"] = "", ["ZoneLang[0].LangCode"] = "vi", ["ZoneLang[0].Title"] = "Khu " + k }),
        ["m_ZoneType"] = (8, 1, (t, k) => new() { ["Name"] = k, ["Description"] = "d", ["Type"] = "1" }),
        ["m_Seat"] = (11, 1, (t, k) => new() { ["SeatCode"] = k, ["SeatNumber"] = "1", ["Status"] = "OK", ["SeatType"] = "VIP", ["ZoneID"] = t.Create("m_Zone").Id }),
        ["m_ComputerShowImage"] = (9, 3, (t, k) => new() { ["OriginComputerID"] = Acm, ["ComputerID"] = Pos, ["ComputerName"] = k, ["PictureIndex"] = "2" }),
        ["m_ComputerType"] = (7, 1, (t, k) => new() { ["Name"] = k, ["Description"] = "d" }),
        ["m_ConfigServiceCamera"] = (7, 0, (t, k) => new() { ["ServiceID"] = t.Service, ["CameraID"] = k == Cam2 ? Cam2Id : Cam1Id }),
        ["m_CardReader"] = (8, 1, (t, k) => new() { ["CardReader"] = k, ["Type"] = "5", ["Length"] = "10" }),
    };

    // The grid's data name of the key column, as the grid sorts it.
    static readonly Dictionary<string, string> Keys = new()
    {
        ["m_City"] = "Code", ["m_Zone"] = "ZoneCode", ["m_ZoneType"] = "Name", ["m_Seat"] = "SeatCode",
        ["m_ComputerShowImage"] = "ComputerName", ["m_ComputerType"] = "Name", ["m_CardReader"] = "CardReader",
    };

    /// <summary>
    /// Decodes HTML entities so accented text and quoted values can be matched in their plain form.
    /// </summary>
    static string Text(HttpResponseMessage r) => WebUtility.HtmlDecode(Site.Body(r));

    /// <summary>
    /// Posts the grid request from Site.Grid for the controller's column count to its DataHandler,
    /// optionally searching one column and merging extra request keys.
    /// </summary>
    JsonElement Result(string c, int column = -1, string value = "", Dictionary<string, object> extra = null) =>
        site.PostJson($"/{c}/DataHandler", Site.Grid(Forms[c].Columns, column, value, extra: extra));

    /// <summary>
    /// Copies extra so the caller's dictionary is left unchanged, and sets length to 100000 so a
    /// single page returns every row. It then returns the data array.
    /// </summary>
    JsonElement[] Rows(string c, int column = -1, string value = "", Dictionary<string, object> extra = null) =>
        Result(c, column, value, new(extra ?? new()) { ["length"] = 100000 }).GetProperty("data").EnumerateArray().ToArray();

    /// <summary>
    /// Casting to nullable makes a missing row come back as null, not as a default element. ID text
    /// must match exactly, which is why DeleteIsRefusedWhileLinked lowercases the seeded id.
    /// </summary>
    JsonElement? Row(string c, string id) => Rows(c).Cast<JsonElement?>().FirstOrDefault(x => x.Value.GetProperty("ID").GetString() == id);

    // The first service of the current site in the camera form.
    string Service => System.Text.RegularExpressions.Regex.Match(site.Get("/m_ConfigServiceCamera/Create"), "name=\"ServiceID\"><option value=\"\"></option>\\s*<option value=\"([^\"]+)\"").Groups[1].Value;

    /// <summary>Creates a row through the form; returns its key and id.</summary>
    (string Key, string Id) Create(string c, string key = null)
    {
        var f = Forms[c];
        // Camera rows start with Cam1 because their key must be a real camera. Every other list
        // gets a unique "CZ" key.
        key ??= f.KeyColumn == 0 ? Cam1 : Site.Unique("CZ");
        // Only the camera list records ids before the post, because many rows can share the same
        // camera and the key cannot single out the new one.
        var before = f.KeyColumn == 0 ? Rows(c).Select(x => x.GetProperty("ID").GetString()).ToHashSet() : [];
        // A successful post redirects to the index, so the final request path is /{c}. A form that
        // fails validation stays on Create and fails here.
        Assert.Equal("/" + c, site.PostForm($"/{c}/Create", $"/{c}/Create", f.Fields(this, key)).RequestMessage.RequestUri.AbsolutePath);
        var rows = f.KeyColumn == 0 ? Rows(c).Where(x => !before.Contains(x.GetProperty("ID").GetString())).ToArray() : Rows(c, f.KeyColumn, key);
        // Exactly one match is required; no match or a duplicate fails the test.
        Assert.Single(rows);
        return (key, rows[0].GetProperty("ID").GetString());
    }

    /// <summary>
    /// Delete posts an empty form; the id travels only in the address.
    /// </summary>
    HttpResponseMessage Delete(string c, string id) => site.PostForm($"/{c}/Delete/{id}", $"/{c}/Delete/{id}", new());

    /// <summary>
    /// Built from the Forms keys, so every theory using it runs once per controller.
    /// </summary>
    public static TheoryData<string> All => new(Forms.Keys);

    [Theory, MemberData(nameof(All))]
    public void CreateShowsInGridAndDetails(string c)
    {
        // For m_Seat the field builder first creates a zone, so this single call adds two rows.
        var (key, id) = Create(c);
        Assert.Contains(key, Row(c, id).ToString());
        Assert.Contains(key, WebUtility.HtmlDecode(site.Get($"/{c}/Details/{id}")));
        Assert.Contains("id=\"grid\"", site.Get($"/{c}/Index"));
    }

    /// <summary>
    /// Grid rows must carry readable names of linked records, not their ids.
    /// </summary>
    [Fact]
    public void GridShowsTheLinkedNames()
    {
        var city = Row("m_City", Create("m_City").Id).Value;
        Assert.Equal("CZ-MB", city.GetProperty("RegionCode").GetString());
        var (seatCode, seat) = Create("m_Seat");
        // The seat's zone was made by the seat field builder with a "CZ" key, so its code starts
        // with CZ.
        Assert.StartsWith("CZ", Row("m_Seat", seat).Value.GetProperty("ZoneCode").GetString());
        Assert.Equal("HCM01", Row("m_Seat", seat).Value.GetProperty("SiteCode").GetString());   // the zone's site
        // Searching column 6 with lowercase "hcm01" still finds the seat, so that search ignores
        // case.
        Assert.Contains(Rows("m_Seat", 6, "hcm01"), x => x.GetProperty("ID").GetString() == seat);
        // The export reads the grid's positions: 7 is CreatedBy.
        Assert.Contains(seatCode, Site.XlsxText(site.Export("/m_Seat/Export", Site.Grid(11, 7, "admin"))));
        var image = Row("m_ComputerShowImage", Create("m_ComputerShowImage").Id).Value;
        Assert.Equal("CZ-ACM-01", image.GetProperty("OriginComputer").GetString());
        Assert.Equal("CZ-POS-01", image.GetProperty("Computer").GetString());
        // Card reader type 5 from the field builder appears under its type name.
        Assert.Equal("CR501AU_V3", Row("m_CardReader", Create("m_CardReader").Id).Value.GetProperty("TypeStr").GetString());
        Assert.Equal(Cam1, Row("m_ConfigServiceCamera", Create("m_ConfigServiceCamera").Id).Value.GetProperty("Camera").GetString());
        Assert.Contains("Hải Phòng", WebUtility.HtmlDecode(site.Get($"/m_City/Details/{CityWithDistrict}")));
    }

    // The export of the grid searched for the key, as the page sends it.
    string ExportText(string c, string key) => Site.XlsxText(site.Export($"/{c}/Export", Site.Grid(Forms[c].Columns, Forms[c].KeyColumn == 0 ? 2 : Forms[c].KeyColumn, key)));

    /// <summary>
    /// The camera and computer image lists are checked for the row id in the export instead of the
    /// key. The camera export searches column 2 (see ExportText).
    /// </summary>
    [Theory, MemberData(nameof(All))]
    public void ExportHoldsTheRow(string c)
    {
        var (key, id) = Create(c);
        Assert.Contains(Forms[c].KeyColumn == 0 || c == "m_ComputerShowImage" ? id : key, ExportText(c, key));
        if (c == "m_CardReader")   // the type column filters the export as it does the grid
        {
            // Same key search as the grid. Adding a value nobody matches in column 2 must also
            // drop the row from the export.
            var request = Site.Grid(8, 1, key);
            ((List<Dictionary<string, object>>)request["columns"])[2]["search"] = new Dictionary<string, object> { ["value"] = "no such type", ["regex"] = false };
            Assert.DoesNotContain(key, Site.XlsxText(site.Export("/m_CardReader/Export", request)));
        }
    }

    /// <summary>
    /// The camera list is left out because its key is not free text and cannot take a shared
    /// prefix.
    /// </summary>
    [Theory]
    [InlineData("m_City")]
    [InlineData("m_Zone")]
    [InlineData("m_ZoneType")]
    [InlineData("m_Seat")]
    [InlineData("m_ComputerShowImage")]
    [InlineData("m_ComputerType")]
    [InlineData("m_CardReader")]
    public void GridSearchesSortsAndPages(string c)
    {
        // Two rows share a fresh prefix. A lowercased prefix search, sorted descending and paged
        // with start 1 and length 1, must report 2 filtered rows and return only the "a" row. For
        // example, with keys CZxa and CZxb, descending order is CZxb, CZxa, and skipping one
        // leaves CZxa.
        var prefix = Site.Unique("CZ");
        Create(c, prefix + "a");
        Create(c, prefix + "b");
        var k = Forms[c].KeyColumn;
        var request = Site.Grid(Forms[c].Columns, k, prefix.ToLower(), extra: new() { ["start"] = 1, ["length"] = 1, ["order"] = new[] { new Dictionary<string, object> { ["column"] = k, ["dir"] = "desc" } } });
        ((List<Dictionary<string, object>>)request["columns"])[k]["data"] = Keys[c];
        var result = site.PostJson($"/{c}/DataHandler", request);
        Assert.Equal(2, result.GetProperty("recordsFiltered").GetInt32());
        Assert.Contains(prefix + "a", result.GetProperty("data")[0].ToString());
    }

    /// <summary>
    /// Only these four lists are run with the quick filter (Para0 "quick", Para1 the lowercased
    /// key).
    /// </summary>
    [Theory]
    [InlineData("m_City")]
    [InlineData("m_Seat")]
    [InlineData("m_ComputerType")]
    [InlineData("m_CardReader")]
    public void QuickFilterNarrowsGridAndExport(string c)
    {
        var (key, _) = Create(c);
        var quick = new Dictionary<string, object> { ["Para0"] = "quick", ["Para1"] = key.ToLower() };
        Assert.Contains(Rows(c, extra: quick), x => x.ToString().Contains(key));
        // The key is unique, so the quick filter must leave exactly this one row.
        Assert.Single(Rows(c, extra: quick));
        Assert.Contains(key, Site.XlsxText(site.Export($"/{c}/Export", Site.Grid(Forms[c].Columns, extra: quick))));
        // A unique value that no row holds must keep the created key out of the export.
        Assert.DoesNotContain(key, Site.XlsxText(site.Export($"/{c}/Export", Site.Grid(Forms[c].Columns, extra: new() { ["Para0"] = "quick", ["Para1"] = Site.Unique("none") }))));
    }

    [Theory, MemberData(nameof(All))]
    public void EditChangesTheGrid(string c)
    {
        var (key, id) = Create(c);
        // The camera list is renamed by switching to the second camera; other lists get a new
        // unique key.
        var renamed = Forms[c].KeyColumn == 0 ? Cam2 : Site.Unique("CZ");
        Assert.Contains(key, WebUtility.HtmlDecode(site.Get($"/{c}/Edit/{id}")));
        // The dictionary copy keeps the builder's fields and adds Inactive. For m_Seat the builder
        // creates yet another zone for the edited seat.
        var r = site.PostForm($"/{c}/Edit/{id}", $"/{c}/Edit/{id}", new(Forms[c].Fields(this, renamed)) { ["Inactive"] = "false" });
        Assert.Equal("/" + c, r.RequestMessage.RequestUri.AbsolutePath);
        Assert.Contains(renamed, Row(c, id).ToString());
        // City and zone details must show the language name built from the new key.
        if (c == "m_City" || c == "m_Zone") Assert.Contains((c == "m_City" ? "Tên " : "Khu ") + renamed, WebUtility.HtmlDecode(site.Get($"/{c}/Details/{id}")));
    }

    [Theory, MemberData(nameof(All))]
    public void DeleteHidesTheRow(string c)
    {
        var (key, id) = Create(c);
        var page = WebUtility.HtmlDecode(site.Get($"/{c}/Delete/{id}"));
        Assert.Contains(key, page);
        if (c == "m_CardReader") Assert.Contains("CR501AU_V3", page);   // the type's name
        Assert.Equal("/" + c, Delete(c, id).RequestMessage.RequestUri.AbsolutePath);
        Assert.Null(Row(c, id));
        // After the delete the export searched for the key must no longer hold it (the id for the
        // camera list).
        Assert.DoesNotContain(Forms[c].KeyColumn == 0 ? id : key, ExportText(c, key));
    }

    [Fact]
    public void DeleteIsRefusedWhileLinked()
    {
        Assert.Contains(Blocked, Text(Delete("m_City", CityWithDistrict)));
        // The refused city must still be listed; the grid returns ids in lowercase.
        Assert.NotNull(Row("m_City", CityWithDistrict.ToLower()));
        Assert.Contains(Blocked, Text(Delete("m_ComputerType", TypeWithComputers)));
        var (_, type) = Create("m_ZoneType");
        var zone = Site.Unique("CZ");
        // The default zone fields leave ZoneTypeID empty. Setting it links the zone to the new
        // type, so deleting that type must be refused.
        site.PostForm("/m_Zone/Create", "/m_Zone/Create", new(Forms["m_Zone"].Fields(this, zone)) { ["ZoneTypeID"] = type });
        Assert.Contains(Blocked, Text(Delete("m_ZoneType", type)));
        // The zone's id is looked up by searching its code in column 1, because this post does not
        // go through Create.
        var zoneId = Rows("m_Zone", 1, zone)[0].GetProperty("ID").GetString();
        // The seat builder still creates its own zone first; its ZoneID is then replaced so the
        // seat sits in the linked zone.
        site.PostForm("/m_Seat/Create", "/m_Seat/Create", new(Forms["m_Seat"].Fields(this, Site.Unique("CZ"))) { ["ZoneID"] = zoneId });
        Assert.Contains(Blocked, Text(Delete("m_Zone", zoneId)));
        Assert.NotNull(Row("m_Zone", zoneId));
    }

    [Fact]
    public void DuplicateZoneCodeAndZoneTypeNameAreRefused()
    {
        var (zone, _) = Create("m_Zone");
        // Reposting an existing zone code must return the form with the duplicate-code message and
        // the entered code still filled in.
        var page = Text(site.PostForm("/m_Zone/Create", "/m_Zone/Create", Forms["m_Zone"].Fields(this, zone)));
        Assert.Contains("Zone code trong cùng site không được phép trùng lặp.", page);
        Assert.Contains($"value=\"{zone}\"", page);
        var (type, _) = Create("m_ZoneType");
        Assert.Contains("ZoneType đã tồn tại. Hãy chọn tên ZoneType khác.", Text(site.PostForm("/m_ZoneType/Create", "/m_ZoneType/Create", Forms["m_ZoneType"].Fields(this, type))));
    }

    [Fact]
    public void ZonesAndServicesFollowTheCurrentSite()
    {
        var (_, zone) = Create("m_Zone");
        // The service must be read before switching sites; afterwards the form lists only the new
        // site's services.
        var service = Service;
        // ChangeSite answers with a Message of "1" on success.
        Assert.Equal("1", site.PostJson("/MultiSite/ChangeSite", new { id = Site2 }).GetProperty("Message").GetString());
        Assert.Null(Row("m_Zone", zone));
        // A zone of the other site is absent from the grid and also answers 404 on its details
        // page.
        Assert.Equal(HttpStatusCode.NotFound, site.Status($"/m_Zone/Details/{zone}"));
        Assert.DoesNotContain(service, site.Get("/m_ConfigServiceCamera/Create"));
    }

    [Theory, MemberData(nameof(All))]
    public void MissingIdIs400AndUnknownIs404(string c)
    {
        foreach (var action in new[] { "Details", "Edit", "Delete" })
        {
            // For each action, a missing id must give 400 and a random unknown id must give 404.
            Assert.Equal(HttpStatusCode.BadRequest, site.Status($"/{c}/{action}"));
            Assert.Equal(HttpStatusCode.NotFound, site.Status($"/{c}/{action}/{Guid.NewGuid()}"));
        }
    }
}
