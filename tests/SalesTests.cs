/*
 * Tests seven list controllers (e-mail templates, exchange rates, free-of-charge, payment
 * gateways, profile payment methods, promotion links and vouchers) through forms, grid, export,
 * details, edit and delete. Single cases cover child lines, HTML bodies, dates and site
 * separation. Form builds a controller's main fields and, for lists with child lines, the indexed
 * Details fields that Row produces. Create posts the form and takes the new row as the only id
 * missing from the grid before. Shown maps a form to the text the pages display, since payment
 * methods and promotion links show linked names rather than the key.
 */
using System.Net;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace WebsiteProject.Tests;

/// <summary>E-mail templates, exchange rates, free-of-charge, payment gateways, profile payment methods,
/// promotion links and vouchers (issue 9). One collection with ServiceTests, which makes promotion links too:
/// Create expects exactly one new row in the grid.</summary>
[Collection("Promotion links")]
public class SalesTests
{
    /// <summary>
    /// Seeded currencies; every exchange rate is created from Usd to Vnd.
    /// </summary>
    const string Vnd = "5A1E5000-0000-4000-8000-000000000001", Usd = "5A1E5000-0000-4000-8000-000000000002";
    /// <summary>
    /// Seeded profiles. Profile1 is the default and Profile2 the alt choice used by edits.
    /// </summary>
    const string Profile1 = "5A1E5000-0000-4000-8000-000000000011", Profile2 = "5A1E5000-0000-4000-8000-000000000012";
    /// <summary>
    /// Seeded profile levels, shown in the grid as the Shown text of promotion links.
    /// </summary>
    const string Level1 = "5A1E5000-0000-4000-8000-000000000021", Level2 = "5A1E5000-0000-4000-8000-000000000022";
    /// <summary>
    /// The seeded promotion every promotion link points to.
    /// </summary>
    const string Promotion1 = "5A1E5000-0000-4000-8000-000000000031";
    const string SeededRate = "5E0B0000-0000-4000-8000-000000000021";   // not a rate another test deletes
    // Services of HCM01 seeded for issue 8: one of the REVENUES group, one of the PAYMENT group.
    const string Revenue = "5E8C0000-0000-4000-8000-000000000041", Payment = "5E8C0000-0000-4000-8000-000000000045";
    /// <summary>
    /// Compared verbatim against the page returned when a delete is refused because linked rows
    /// exist.
    /// </summary>
    const string Blocked = "Không thể xóa dữ liệu do đã có các dữ liệu liên quan.";
    /// <summary>
    /// The second site, switched to by a separate Site to check rows of another site.
    /// </summary>
    const string Site2 = "6f1b2c3d-0000-4000-8000-000000000002";

    /// <summary>
    /// xUnit builds a new instance per test, so each test has its own Site.
    /// </summary>
    readonly Site site = new();

    // Grid columns of each list and the column searched for a row's text.
    static readonly Dictionary<string, (int Columns, int Key)> Lists = new()
    {
        ["m_EmailTemplate"] = (8, 1), ["m_ExchangeRate"] = (4, 3), ["m_FreeOfCharge"] = (10, 5), ["m_PaymentGateway"] = (3, 1),
        ["m_ProfilePaymentMethod"] = (3, 2), ["m_PromotionLink"] = (9, 1), ["m_Voucher"] = (12, 1),
    };

    static string Text(HttpResponseMessage r) => WebUtility.HtmlDecode(Site.Body(r));
    /// <summary>
    /// The path of the last request after redirects; a successful save ends on /{c}.
    /// </summary>
    static string Path(HttpResponseMessage r) => r.RequestMessage.RequestUri.AbsolutePath;

    // Para0 turns the quick filter Para1 on; promotion links filter by column only when Para0 is sent.
    string[] Ids(string c, int column = -1, string value = "", string quick = null) => site.PostJson($"/{c}/DataHandler", Site.Grid(Lists[c].Columns, column, value,
        extra: new() { ["length"] = 100000, ["Para0"] = c == "m_PromotionLink" || quick != null ? "quick" : null, ["Para1"] = quick }))
        .GetProperty("data").EnumerateArray().Select(x => x.GetProperty("ID").GetString()).ToArray();

    /// <summary>
    /// Finds the option marked selected inside the select with this name. The pattern stops at
    /// &lt;/select&gt;, so an option of a later select is never taken. Returns an empty string when
    /// none is selected.
    /// </summary>
    static string Selected(string page, string name) =>
        Regex.Match(page, $"name=\"{name}\">(?:(?!</select>).)*?selected=\"selected\" value=\"([^\"]+)\"", RegexOptions.Singleline).Groups[1].Value;

    /// <summary>
    /// Builds collection-binding fields for one child line: Details.Index holds the line's key,
    /// then each field is sent as Details[key].Name. For example, Row("a", ("Quantity", "2")) gives
    /// Details.Index=a and Details[a].Quantity=2.
    /// </summary>
    static IEnumerable<KeyValuePair<string, string>> Row(string id, params (string Name, string Value)[] fields) =>
        fields.Select(f => new KeyValuePair<string, string>($"Details[{id}].{f.Name}", f.Value)).Prepend(new("Details.Index", id));

    /// <summary>The form fields of a row; alt picks the other profile / profile level.</summary>
    static (Dictionary<string, string> Fields, IEnumerable<KeyValuePair<string, string>> Rows) Form(string c, string key, bool alt = false) => c switch
    {
        "m_EmailTemplate" => (new() { ["KeyName"] = key, ["Type"] = "1", ["EmailTemplateLang[0].LangCode"] = "vi", ["EmailTemplateLang[0].Title"] = "Chào",
            ["EmailTemplateLang[0].Body"] = "Nội dung " + key, ["EmailTemplateLang[1].LangCode"] = "en", ["EmailTemplateLang[1].Body"] = "Body " + key }, null),
        "m_ExchangeRate" => (new() { ["FromCode"] = Usd, ["ToCode"] = Vnd, ["Rate"] = key }, null),
        "m_FreeOfCharge" => (new() { ["Type"] = "1", ["Quantity"] = "5", ["FromDateStr"] = "01/06/2024", ["ToDateStr"] = "30/06/2024", ["Description"] = key },
            Row("a", ("ServiceID", Revenue), ("Quantity", "2"), ("DiscountRate", "50"), ("Description", "line a"))
                .Concat(Row("b", ("ServiceID", Revenue), ("Quantity", "1"), ("DiscountRate", "100"), ("Description", "line b")))),
        "m_PaymentGateway" => (new() { ["PaymentCode"] = key, ["LogoURL"] = "/logo.png", ["PaymentGatewayLang[0].LangCode"] = "vi", ["PaymentGatewayLang[0].Title"] = "Cổng " + key,
            ["PaymentGatewayLang[1].LangCode"] = "en", ["PaymentGatewayLang[1].Title"] = "Gateway " + key },
            Row("a", ("KeyName", "merchant a"), ("Description", "d")).Concat(Row("b", ("KeyName", "secret b"), ("Description", "d")))),
        "m_ProfilePaymentMethod" => (new() { ["ServiceID"] = Payment, ["ProfileID"] = alt ? Profile2 : Profile1 }, null),
        "m_PromotionLink" => (new() { ["ProfileLevelID"] = alt ? Level2 : Level1, ["ServiceRateID"] = "", ["PromotionID"] = Promotion1, ["ServiceID"] = Revenue },
            Row("a", ("ProfileID", Profile1))),
        _ => (new() { ["Name"] = key, ["IssuedDateStr"] = "01/01/2025", ["ExpirationDateStr"] = "31/12/2025", ["Quantity"] = "0",
            ["DiscountRate"] = "10", ["DiscountAmount"] = "5000", ["Description"] = "d" }, null),
    };

    // The text the grid, details and export show of a row made from Form(c, key, alt).
    static string Shown(string c, string key, bool alt = false) => c switch
    {
        "m_ProfilePaymentMethod" => alt ? "PRF-DL02" : "PRF-DL01", "m_PromotionLink" => alt ? "Hạng Bạc" : "Hạng Vàng", _ => key
    };

    /// <summary>
    /// An exchange rate's key is the rate itself, a six-digit number plus .25 such as 123456.25;
    /// other lists get a unique "zz" text.
    /// </summary>
    static string NewKey(string c) => c == "m_ExchangeRate" ? $"{Random.Shared.Next(100000, 999999)}.25" : Site.Unique("zz");

    HttpResponseMessage Post(string url, (Dictionary<string, string> Fields, IEnumerable<KeyValuePair<string, string>> Rows) form) => site.PostForm(url, url, form.Fields, form.Rows);

    /// <summary>Creates a row through the Create form; returns its text and id.</summary>
    (string Key, string Id) Create(string c, int quantity = 0)
    {
        var key = NewKey(c);
        var form = Form(c, key);
        // A promotion link needs a service rate, so the seeded one is filled in.
        if (c == "m_PromotionLink") form.Fields["ServiceRateID"] = SeededRate;
        // Vouchers are created with no codes unless a quantity is asked for;
        // VoucherWithCodesCannotBeDeleted asks for 2.
        if (c == "m_Voucher") form.Fields["Quantity"] = quantity.ToString();
        var before = Ids(c);
        Assert.Equal("/" + c, Path(Post($"/{c}/Create", form)));
        // The new id is the one grid id absent before the post; Single fails if another row
        // appeared in the meantime.
        return (key, Ids(c).Except(before).Single());
    }

    /// <summary>
    /// Delete posts an empty form; the id travels only in the address.
    /// </summary>
    HttpResponseMessage Delete(string c, string id) => site.PostForm($"/{c}/Delete/{id}", $"/{c}/Delete/{id}", new());

    public static TheoryData<string> All => new(Lists.Keys);

    [Theory, MemberData(nameof(All))]
    public void GridShowsTheCreatedRow(string c)
    {
        var (key, id) = Create(c);
        // The row must be found by searching its key column for the text the grid shows.
        Assert.Contains(id, Ids(c, Lists[c].Key, Shown(c, key)));
        if (c is "m_EmailTemplate" or "m_ExchangeRate" or "m_PaymentGateway" or "m_Voucher")   // the lists with a quick filter
            Assert.Contains(id, Ids(c, quick: c == "m_ExchangeRate" ? "usd" : key));
        Assert.Contains("id=\"grid\"", site.Get($"/{c}/Index"));
    }

    [Theory, MemberData(nameof(All))]
    public void ExportHoldsTheRow(string c)
    {
        if (c == "m_PromotionLink") return;   // no export there
        var (key, _) = Create(c);
        // The export is searched the way the grid is, by the key column and the shown text.
        Assert.Contains(Shown(c, key), Site.XlsxText(site.Export($"/{c}/Export", Site.Grid(Lists[c].Columns, Lists[c].Key, Shown(c, key)))));
        if (c == "m_FreeOfCharge")   // searched by the type's name, as in the grid
            Assert.Contains(key, Site.XlsxText(site.Export($"/{c}/Export", Site.Grid(Lists[c].Columns, 1, "khách mời"))));
        if (c == "m_Voucher")   // the quick filter, as the page sends it
            Assert.Contains(key, Site.XlsxText(site.Export($"/{c}/Export", Site.Grid(Lists[c].Columns, extra: new() { ["Para0"] = "Name", ["Para1"] = key }))));
    }

    [Theory, MemberData(nameof(All))]
    public void DetailsShowTheRow(string c)
    {
        var (key, id) = Create(c);
        var page = WebUtility.HtmlDecode(site.Get($"/{c}/Details/{id}"));
        // Payment methods and promotion links show their profile or level as a selected option,
        // whose value is the lowercased id.
        Assert.Contains(c switch { "m_ProfilePaymentMethod" => $"selected=\"selected\" value=\"{Profile1.ToLower()}\"",
            "m_PromotionLink" => $"selected=\"selected\" value=\"{Level1.ToLower()}\"", _ => key }, page);
    }

    [Theory, MemberData(nameof(All))]
    public void EditChangesTheGrid(string c)
    {
        var (key, id) = Create(c);
        var renamed = NewKey(c);
        // The alt form switches payment methods and promotion links to the other profile or level,
        // so their shown text changes too.
        var form = Form(c, renamed, alt: true);
        form.Fields["Inactive"] = "false";
        // The edit must post back the rate the link already has, read from its edit page.
        if (c == "m_PromotionLink") form.Fields["ServiceRateID"] = Selected(site.Get($"/{c}/Edit/{id}"), "ServiceRateID");
        Assert.Equal("/" + c, Path(Post($"/{c}/Edit/{id}", form)));
        Assert.Contains(id, Ids(c, Lists[c].Key, Shown(c, renamed, alt: true)));
        // The old text must no longer find the edited row.
        Assert.DoesNotContain(id, Ids(c, Lists[c].Key, Shown(c, key)));
    }

    [Theory, MemberData(nameof(All))]
    public void DeleteTakesTheRowOut(string c)
    {
        var (key, id) = Create(c);
        Assert.Contains(Shown(c, key), WebUtility.HtmlDecode(site.Get($"/{c}/Delete/{id}")));
        Assert.Equal("/" + c, Path(Delete(c, id)));
        Assert.DoesNotContain(id, Ids(c));
        // The sheet holds one row per matching grid row plus a header, so its <row count must be
        // the grid count plus 1.
        if (c != "m_PromotionLink")   // no export there; the sheet has the grid's rows and a header
            Assert.Equal(Ids(c, Lists[c].Key, Shown(c, key)).Length + 1, Regex.Matches(Site.XlsxText(site.Export($"/{c}/Export", Site.Grid(Lists[c].Columns, Lists[c].Key, Shown(c, key)))), "<row ").Count);
    }

    [Theory, MemberData(nameof(All))]
    public void MissingIdIs400AndUnknownIs404(string c)
    {
        // For each action, a missing id must give 400 and a random unknown id must give 404.
        foreach (var action in new[] { "Details", "Edit", "Delete" })
        {
            Assert.Equal(HttpStatusCode.BadRequest, site.Status($"/{c}/{action}"));
            Assert.Equal(HttpStatusCode.NotFound, site.Status($"/{c}/{action}/{Guid.NewGuid()}"));
        }
    }

    [Theory]
    [InlineData("m_EmailTemplate")]
    [InlineData("m_PromotionLink")]
    public void AnotherSitesRowIsNotChanged(string c)
    {
        var (key, id) = Create(c);
        // A second Site switches to the other site while site stays on the first one, which made
        // the row.
        var other = new Site();
        Assert.Equal("1", other.PostJson("/MultiSite/ChangeSite", new { id = Site2 }).GetProperty("Message").GetString());
        var form = Form(c, NewKey(c), alt: true);
        // The rate is read through the first site, whose edit page can open this row.
        if (c == "m_PromotionLink") form.Fields["ServiceRateID"] = Selected(site.Get($"/{c}/Edit/{id}"), "ServiceRateID");
        // The form page is loaded from Create, but the post goes to the row's Edit address, which
        // must answer 404 for the other site.
        Assert.Equal(HttpStatusCode.NotFound, other.PostForm($"/{c}/Create", $"/{c}/Edit/{id}", form.Fields, form.Rows).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, other.PostForm($"/{c}/Create", $"/{c}/Delete/{id}", new()).StatusCode);
        // The first site's row must be unchanged after both refused posts.
        Assert.Contains(id, Ids(c, Lists[c].Key, Shown(c, key)));
        if (c == "m_EmailTemplate")   // the export holds the current site's templates only
            Assert.DoesNotContain(key, Site.XlsxText(other.Export($"/{c}/Export", Site.Grid(Lists[c].Columns, 1, key))));
    }

    [Fact]
    public void PromotionLinkWithoutLevelIsListedAndFoundByServiceText()
    {
        // A link with an empty profile level must still be saved and listed.
        var form = Form("m_PromotionLink", "");
        form.Fields["ProfileLevelID"] = "";
        form.Fields["ServiceRateID"] = SeededRate;
        Assert.Equal("/m_PromotionLink", Path(Post("/m_PromotionLink/Create", form)));
        // Para0 is sent because promotion links filter by column only when it is present. Column 4
        // is searched by service text, and the match must include a row with an empty level.
        var row = site.PostJson("/m_PromotionLink/DataHandler", Site.Grid(9, 4, "ve-cong", extra: new() { ["length"] = 100000, ["Para0"] = "quick" }))
            .GetProperty("data").EnumerateArray().Where(x => x.GetProperty("ProfileLevel").GetString() == "");
        Assert.NotEmpty(row);
    }

    [Fact]
    public void EditorsGiveOneRowEach()
    {
        // Each editor action must return markup for one indexed child line.
        Assert.Contains("].ServiceID\"", site.Get("/m_FreeOfCharge/GetFreeOfChargeServiceEditor"));
        Assert.Contains("].KeyName\"", site.Get("/m_PaymentGateway/GetPaymentGatewayEditor"));
        Assert.Contains("].ProfileID\"", site.Get("/m_PromotionLink/GetProfileEditor"));
    }

    // The ID of the row whose hidden ID precedes the given text on an edit page.
    static string RowId(string page, string text) => Regex.Match(page, $"\\].ID\" value=\"([^\"]+)\"(?:(?!\\].ID\").)*?{Regex.Escape(text)}", RegexOptions.Singleline).Groups[1].Value;

    [Fact]
    public void FreeOfChargeEditRemovesUpdatesAndAddsLines()
    {
        // The edit posts three changes at once. Line x keeps line a's ID and so updates it. Line y
        // has no ID and so is added. Line b is left out and so must be removed.
        var (key, id) = Create("m_FreeOfCharge");
        var edit = site.Get($"/m_FreeOfCharge/Edit/{id}");
        var form = Form("m_FreeOfCharge", key);
        var rows = Row("x", ("ID", RowId(edit, "line a")), ("ServiceID", Revenue), ("Quantity", "3"), ("DiscountRate", "50"), ("Description", "line a2"))
            .Concat(Row("y", ("ServiceID", Revenue), ("Quantity", "1"), ("DiscountRate", "20"), ("Description", "line c")));
        Assert.Equal("/m_FreeOfCharge", Path(site.PostForm($"/m_FreeOfCharge/Edit/{id}", $"/m_FreeOfCharge/Edit/{id}", form.Fields, rows)));
        var details = site.Get($"/m_FreeOfCharge/Details/{id}");
        Assert.Contains("line a2", details);
        Assert.Contains("line c", details);
        Assert.DoesNotContain("line b", details);
    }

    [Fact]
    public void GatewayEditRemovesUpdatesAndAddsParameters()
    {
        var (key, id) = Create("m_PaymentGateway");
        var edit = site.Get($"/m_PaymentGateway/Edit/{id}");
        var rows = Row("x", ("ID", RowId(edit, "merchant a")), ("KeyName", "merchant a2"), ("Description", "d")).Concat(Row("y", ("KeyName", "token c"), ("Description", "d")));
        Assert.Equal("/m_PaymentGateway", Path(site.PostForm($"/m_PaymentGateway/Edit/{id}", $"/m_PaymentGateway/Edit/{id}", Form("m_PaymentGateway", key).Fields, rows)));
        var details = site.Get($"/m_PaymentGateway/Details/{id}");
        Assert.Contains("merchant a2", details);
        Assert.Contains("token c", details);
        Assert.DoesNotContain("secret b", details);
        Assert.DoesNotContain("secret b", site.Get($"/m_PaymentGateway/Edit/{id}"));
    }

    [Fact]
    public void PromotionLinkEditReplacesItsProfiles()
    {
        // The link is posted with only Profile2 and must then show Profile2 selected and Profile1
        // no longer selected.
        var (_, id) = Create("m_PromotionLink");
        var edit = site.Get($"/m_PromotionLink/Edit/{id}");
        var form = Form("m_PromotionLink", "");
        // The link's current rate is posted back so only its profiles change.
        form.Fields["ServiceRateID"] = Selected(edit, "ServiceRateID");
        Assert.Equal("/m_PromotionLink", Path(site.PostForm($"/m_PromotionLink/Edit/{id}", $"/m_PromotionLink/Edit/{id}", form.Fields, Row("x", ("ProfileID", Profile2)))));
        // The page is lowercased so the lowercase ids match whatever case the page uses.
        edit = site.Get($"/m_PromotionLink/Edit/{id}").ToLower();
        Assert.Contains($"selected=\"selected\" value=\"{Profile2.ToLower()}\"", edit);
        Assert.DoesNotContain($"selected=\"selected\" value=\"{Profile1.ToLower()}\"", edit);
    }

    [Fact]
    public void VoucherWithCodesCannotBeDeleted()
    {
        // A voucher created with 2 codes must refuse deletion and stay in the grid.
        var (key, id) = Create("m_Voucher", quantity: 2);
        Assert.Contains(Blocked, Text(Delete("m_Voucher", id)));
        Assert.Contains(id, Ids("m_Voucher", 1, key));
    }

    [Theory]
    [InlineData("m_EmailTemplate", "EmailTemplateLang", "Body")]
    [InlineData("m_PaymentGateway", "PaymentGatewayLang", "Description")]
    public void BodiesKeepTheirHtmlPerLanguage(string c, string langs, string body)
    {
        var (key, id) = Create(c);
        var form = Form(c, key);
        // HTML bodies are saved per language and must come back unchanged on the edit page after
        // decoding.
        form.Fields[$"{langs}[0].{body}"] = $"<p><b>Xin chào</b> {key}</p>";
        form.Fields[$"{langs}[1].{body}"] = $"<p>Hello {key}</p>";
        Assert.Equal("/" + c, Path(Post($"/{c}/Edit/{id}", form)));
        var edit = WebUtility.HtmlDecode(site.Get($"/{c}/Edit/{id}"));
        Assert.Contains($"<p><b>Xin chào</b> {key}</p>", edit);
        Assert.Contains($"<p>Hello {key}</p>", edit);
        // Exactly two language rows must remain, with hidden LangCode values vi and en.
        Assert.Equal(2, Regex.Matches(edit, $"name=\"{langs}\\[\\d\\].LangCode\" type=\"hidden\" value=\"(vi|en)\"").Count);
    }

    [Fact]
    public void BadDatesAreRefused()
    {
        var voucher = Form("m_Voucher", Site.Unique("zz"));
        // A date in yyyy-MM-dd format is refused with the voucher date-format message.
        voucher.Fields["IssuedDateStr"] = "2025-01-31";
        Assert.Contains("IssuedDate/ExpirationDate phải theo format dd/MM/yyyy", Text(Post("/m_Voucher/Create", voucher)));
        var free = Form("m_FreeOfCharge", Site.Unique("zz"));
        // Month 31 is not a valid month, so dd/MM/yyyy parsing fails and the free-of-charge date
        // message is shown.
        free.Fields["ToDateStr"] = "31/31/2024";
        Assert.Contains("FromDate/ToDate phải theo format dd/MM/yyyy", Text(Post("/m_FreeOfCharge/Create", free)));
    }

    [Fact]
    public void PaymentMethodNeedsServiceAndProfile()
    {
        // An empty profile must be refused with the required-fields message.
        var page = Text(site.PostForm("/m_ProfilePaymentMethod/Create", "/m_ProfilePaymentMethod/Create", new() { ["ServiceID"] = Payment, ["ProfileID"] = "" }));
        Assert.Contains("Cần nhập đầy đủ các thông tin yêu cầu.", page);
    }

    [Fact]
    public void InvalidTemplateAndGatewayFormsComeBack()
    {
        // An invalid template type returns the form with the entered key still filled in.
        var template = Form("m_EmailTemplate", Site.Unique("zz"));
        template.Fields["Type"] = "abc";
        Assert.Contains($"value=\"{template.Fields["KeyName"]}\"", Text(Post("/m_EmailTemplate/Create", template)));
        var gateway = Form("m_PaymentGateway", Site.Unique("zz"));
        // A gateway whose Inactive is not a boolean likewise comes back with its entered code.
        gateway.Fields["Inactive"] = "maybe";
        Assert.Contains($"value=\"{gateway.Fields["PaymentCode"]}\"", Text(Post("/m_PaymentGateway/Create", gateway)));
    }
}
