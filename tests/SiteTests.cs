/*
 * Checks sites and site settings on the running site: creating, listing, searching, sorting,
 * exporting, showing, editing and deleting them, plus the city, district and ward pickers. Each
 * test makes its own rows with unique codes or open times and finds them again through the
 * DataTables handlers, where Para0 and Para1 carry the quick filter. CreateSite and CreateSetting
 * post full forms, and SiteRow and SettingRow demand exactly one matching row. A setting must
 * exist before a site that points at it is created.
 */
using System.Net;
using System.Text.Json;
using Xunit;

namespace WebsiteProject.Tests;

/// <summary>Sites (m_SiteController, both lists) and site settings (issue 5).</summary>
public class SiteTests
{
    // Seeded for issue 5: Hà Nội, its district Hoàn Kiếm and that district's ward Hàng Trống.
    const string City = "5E7E0000-0000-4000-8000-000000000001", District = "5E7E0000-0000-4000-8000-000000000021", Ward = "5E7E0000-0000-4000-8000-000000000042";
    /// <summary>
    /// The refusal text of a delete that runs into rows still pointing at the record.
    /// </summary>
    const string Blocked = "Không thể xóa dữ liệu do đã có các dữ liệu liên quan.";

    /// <summary>
    /// A fresh signed-in client for each test instance.
    /// </summary>
    readonly Site site = new();

    static string Text(HttpResponseMessage r) => WebUtility.HtmlDecode(Site.Body(r));

    // Site grids read 32 columns (index 5 searches Email a second time); settings grids 11.
    JsonElement Rows(string url, int n, int column, string value, Dictionary<string, object> extra = null) =>
        site.PostJson(url, Site.Grid(n, column, value, extra: extra)).GetProperty("data");

    /// <summary>
    /// Single throws unless exactly one site matches the code searched in column 1.
    /// </summary>
    JsonElement SiteRow(string code) => Rows("/m_Site/DataHandler", 32, 1, code).EnumerateArray().Single();

    JsonElement SettingRow(string openTime) => Rows("/m_SiteSetting/DataHandler", 11, 1, openTime).EnumerateArray().Single();

    /// <summary>
    /// An empty setting creates a site without one. The two SiteLang entries give the vi and en
    /// titles that are later looked for on details pages.
    /// </summary>
    HttpResponseMessage CreateSite(string code, string setting = "") => site.PostForm("/m_Site/Create", "/m_Site/Create", new()
    {
        ["SiteCode"] = code, ["Email"] = code + "@example.com", ["FeaturedBoosts"] = "1", ["Lat"] = "21.03", ["Lng"] = "105.85",
        ["StarRanking"] = "4.5", ["PriceFrom"] = "150000", ["SiteSettingID"] = setting, ["CityID"] = City, ["DistrictID"] = District, ["WardID"] = Ward,
        ["ServerName"] = "http://127.0.0.1:8090", ["Password"] = "pw-" + code, ["SiteLang[0].LangCode"] = "vi", ["SiteLang[0].Title"] = "Khu " + code, ["SiteLang[0].Location"] = "Hồ Gươm",
        ["SiteLang[1].LangCode"] = "en", ["SiteLang[1].Title"] = "Park " + code,
    });

    string CreateSetting(string openTime, string policy = "Chính sách")
    {
        // The ezWeekend values go through the more argument, since a dictionary holds one value
        // per key.
        site.PostForm("/m_SiteSetting/Create", "/m_SiteSetting/Create", new()
        {
            ["OpenTime"] = openTime, ["InfoEmail"] = "info@example.com", ["DistanceToAirport"] = "12.5", ["CurrencyCode"] = "JPY",
            ["SiteSettingLang[0].LangCode"] = "vi", ["SiteSettingLang[0].SitePolicyHtml"] = policy, ["SiteSettingLang[1].LangCode"] = "en",
        }, new KeyValuePair<string, string>[] { new("ezWeekend", "SAT"), new("ezWeekend", "SUN") });
        // The setting is found again by its unique open time in column 1.
        return SettingRow(openTime).GetProperty("ID").GetString();
    }

    [Fact]
    public void SiteGridSearchesSortsPagesAndQuickFilters()
    {
        var p = Site.Unique("S");
        CreateSite(p + "A");
        CreateSite(p + "B");
        Assert.Equal("Phường Hàng Trống/Hang Trong Ward", SiteRow(p + "A").GetProperty("Ward").GetString());
        Assert.DoesNotContain("pw-", SiteRow(p + "A").GetRawText());   // no password is sent
        // Para0 names the quick-filter field and Para1 its value. Together with the ward search in
        // column 21, only the B site matches.
        Assert.Single(Rows("/m_Site/DataHandler", 32, 21, "Hàng Trống", new() { ["Para0"] = "SiteCode", ["Para1"] = p + "B" }).EnumerateArray());
        // sortBy binds column 1 to SiteCode, so descending order with length 1 returns only the
        // larger code. recordsFiltered still counts both sites.
        var r = site.PostJson("/m_Site/DataHandler", Site.Grid(32, sortBy: "SiteCode", extra: new()
        {
            ["Para0"] = "SiteCode", ["Para1"] = p, ["length"] = 1, ["order"] = new[] { new Dictionary<string, object> { ["column"] = 1, ["dir"] = "desc" } },
        }));
        Assert.Equal(2, r.GetProperty("recordsFiltered").GetInt32());
        Assert.Equal(p + "B", r.GetProperty("data")[0].GetProperty("SiteCode").GetString());
    }

    [Fact]
    public void SiteExportHoldsTheRow()
    {
        var code = Site.Unique("S");
        CreateSite(code);
        var text = Site.XlsxText(site.Export("/m_Site/Export", Site.Grid(32, 1, code)));
        // The export's header row names the SiteCode column.
        Assert.Contains("SiteCode", text);
        Assert.Contains(code + "@example.com", text);
        Assert.DoesNotContain("pw-" + code, text);
    }

    [Fact]
    public void SiteDetailsShowTextsSettingAndPlace()
    {
        var code = Site.Unique("S");
        var ot = Site.Unique("OT");
        var setting = CreateSetting(ot);
        CreateSite(code, setting);
        var page = WebUtility.HtmlDecode(site.Get("/m_Site/Details/" + SiteRow(code).GetProperty("ID").GetString()));
        Assert.Contains("Khu " + code, page);
        Assert.Contains("Park " + code, page);
        Assert.Contains("Hồ Gươm", page);   // the location typed on Create
        Assert.Contains($"selected=\"selected\" value=\"{setting}\">{ot}</option>", page);
        // Pickers render ids in lower case, so the expected option markup uses the lower-case ids.
        Assert.Contains("selected=\"selected\" value=\"5e7e0000-0000-4000-8000-000000000042\">Phường Hàng Trống/Hang Trong Ward", page);
        Assert.Contains("selected=\"selected\" value=\"5e7e0000-0000-4000-8000-000000000001\">Hà Nội/Hanoi<", page);
    }

    [Fact]
    public void DistrictAndWardListsFollowThePick()
    {
        // Both binds return options whose Text is the vi and en names joined by a slash, in the
        // order asserted.
        var districts = site.PostJson("/m_Site/DistrictBind", new { CityID = City });
        Assert.Equal(new[] { "Quận Ba Đình/Ba Dinh District", "Quận Hoàn Kiếm/Hoan Kiem District" }, districts.EnumerateArray().Select(x => x.GetProperty("Text").GetString()));
        var wards = site.PostJson("/m_Site/WardBind", new { DistrictID = District });
        Assert.Equal(new[] { "Phường Hàng Bạc/Hang Bac Ward", "Phường Hàng Trống/Hang Trong Ward" }, wards.EnumerateArray().Select(x => x.GetProperty("Text").GetString()));
    }

    [Fact]
    public void SiteCreateRefusesAUsedCode()
    {
        var code = Site.Unique("S");
        CreateSite(code);
        var again = CreateSite(code);
        Assert.Contains("Site code đã tồn tại.", Text(again));
        // A refused create leaves the client on the Create path instead of the list.
        Assert.Equal("/m_Site/Create", again.RequestMessage.RequestUri.AbsolutePath);
    }

    [Fact]
    public void SiteEditSavesTheForm()
    {
        var code = Site.Unique("S");
        CreateSite(code);
        var id = SiteRow(code).GetProperty("ID").GetString();
        var url = "/m_Site/Edit/" + id;
        // The edit posts an empty WardID and only the vi language row.
        site.PostForm(url, url, new()
        {
            ["SiteCode"] = code, ["Email"] = "edited@example.com", ["FeaturedBoosts"] = "2", ["Lat"] = "16.05", ["Lng"] = "108.2", ["StarRanking"] = "5",
            ["PriceFrom"] = "90000", ["CityID"] = City, ["DistrictID"] = District, ["WardID"] = "", ["SiteLang[0].LangCode"] = "vi",
            ["SiteLang[0].Title"] = "Khu mới", ["SiteLang[0].Location"] = "Bờ hồ",
        });
        var row = SiteRow(code);
        Assert.Equal("edited@example.com", row.GetProperty("Email").GetString());
        // The cleared ward shows as an empty string in the grid.
        Assert.Equal("", row.GetProperty("Ward").GetString());
        // UpdatedBy records the signed-in user.
        Assert.Equal("admin", row.GetProperty("UpdatedBy").GetString());
        var page = WebUtility.HtmlDecode(site.Get("/m_Site/Details/" + id));
        Assert.Contains("Khu mới", page);
        Assert.Contains("Bờ hồ", page);
        // The en title from Create survives an edit that posts only the vi row.
        Assert.Contains("Park " + code, page);
        // HCM01 is a code another site already uses, so the edit is refused with the same message
        // as Create.
        Assert.Contains("Site code đã tồn tại.", Text(site.PostForm(url, url, new() { ["SiteCode"] = "HCM01" })));
    }

    [Fact]
    public void SecondSiteListReturnsRows()
    {
        var p = Site.Unique("S");
        var setting = CreateSetting(Site.Unique("OT"));
        CreateSite(p + "A", setting);
        CreateSite(p + "B");
        // The list page points its grid at DTm_SiteList.
        Assert.Contains("/m_Site/DTm_SiteList", site.Get("/m_Site/m_SiteList"));
        // The column 0 search is empty, so only Para1 narrows the list to the A site.
        var row = Rows("/m_Site/DTm_SiteList", 32, 0, "", new() { ["Para1"] = p + "A" }).EnumerateArray().Single();
        Assert.Equal(p + "A@example.com", row.GetProperty("Email").GetString());
        // In this list, SiteSettingIDID holds the setting id and WardIDID holds the ward's name.
        Assert.Equal(setting, row.GetProperty("SiteSettingIDID").GetString());
        Assert.Equal("Phường Hàng Trống/Hang Trong Ward", row.GetProperty("WardIDID").GetString());
        Assert.DoesNotContain("pw-", row.GetRawText());
        var sorted = site.PostJson("/m_Site/DTm_SiteList", Site.Grid(32, sortBy: "SiteCode", extra: new()
        {
            ["Para1"] = p, ["length"] = 1, ["order"] = new[] { new Dictionary<string, object> { ["column"] = 1, ["dir"] = "desc" } },
        }));
        // As in the first list, sorting descending by SiteCode with length 1 puts the B site
        // first.
        Assert.Equal(p + "B", sorted.GetProperty("data")[0].GetProperty("SiteCode").GetString());
    }

    [Fact]
    public void SiteMissingOrUnknownIdIsRefused()
    {
        Assert.Equal(HttpStatusCode.BadRequest, site.Status("/m_Site/Details"));
        Assert.Equal(HttpStatusCode.NotFound, site.Status("/m_Site/Details/" + Guid.NewGuid()));
        Assert.Equal(HttpStatusCode.BadRequest, site.Status("/m_Site/Edit"));
        Assert.Equal(HttpStatusCode.NotFound, site.Status("/m_Site/Edit/" + Guid.NewGuid()));
        // The token comes from Create because PostForm needs a page that answers 200. Posting to
        // the Edit action of an unknown id gives 404.
        Assert.Equal(HttpStatusCode.NotFound, site.PostForm("/m_Site/Create", "/m_Site/Edit/" + Guid.NewGuid(), new() { ["SiteCode"] = "x" }).StatusCode);
    }

    [Fact]
    public void SettingGridExportAndDetails()
    {
        var ot = Site.Unique("OT");
        // The HTML of the policy comes back on the details page after decoding.
        var id = CreateSetting(ot, "<p>Giữ <b>yên lặng</b></p>");
        var row = SettingRow(ot);
        // Weekend days are joined with a comma and a space.
        Assert.Equal("SAT, SUN", row.GetProperty("Weekend").GetString());
        Assert.Equal("JPY", row.GetProperty("CurrencyCode").GetString());
        var text = Site.XlsxText(site.Export("/m_SiteSetting/Export", Site.Grid(11, 1, ot)));
        Assert.Contains("Weekend", text);
        Assert.Contains(ot, text);
        var page = WebUtility.HtmlDecode(site.Get("/m_SiteSetting/Details/" + id));
        Assert.Contains("<p>Giữ <b>yên lặng</b></p>", page);
        Assert.Contains("info@example.com", page);
    }

    [Fact]
    public void SettingEditChangesTheGrid()
    {
        var ot = Site.Unique("OT");
        var id = CreateSetting(ot);
        var url = "/m_SiteSetting/Edit/" + id;
        // The edit form preselects the stored SAT weekend.
        Assert.Contains("selected=\"selected\" value=\"SAT\"", site.Get(url));
        // Only FRI is sent for ezWeekend, replacing SAT and SUN. The open time gets an x suffix,
        // so the row is found by its new value.
        site.PostForm(url, url, new()
        {
            ["OpenTime"] = ot + "x", ["CurrencyCode"] = "JPY", ["SiteSettingLang[0].LangCode"] = "en", ["SiteSettingLang[0].PaymentPolicyHtml"] = "<i>Card</i>",
        }, new KeyValuePair<string, string>[] { new("ezWeekend", "FRI") });
        var row = SettingRow(ot + "x");
        Assert.Equal("FRI", row.GetProperty("Weekend").GetString());
        Assert.Contains("<i>Card</i>", WebUtility.HtmlDecode(site.Get("/m_SiteSetting/Details/" + id)));
    }

    [Fact]
    public void SettingDeleteIsRefusedWhileASiteUsesIt()
    {
        var used = CreateSetting(Site.Unique("OT"));
        CreateSite(Site.Unique("S"), used);
        var url = "/m_SiteSetting/Delete/" + used;
        Assert.Contains(Blocked, Text(site.PostForm(url, url, new())));
        var ot = Site.Unique("OT");
        var free = CreateSetting(ot);
        url = "/m_SiteSetting/Delete/" + free;
        // This setting is used by no site, so its delete goes through.
        site.PostForm(url, url, new());
        Assert.Empty(Rows("/m_SiteSetting/DataHandler", 11, 1, ot).EnumerateArray());
        Assert.DoesNotContain(free, site.Get("/m_Site/Create"), StringComparison.OrdinalIgnoreCase);   // the site form's setting picker
    }

    [Fact]
    public void SettingMissingOrUnknownIdIsRefused()
    {
        // Details and Delete answer 400 without an id, and Details, Edit and Delete answer 404 for
        // an unknown id.
        Assert.Equal(HttpStatusCode.BadRequest, site.Status("/m_SiteSetting/Details"));
        Assert.Equal(HttpStatusCode.NotFound, site.Status("/m_SiteSetting/Details/" + Guid.NewGuid()));
        Assert.Equal(HttpStatusCode.NotFound, site.Status("/m_SiteSetting/Edit/" + Guid.NewGuid()));
        Assert.Equal(HttpStatusCode.BadRequest, site.Status("/m_SiteSetting/Delete"));
        Assert.Equal(HttpStatusCode.NotFound, site.Status("/m_SiteSetting/Delete/" + Guid.NewGuid()));
    }
}
