/*
 * Drives the running site over HTTP to check service rates with their daily rates, service
 * deletion, zone allocations and generated charges. Each test creates rows with unique titles or
 * random rates, then finds them again through the DataTables grid handlers, the detail pages and
 * the xlsx exports. Every form post first loads a form page for its anti-forgery token:
 * PostMultipart does this for uploads, and Site.PostForm does it for plain forms. Redirects are
 * followed, so the final path of a response tells a save that went back to the list from a form
 * shown again with an error.
 */
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace WebsiteProject.Tests;

/// <summary>Service rates and their daily rates, service delete, allocations and generated charges (issue 8).
/// Services, zones and the zones of VE-CONG are seeded rows (section "services, rates, ..." of the script).
/// Not run beside SalesTests: both make promotion links.</summary>
[Collection("Promotion links")]
public class ServiceTests
{
    /// <summary>
    /// Fixed row ids posted as form values. Pages render ids in lower case, so the comparisons
    /// against page text lower both sides.
    /// </summary>
    const string VeCong = "5E8C0000-0000-4000-8000-000000000041", TroChoi = "5E8C0000-0000-4000-8000-000000000042";
    const string PhiDv = "5E8C0000-0000-4000-8000-000000000043", ThuXoa = "5E8C0000-0000-4000-8000-000000000044";
    const string KhuA = "5E8C0000-0000-4000-8000-000000000071", KhuB = "5E8C0000-0000-4000-8000-000000000072";
    const string ProfileLevel = "5A1E5000-0000-4000-8000-000000000021", Promotion = "5A1E5000-0000-4000-8000-000000000031"; // seeded by issue 9
    const string QuantityDaily = "5E8C0000-0000-4000-8000-000000000061";
    /// <summary>
    /// A base64 image sent as the rate's picture. The details page must show it back as a data URI.
    /// </summary>
    const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==";
    /// <summary>
    /// The refusal text of a delete that runs into rows still pointing at the record. It is matched
    /// as a substring of the decoded page.
    /// </summary>
    const string Blocked = "Không thể xóa dữ liệu do đã có các dữ liệu liên quan.";

    /// <summary>
    /// xUnit builds a new instance for each test, so each test has its own signed-in client,
    /// cookies and current site.
    /// </summary>
    readonly Site site = new();
    /// <summary>
    /// Shared by all tests to draw prices and rates that set one test's rows apart from rows left
    /// by other runs.
    /// </summary>
    static readonly Random Rnd = new();

    /// <summary>
    /// Decodes HTML entities so assertions can match accented Vietnamese text as it was typed.
    /// </summary>
    static string Text(HttpResponseMessage r) => WebUtility.HtmlDecode(Site.Body(r));
    /// <summary>
    /// The path of the last request after redirects: the list page after a save, the form page
    /// after a refusal.
    /// </summary>
    static string Path(HttpResponseMessage r) => r.RequestMessage.RequestUri.AbsolutePath;

    /// <summary>
    /// Posts a grid request of n columns that searches a single column, and returns only the data
    /// array of rows.
    /// </summary>
    JsonElement Grid(string url, int n, int column, string value, Dictionary<string, object> extra = null) =>
        site.PostJson(url, Site.Grid(n, column, value, extra: extra)).GetProperty("data");

    /// <summary>Posts a multipart form (fields and at most one file) with the anti-forgery token of formUrl.</summary>
    HttpResponseMessage PostMultipart(string formUrl, string action, List<KeyValuePair<string, string>> fields, string fileField = null, byte[] file = null, string type = null)
    {
        // The token is scraped from formUrl. That page must answer 200, because Site.Get throws on
        // any other status.
        var token = Regex.Match(site.Get(formUrl), "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
        var content = new MultipartFormDataContent { { new StringContent(token), "__RequestVerificationToken" } };
        // Fields are added in list order, so repeated keys such as DaysOfWeek all reach the
        // server.
        foreach (var f in fields) content.Add(new StringContent(f.Value), f.Key);
        if (file != null)
        {
            var part = new ByteArrayContent(file);
            // The file part gets the given content type and a fixed file name. fileField names the
            // form field the server reads.
            part.Headers.ContentType = new(type);
            content.Add(part, fileField, "upload");
        }
        // AllowAutoRedirect is on in Site, so the result is the page reached after any redirect.
        return site.Http.PostAsync(action, content).Result;
    }

    /// <summary>The fields of the rate form: vi/en titles, price, dates, Mon/Sat/Sun and package lines (service, price, id).</summary>
    static List<KeyValuePair<string, string>> RateFields(string title, decimal price, string start, string end, params (string Service, decimal Price, string Id)[] lines)
    {
        // The en title is the vi title plus an " en" suffix, so pages can be checked for the
        // second language.
        var f = new List<KeyValuePair<string, string>>
        {
            new("ServiceRateLang[0].LangCode", "vi"), new("ServiceRateLang[0].Title", title),
            new("ServiceRateLang[1].LangCode", "en"), new("ServiceRateLang[1].Title", title + " en"),
            new("CurrencyCode", "VND"), new("PublicNetPrice", price.ToString()), new("PriceFrom", "0"),
            new("IncludedTaxes", "true"), new("SortIndex", "1"), new("StartDateStr", start), new("EndDateStr", end),
            new("DaysOfWeek", "MON"), new("DaysOfWeek", "SAT"), new("DaysOfWeek", "SUN")
        };
        // Each line gets an index key r0, r1, … listed under Details.Index, and its fields are
        // keyed by that index. ID is empty for new lines and carries the existing id when an edit
        // keeps a line.
        for (int i = 0; i < lines.Length; i++)
        {
            f.Add(new("Details.Index", "r" + i));
            f.Add(new($"Details[r{i}].ID", lines[i].Id ?? ""));
            f.Add(new($"Details[r{i}].ServiceID", lines[i].Service));
            f.Add(new($"Details[r{i}].UnitPrice", lines[i].Price.ToString()));
            f.Add(new($"Details[r{i}].UnitQuantity", "1"));
        }
        return f;
    }

    /// <summary>
    /// The rate grid has 18 columns, and column 1 is searched by title.
    /// </summary>
    JsonElement RateGrid(string title) => Grid("/m_ServiceRate/DataHandler", 18, 1, title);

    /// <summary>Creates a rate from 01/07/2024 to 07/07/2024 (Mon, Sat, Sun: three days) and returns its title and id.</summary>
    (string Title, string Id) CreateRate(params (string Service, decimal Price, string Id)[] lines)
    {
        // Unique gives "Giá " plus eight hex characters, so exactly one grid row matches this
        // title.
        var title = Site.Unique("Giá ");
        // With no lines given, one VE-CONG line at 150000 is used. The rate price is the sum of
        // the line prices, for example 100000 + 50000 = 150000 for two lines.
        if (lines.Length == 0) lines = new[] { (VeCong, 150000m, (string)null) };
        var r = PostMultipart("/m_ServiceRate/Create", "/m_ServiceRate/Create",
            RateFields(title, lines.Sum(l => l.Price), "01/07/2024", "07/07/2024", lines), "ImageProperties", Convert.FromBase64String(Png), "image/png");
        // Landing on the list means the create was accepted. A refused form would stay on the
        // Create path.
        Assert.Equal("/m_ServiceRate", Path(r));
        var rows = RateGrid(title);
        // Exactly one row must match the unique title before its ID is returned.
        Assert.Equal(1, rows.GetArrayLength());
        return (title, rows[0].GetProperty("ID").GetString());
    }

    /// <summary>
    /// Para0 carries the id of the parent rate. The default column -1 searches nothing, so every
    /// daily rate of that rate comes back.
    /// </summary>
    JsonElement DailyGrid(string rateId, int column = -1, string value = "") =>
        Grid("/m_ServiceRate/DataRateDailyHandler", 14, column, value, new() { ["Para0"] = rateId });

    /// <summary>
    /// A one-week rate on Mon, Sat and Sun yields three daily rates, and searching column 2 for one
    /// of those days finds one row. The details page must show the en title, the line's service
    /// code and the uploaded picture.
    /// </summary>
    [Fact]
    public void RateCreateShowsInGridDetailsAndDailyRates()
    {
        var (title, id) = CreateRate();
        var row = RateGrid(title)[0];
        Assert.Equal(150000m, row.GetProperty("PublicNetPrice").GetDecimal());
        Assert.Equal("MON, SAT, SUN", row.GetProperty("DayOfWeek").GetString());
        var details = WebUtility.HtmlDecode(site.Get($"/m_ServiceRate/Details/{id}"));
        Assert.Contains(title + " en", details);
        Assert.Contains("VE-CONG", details);
        Assert.Contains("src=\"data:image/png;base64,", details);
        Assert.Equal(3, DailyGrid(id).GetArrayLength());
        Assert.Equal(1, DailyGrid(id, 2, "06/07/2024").GetArrayLength());
    }

    /// <summary>
    /// Export takes the same grid request as the data handler and returns an xlsx file. Para0
    /// switches the state filter.
    /// </summary>
    [Fact]
    public void RateExportHoldsTheRow()
    {
        // "Giá " is four characters, so title[4..] below leaves only the eight hex characters.
        var (title, _) = CreateRate();
        // Searched by the title's ASCII part: the client escapes "á" as \u00e1, and Export drops every backslash.
        Assert.Contains(title, Site.XlsxText(site.Export("/m_ServiceRate/Export", Site.Grid(18, 1, title[4..]))));
        // The state filter: the rate is active, so the inactive export leaves it out.
        Assert.DoesNotContain(title, Site.XlsxText(site.Export("/m_ServiceRate/Export", Site.Grid(18, 1, title[4..], extra: new() { ["Para0"] = "true" }))));
    }

    /// <summary>
    /// A day that does not exist in its month fails the date format check, and a rate with no
    /// package lines is refused. Each answer is checked only for its message text.
    /// </summary>
    [Fact]
    public void RateCreateRefusesBadDateAndMissingLines()
    {
        var page = Text(PostMultipart("/m_ServiceRate/Create", "/m_ServiceRate/Create", RateFields("x", 1000, "31/02/2024", "07/07/2024", (VeCong, 1000m, null))));
        Assert.Contains("StartDate/EndDate phải theo format dd/MM/yyyy", page);
        page = Text(PostMultipart("/m_ServiceRate/Create", "/m_ServiceRate/Create", RateFields("x", 1000, "01/07/2024", "07/07/2024")));
        Assert.Contains("Bạn cần chọn ít nhất 01 service đi kèm.", page);
    }

    /// <summary>
    /// The edit keeps the VE-CONG line by its existing id, drops the TRO-CHOI line by leaving it
    /// out, and removes Sunday from the days.
    /// </summary>
    [Fact]
    public void RateEditChangesTitlePriceAndLines()
    {
        var (_, id) = CreateRate((VeCong, 100000m, null), (TroChoi, 50000m, null));
        // Takes the first line id in the edit form and reuses it below for the line that is kept.
        var keep = Regex.Match(site.Get($"/m_ServiceRate/Edit/{id}"), "name=\"Details\\[\\w+\\]\\.ID\" value=\"([^\"]+)\"").Groups[1].Value;
        var title = Site.Unique("Giá sửa ");
        // The filter drops every field whose value is SUN, which here is only the DaysOfWeek
        // entry, leaving MON and SAT.
        var r = PostMultipart($"/m_ServiceRate/Edit/{id}", $"/m_ServiceRate/Edit/{id}",
            RateFields(title, 200000, "01/07/2024", "07/07/2024", (VeCong, 200000m, keep)).Where(f => f.Value != "SUN").ToList());
        Assert.Equal("/m_ServiceRate", Path(r));
        Assert.Equal(200000m, RateGrid(title)[0].GetProperty("PublicNetPrice").GetDecimal());
        var details = WebUtility.HtmlDecode(site.Get($"/m_ServiceRate/Details/{id}"));
        Assert.Contains("VE-CONG", details);
        Assert.DoesNotContain("TRO-CHOI", details);
        Assert.Equal(2, DailyGrid(id).GetArrayLength());   // Sunday dropped
        // Every remaining daily rate takes the new price of 200000.
        Assert.All(DailyGrid(id).EnumerateArray(), d => Assert.Equal(200000m, d.GetProperty("NetPrice").GetDecimal()));
        // Counts row elements in the daily export sheet: three, one more than the two daily rates
        // left in the grid.
        Assert.Equal(3, Regex.Matches(Site.XlsxText(site.Export("/m_ServiceRate/ExportDaily", Site.Grid(14, extra: new() { ["Para0"] = id }))), "<row ").Count);
    }

    /// <summary>
    /// An edit with no lines is refused and the stored line stays. A client switched to another
    /// site gets 404 on both edit and delete of this rate.
    /// </summary>
    [Fact]
    public void RateEditRefusesNoLinesAndAnotherSitesRate()
    {
        var (title, id) = CreateRate();
        var page = Text(PostMultipart($"/m_ServiceRate/Edit/{id}", $"/m_ServiceRate/Edit/{id}", RateFields(title, 1000, "01/07/2024", "07/07/2024")));
        Assert.Contains("Bạn cần chọn ít nhất 01 service đi kèm.", page);
        Assert.Contains("VE-CONG", WebUtility.HtmlDecode(site.Get($"/m_ServiceRate/Details/{id}")));
        // A second signed-in client, so switching its site leaves this test's own client
        // unchanged.
        var other = new Site();
        Assert.Equal("1", other.PostJson("/MultiSite/ChangeSite", new { id = "6f1b2c3d-0000-4000-8000-000000000002" }).GetProperty("Message").GetString());
        // The token comes from the Create page because PostForm first loads formUrl and needs a
        // 200 there. The action targets the rate of the other site.
        var r = other.PostForm("/m_ServiceRate/Create", $"/m_ServiceRate/Edit/{id}", new(), RateFields(title + "x", 1000, "01/07/2024", "07/07/2024", (VeCong, 1000m, null)));
        Assert.Equal(HttpStatusCode.NotFound, r.StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, other.PostForm("/m_ServiceRate/Create", $"/m_ServiceRate/Delete/{id}", new()).StatusCode);
        // The unchanged price shows that neither refused post touched the row.
        Assert.Equal(150000m, RateGrid(title)[0].GetProperty("PublicNetPrice").GetDecimal());
    }

    /// <summary>
    /// The edit form of a seeded rate shows these fields as read-only, while the Create form has no
    /// read-only field at all.
    /// </summary>
    [Fact]
    public void SeededRateEditFormShowsWhatEditDoesNotStoreAsReadOnly()
    {
        var edit = site.Get("/m_ServiceRate/Edit/5E0B0000-0000-4000-8000-000000000021");
        foreach (var field in new[] { "PriceFrom", "NotifyQueryDR", "PoolUnit", "DisplayObject" })
            Assert.Matches($"name=\"{field}\" readonly=\"readonly\"", edit);
        Assert.DoesNotContain("readonly", site.Get("/m_ServiceRate/Create"));
    }

    /// <summary>
    /// An unused rate is deleted and drops out of the grid. A second rate, used by a promotion
    /// link, is refused with the Blocked text and stays.
    /// </summary>
    [Fact]
    public void RateDeleteHidesItAndIsRefusedWhilePromotionLinkUsesIt()
    {
        var (title, id) = CreateRate();
        Assert.Equal("/m_ServiceRate", Path(site.PostForm($"/m_ServiceRate/Delete/{id}", $"/m_ServiceRate/Delete/{id}", new())));
        Assert.Equal(0, RateGrid(title).GetArrayLength());

        (title, id) = CreateRate();
        // The Delete page only supplies the token. The post creates a promotion link that points
        // at this rate and at VE-CONG.
        site.PostForm($"/m_ServiceRate/Delete/{id}", "/m_PromotionLink/Create", new() { ["ServiceRateID"] = id, ["ServiceID"] = VeCong, ["ProfileLevelID"] = ProfileLevel, ["PromotionID"] = Promotion });
        Assert.Contains(Blocked, Text(site.PostForm($"/m_ServiceRate/Delete/{id}", $"/m_ServiceRate/Delete/{id}", new())));
        Assert.Equal(1, RateGrid(title).GetArrayLength());
    }

    /// <summary>An xlsx of one sheet: a header row, then the given rows; cell values by column index
    /// (A = 0), numbers as numbers, the rest as text.</summary>
    static byte[] Xlsx(params Dictionary<int, object>[] rows)
    {
        // Turns a column index into letters: 0 → A and 25 → Z. For 27, 'A' + 27/26 − 1 gives A and
        // 'A' + 27 % 26 gives B, so the result is AB. Two letters reach index 701, which is ZZ.
        static string Col(int i) => i < 26 ? ((char)('A' + i)).ToString() : ((char)('A' + i / 26 - 1)).ToString() + (char)('A' + i % 26);
        // The header row comes first, with ServiceCode in A, Site in D, and Price, StartDate and
        // EndDate in AB, AC and AD. Data rows use the same indexes.
        var all = new[] { new Dictionary<int, object> { [0] = "ServiceCode", [3] = "Site", [27] = "Price", [28] = "StartDate", [29] = "EndDate" } }.Concat(rows).ToArray();
        var sheet = new StringBuilder("<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>");
        for (int r = 0; r < all.Length; r++)
        {
            // Rows are numbered from 1, so the header is row 1 and the first data row is row 2.
            sheet.Append($"<row r=\"{r + 1}\">");
            // Cells are written in column order. Strings become inline strings with HTML-encoded
            // text; any other value is written as it is inside a v element, for example an int
            // price.
            foreach (var (c, v) in all[r].OrderBy(x => x.Key))
                sheet.Append(v is string s ? $"<c r=\"{Col(c)}{r + 1}\" t=\"inlineStr\"><is><t>{WebUtility.HtmlEncode(s)}</t></is></c>" : $"<c r=\"{Col(c)}{r + 1}\"><v>{v}</v></c>");
            sheet.Append("</row>");
        }
        sheet.Append("</sheetData></worksheet>");
        // Relationship namespaces shared by the package part and the workbook part below.
        const string rel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships", pkg = "http://schemas.openxmlformats.org/package/2006/relationships";
        // The parts built here are: the content types, the package relationship to the workbook, a
        // workbook naming one sheet, the workbook's relationship to that sheet, and the sheet
        // itself.
        var parts = new Dictionary<string, string>
        {
            ["[Content_Types].xml"] = "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>",
            ["_rels/.rels"] = $"<Relationships xmlns=\"{pkg}\"><Relationship Id=\"rId1\" Type=\"{rel}/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>",
            ["xl/workbook.xml"] = $"<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"{rel}\"><sheets><sheet name=\"Sheet1\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>",
            ["xl/_rels/workbook.xml.rels"] = $"<Relationships xmlns=\"{pkg}\"><Relationship Id=\"rId1\" Type=\"{rel}/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>",
            ["xl/worksheets/sheet1.xml"] = sheet.ToString()
        };
        var ms = new MemoryStream();
        // leaveOpen keeps the memory stream for ToArray. The archive must be disposed first,
        // because the zip is only completed when the archive closes.
        using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
            foreach (var (name, text) in parts)
                using (var w = new StreamWriter(zip.CreateEntry(name).Open())) w.Write(text);
        return ms.ToArray();
    }

    /// <summary>
    /// Uploads a workbook under excelFile with the xlsx content type, taking the token from the
    /// Import page.
    /// </summary>
    HttpResponseMessage Import(byte[] xlsx) =>
        PostMultipart("/m_ServiceRate/Import", "/m_ServiceRate/Import", new(), "excelFile", xlsx, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");

    /// <summary>
    /// Two VE-CONG rows with different site codes and prices one apart. Only the row of the current
    /// site is expected to become a rate, and each row is looked up by its price in column 5.
    /// </summary>
    [Fact]
    public void ImportMakesRatesOfTheCurrentSitesRowsAndStopsAtAnotherSite()
    {
        // price + 1 gives the second row its own price, so zero results for it show that this row
        // made no rate.
        int price = Rnd.Next(100000, 999999), other = price + 1;
        var r = Import(Xlsx(new() { [0] = "VE-CONG", [3] = "HCM01", [27] = price, [28] = "01/08/2024", [29] = "03/08/2024" },
                            new() { [0] = "VE-CONG", [3] = "HN01", [27] = other, [28] = "01/08/2024", [29] = "03/08/2024" }));
        Assert.Equal("/m_ServiceRate", Path(r));
        // The grid shows prices with two decimals, so the search text is the price plus ".00", for
        // example 123456 → "123456.00".
        var rows = Grid("/m_ServiceRate/DataHandler", 18, 5, price + ".00");
        Assert.Equal(1, rows.GetArrayLength());
        // The sheet has no title column, so the title is checked against the service's name.
        Assert.Equal("Vé cổng", rows[0].GetProperty("Title").GetString());
        Assert.Equal(3, DailyGrid(rows[0].GetProperty("ID").GetString()).GetArrayLength());
        Assert.Equal(0, Grid("/m_ServiceRate/DataHandler", 18, 5, other + ".00").GetArrayLength());
    }

    /// <summary>
    /// Edits one daily rate's sell price, then finds it in the daily grid (column 6), on its
    /// details page and in the daily export.
    /// </summary>
    [Fact]
    public void DailyRateEditShowsInGridDetailsAndExport()
    {
        var (_, rateId) = CreateRate();
        Assert.Contains("id=\"grid\"", site.Get($"/m_ServiceRate/ViewServiceRateDaily/{rateId}"));
        var id = DailyGrid(rateId, 2, "06/07/2024")[0].GetProperty("ID").GetString();
        var sell = Rnd.Next(100000, 999999);
        var r = site.PostForm($"/m_ServiceRate/EditServiceRateDaily/{id}", $"/m_ServiceRate/EditServiceRateDaily/{id}", new()
        {
            ["IncludeTaxes"] = "true", ["NetPrice"] = "150000", ["RateType"] = "1", ["SellPrice"] = sell.ToString(), ["IndexingRequire"] = "0", ["StopSell"] = "true", ["StopPromotion"] = "false"
        });
        // After saving, the redirect returns to the daily rate list of the parent rate.
        Assert.Equal($"/m_ServiceRate/ViewServiceRateDaily/{rateId}", Path(r));
        Assert.Equal(sell, DailyGrid(rateId, 6, sell + ".00")[0].GetProperty("SellPrice").GetDecimal());
        Assert.Contains(sell + ".00", site.Get($"/m_ServiceRate/DetailsServiceRateDaily/{id}"));
        // The export writes numbers as v elements, so the integer sell price appears bare inside
        // one.
        Assert.Contains($"<v>{sell}</v>", Site.XlsxText(site.Export("/m_ServiceRate/ExportDaily", Site.Grid(14, 6, sell + ".00", extra: new() { ["Para0"] = rateId }))));
    }

    /// <summary>
    /// Without an id each page answers 400, and with an id that matches no row it answers 404.
    /// Status never throws, so any code can be compared.
    /// </summary>
    [Theory]
    [InlineData("/m_ServiceRate/Details")]
    [InlineData("/m_ServiceRate/EditServiceRateDaily")]
    [InlineData("/m_ServiceRate/DetailsServiceRateDaily")]
    [InlineData("/m_Service/DetailsServiceQuantityDaily")]
    [InlineData("/m_Service/Delete")]
    [InlineData("/m_ServiceAllocated/Details")]
    [InlineData("/m_ServiceGenerate/Details")]
    public void MissingIdIs400AndUnknownIs404(string url)
    {
        Assert.Equal(HttpStatusCode.BadRequest, site.Status(url));
        Assert.Equal(HttpStatusCode.NotFound, site.Status($"{url}/{Guid.NewGuid()}"));
    }

    /// <summary>
    /// Opens the details page of a seeded quantity-daily row and checks that its service code and a
    /// stored value appear.
    /// </summary>
    [Fact]
    public void ServiceQuantityDailyDetails()
    {
        var page = site.Get($"/m_Service/DetailsServiceQuantityDaily/{QuantityDaily}");
        Assert.Contains("VE-CONG", page);
        Assert.Contains("470", page);
    }

    /// <summary>
    /// CreateRate puts VE-CONG into a package, so deleting it is refused. Deleting ThuXoa lands on
    /// the list with 200, and ThuXoa drops out of the service picker on the generated-charge form.
    /// </summary>
    [Fact]
    public void ServiceDeleteIsRefusedWhileAPackageUsesItAndOtherwiseHidesIt()
    {
        CreateRate();
        Assert.Contains(Blocked, Text(site.PostForm($"/m_Service/Delete/{VeCong}", $"/m_Service/Delete/{VeCong}", new())));
        var r = site.PostForm($"/m_Service/Delete/{ThuXoa}", $"/m_Service/Delete/{ThuXoa}", new());
        Assert.Equal("/m_Service", Path(r));
        Assert.Equal(HttpStatusCode.OK, r.StatusCode);
        // Both the page text and the ids are lowered, so the case of ids in the markup does not
        // matter.
        var services = site.Get("/m_ServiceGenerate/Create").ToLower();
        Assert.DoesNotContain(ThuXoa.ToLower(), services);
        Assert.Contains(VeCong.ToLower(), services);
    }

    // Allocations: every test allocates VE-CONG over its two zones with a unique rate, and deletes
    // them again (delete removes every allocation of the service).
    JsonElement AllocGrid(decimal rate) => Grid("/m_ServiceAllocated/DataHandler", 8, 3, rate.ToString("0.00"));

    /// <summary>
    /// Zone A gets rateA and zone B the rest, for example 23.45 and 76.55, so the pair sums to 100.
    /// Both are sent with two decimals.
    /// </summary>
    static Dictionary<string, string> AllocFields(decimal rateA) => new()
    {
        ["ServiceID"] = VeCong, ["Detail[0].ID"] = KhuA, ["Detail[0].Rate"] = rateA.ToString("0.00"), ["Detail[1].ID"] = KhuB, ["Detail[1].Rate"] = (100 - rateA).ToString("0.00")
    };

    /// <summary>
    /// Creates the allocation, requires the redirect to the list, and returns the id of the single
    /// grid row whose column 3 shows rateA.
    /// </summary>
    string CreateAllocation(decimal rateA)
    {
        Assert.Equal("/m_ServiceAllocated", Path(site.PostForm("/m_ServiceAllocated/Create", "/m_ServiceAllocated/Create", AllocFields(rateA))));
        var rows = AllocGrid(rateA);
        Assert.Equal(1, rows.GetArrayLength());
        return rows[0].GetProperty("ID").GetString();
    }

    /// <summary>
    /// Next(1000, 4999) / 100 gives 10.00 to 49.98 in steps of 0.01, and that rate is what tells
    /// this test's row apart.
    /// </summary>
    static decimal UniqueRate() => Rnd.Next(1000, 4999) / 100m;

    /// <summary>
    /// The Delete page supplies the token and is also the action.
    /// </summary>
    HttpResponseMessage DeleteAllocation(string id) => site.PostForm($"/m_ServiceAllocated/Delete/{id}", $"/m_ServiceAllocated/Delete/{id}", new());

    [Fact]
    public void AllocationCreateWithZoneBindShowsInGridDetailsAndExport()
    {
        // ZoneBind returns a JSON array of options: II holds the zone id, and IT holds the code
        // and name joined by a hyphen.
        var zones = JsonDocument.Parse(site.Get($"/m_ServiceAllocated/ZoneBind?ServiceID={VeCong}")).RootElement;
        // Ids are compared in lower case and sorted, so the order of the returned zones does not
        // matter.
        Assert.Equal(new[] { KhuA.ToLower(), KhuB.ToLower() }, zones.EnumerateArray().Select(z => z.GetProperty("II").GetString()).OrderBy(x => x));
        Assert.Contains(zones.EnumerateArray(), z => z.GetProperty("IT").GetString() == "KHU-A-Khu A");
        var rate = UniqueRate();
        var id = CreateAllocation(rate);
        Assert.StartsWith("VE-CONG", AllocGrid(rate)[0].GetProperty("Service").GetString());
        // Details and export show a zone as its code, a spaced hyphen, then its name.
        Assert.Contains("KHU-A - Khu A", WebUtility.HtmlDecode(site.Get($"/m_ServiceAllocated/Details/{id}")));
        Assert.Contains("KHU-A - Khu A", Site.XlsxText(site.Export("/m_ServiceAllocated/Export", Site.Grid(8, 3, rate.ToString("0.00")))));
        DeleteAllocation(id);
    }

    [Fact]
    public void AllocationEditChangesTheGridAndDeleteHidesIt()
    {
        var id = CreateAllocation(UniqueRate());
        // Adding 50 moves the rate to 60.00–99.98, outside the 10.00–49.98 range of new
        // allocations, so the edited row cannot share a rate with a fresh one.
        var rate = UniqueRate() + 50;
        var fields = AllocFields(rate);
        // Inactive is posted on the edit only; the create fields leave it out.
        fields["Inactive"] = "false";
        Assert.Equal("/m_ServiceAllocated", Path(site.PostForm($"/m_ServiceAllocated/Edit/{id}", $"/m_ServiceAllocated/Edit/{id}", fields)));
        Assert.Equal(1, AllocGrid(rate).GetArrayLength());
        Assert.Equal("/m_ServiceAllocated", Path(DeleteAllocation(id)));
        Assert.Equal(0, AllocGrid(rate).GetArrayLength());
        // The next allocation of the service shows only its own two zones.
        var again = CreateAllocation(UniqueRate());
        // Counts Detail[n].Rate inputs with a single-digit index. Two inputs mean the deleted
        // allocation's zones did not come back.
        Assert.Equal(2, Regex.Matches(site.Get($"/m_ServiceAllocated/Edit/{again}"), "name=\"Detail\\[\\d\\].Rate\"").Count);
        DeleteAllocation(again);
    }

    [Fact]
    public void AllocationCreateRefusesRatesNotSummingTo100()
    {
        // 30 + 30 makes 60, not 100, so the form is returned with the sum message.
        var fields = AllocFields(30);
        fields["Detail[1].Rate"] = "30";
        Assert.Contains("Tổng tỉ lệ phải bằng 100%", Text(site.PostForm("/m_ServiceAllocated/Create", "/m_ServiceAllocated/Create", fields)));
    }

    // Generated charges: VE-CONG derived from PHI-DV, found by a unique Rate.
    JsonElement GenGrid(decimal rate) => Grid("/m_ServiceGenerate/DataHandler", 12, 4, rate.ToString("0.00"));

    /// <summary>
    /// The rate is sent with two decimals, the same format GenGrid searches for in column 4.
    /// </summary>
    static Dictionary<string, string> GenFields(decimal rate) => new()
    {
        ["ServiceID"] = VeCong, ["OriginServiceID"] = PhiDv, ["Type"] = "PERCENT", ["Rate"] = rate.ToString("0.00"), ["UDFFunction"] = "", ["RateOrder"] = "2", ["CalculationType"] = "INCLUDED"
    };

    string CreateGenerate(decimal rate)
    {
        Assert.Equal("/m_ServiceGenerate", Path(site.PostForm("/m_ServiceGenerate/Create", "/m_ServiceGenerate/Create", GenFields(rate))));
        var rows = GenGrid(rate);
        Assert.Equal(1, rows.GetArrayLength());
        return rows[0].GetProperty("ID").GetString();
    }

    /// <summary>
    /// (n × 10 + 5) / 100 for n in 10000..99998 gives 1000.05 to 9999.85, always ending in 5. For
    /// example, 12345 → 123455 / 100 = 1234.55.
    /// </summary>
    static decimal UniqueGenRate() => (Rnd.Next(10000, 99999) * 10 + 5) / 100m;

    [Fact]
    public void GenerateCreateShowsInGridDetailsAndExport()
    {
        var rate = UniqueGenRate();
        var id = CreateGenerate(rate);
        var row = GenGrid(rate)[0];
        // The grid shows the origin service as its vi and en names joined by a slash.
        Assert.Equal("Phí dịch vụ/Service charge", row.GetProperty("OriginService").GetString());
        Assert.Contains("PHI-DV", site.Get($"/m_ServiceGenerate/Details/{id}"));
        // The export writes the rate as a number, so its two-decimal text sits inside a v element.
        Assert.Contains($"<v>{rate:0.00}</v>", Site.XlsxText(site.Export("/m_ServiceGenerate/Export", Site.Grid(12, 4, rate.ToString("0.00")))));
    }

    [Fact]
    public void GenerateEditChangesTheGridAndDeleteRemovesIt()
    {
        var id = CreateGenerate(UniqueGenRate());
        var rate = UniqueGenRate();
        var fields = GenFields(rate);
        fields["Inactive"] = "false";
        Assert.Equal("/m_ServiceGenerate", Path(site.PostForm($"/m_ServiceGenerate/Edit/{id}", $"/m_ServiceGenerate/Edit/{id}", fields)));
        // The edited row keeps its id and is now found by the new rate.
        Assert.Equal(id, GenGrid(rate)[0].GetProperty("ID").GetString());
        Assert.Equal("/m_ServiceGenerate", Path(site.PostForm($"/m_ServiceGenerate/Delete/{id}", $"/m_ServiceGenerate/Delete/{id}", new())));
        Assert.Equal(0, GenGrid(rate).GetArrayLength());
    }

    [Fact]
    public void GenerateCreateRefusesAMissingRateOrder()
    {
        var fields = GenFields(1);
        fields["RateOrder"] = "";
        // An empty RateOrder fails the required check, and the standard required message is shown.
        Assert.Contains("The RateOrder field is required.", Text(site.PostForm("/m_ServiceGenerate/Create", "/m_ServiceGenerate/Create", fields)));
    }
}
