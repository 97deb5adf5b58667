/*
 * Drives the running site through one signed-in Site client and checks what the server answers.
 * The four plain forms share a generic path: Create posts a form with a key from Site.Unique,
 * finds the row again through the grid's DataHandler JSON by that key, and the tests then check
 * Details, Edit, Delete and the Excel export before deleting the row. Employees take a separate
 * path, posting multipart forms with a scraped antiforgery token, repeated meal shifts and an
 * optional avatar. Member tests only read rows that already exist in the database. Unique keys
 * keep each grid filter matching just the row the test made.
 */
using System.Net;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace WebsiteProject.Tests;

/// <summary>Employees, departments, positions, languages, system info and members (issue 7). Run alone,
/// after the other classes: a language row made here would show up in every other form's language list.</summary>
[CollectionDefinition("Staff", DisableParallelization = true), Collection("Staff")]
public class StaffTests
{
    /// <summary>
    /// Every employee form posts these group and type ids; the grid test expects the group's name
    /// to be shown, so both ids must already exist in the database.
    /// </summary>
    const string Group1 = "E7A50001-0000-4000-8000-000000000001", Type1 = "E7A50002-0000-4000-8000-000000000001";
    /// <summary>
    /// Meal ids are posted as repeated EmployeeMeals values and later searched for, lower-cased,
    /// among the selected options of the Edit page.
    /// </summary>
    const string Meal1 = "E7A50003-0000-4000-8000-000000000001", Meal2 = "E7A50003-0000-4000-8000-000000000002";
    /// <summary>
    /// Compared against a grid ID that has been upper-cased, so this constant must stay in upper
    /// case.
    /// </summary>
    const string Member1 = "E7A50008-0000-4000-8000-000000000001";
    /// <summary>
    /// Base64 image content that is decoded with Convert.FromBase64String and uploaded as the
    /// avatar with content type image/png.
    /// </summary>
    const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==";
    /// <summary>
    /// The exact text the Delete action returns when a row is still referenced; it is compared only
    /// after the page has been HTML-decoded.
    /// </summary>
    const string Blocked = "Không thể xóa dữ liệu do đã có các dữ liệu liên quan.";

    /// <summary>
    /// xUnit makes a new class instance for each test, so every test gets its own client; the
    /// anonymous visit in MemberGridShowsWardAndProfile builds a separate new Site(false).
    /// </summary>
    readonly Site site = new();

    // The four plain forms: controller, grid columns, the grid's column 1 field and the other fields of the form.
    static readonly Dictionary<string, (int Columns, string Key, Dictionary<string, string> Fields)> Forms = new()
    {
        ["m_Department"] = (7, "Name", new() { ["Description"] = "d" }),
        ["m_Position"] = (7, "Name", new() { ["Description"] = "d" }),
        ["m_Language"] = (9, "LangCode", new() { ["Currency"] = "XTS", ["Title"] = "Test", ["ImgURL"] = "/x.png" }),
        ["m_SystemInfo"] = (10, "KeyName", new() { ["KeyValue"] = "v", ["Description"] = "d", ["Status"] = "true", ["IsAllowEdit"] = "false" }),
    };

    /// <summary>
    /// HTML-decodes the body so that Vietnamese text sent as entities can be compared with plain
    /// strings.
    /// </summary>
    static string Text(HttpResponseMessage r) => WebUtility.HtmlDecode(Site.Body(r));

    /// <summary>
    /// Posts a grid request with n columns that filters the given column by value, and returns the
    /// "data" array. The column count has to match the form's grid, for example 7 for m_Department.
    /// </summary>
    JsonElement Grid(string c, int n, int column, string value, Dictionary<string, object> extra = null) =>
        site.PostJson($"/{c}/DataHandler", Site.Grid(n, column, value, extra: extra)).GetProperty("data");

    /// <summary>Creates a row of a plain form; returns its key text and id.</summary>
    (string Key, string Id) Create(string c)
    {
        // The tuple gives the grid's column count, the name of the key field and the other fields;
        // the key field is also grid column 1.
        var f = Forms[c];
        var key = Site.Unique("zz");
        // Copies the shared static Fields before adding the key, so that no test changes the table
        // used by the others.
        var fields = new Dictionary<string, string>(f.Fields) { [f.Key] = key };
        // A successful Create redirects to the Index at /{c}, and the client follows it, so the
        // final request path shows success; a refused form would stay on /Create.
        Assert.Equal("/" + c, site.PostForm($"/{c}/Create", $"/{c}/Create", fields).RequestMessage.RequestUri.AbsolutePath);
        var rows = Grid(c, f.Columns, 1, key);
        // Exactly one row must match the unique key, so the ID taken from rows[0] belongs to this
        // test's row.
        Assert.Equal(1, rows.GetArrayLength());
        return (key, rows[0].GetProperty("ID").GetString());
    }

    /// <summary>
    /// Posts the Delete confirmation with no fields of its own and returns the response, so callers
    /// can read the redirect path or the refusal text.
    /// </summary>
    HttpResponseMessage Delete(string c, string id) => site.PostForm($"/{c}/Delete/{id}", $"/{c}/Delete/{id}", new());

    [Theory]
    [InlineData("m_Department")]
    [InlineData("m_Position")]
    [InlineData("m_Language")]
    [InlineData("m_SystemInfo")]
    public void CreateShowsInGridAndDetails(string c)
    {
        var (key, id) = Create(c);
        // Details must show the key that was just posted, which proves the returned id points at
        // the new row.
        Assert.Contains(key, site.Get($"/{c}/Details/{id}"));
        Assert.Contains("id=\"grid\"", site.Get($"/{c}/Index"));
        Delete(c, id);
    }

    [Theory]
    [InlineData("m_Department")]
    [InlineData("m_Position")]
    [InlineData("m_Language")]
    [InlineData("m_SystemInfo")]
    public void ExportHoldsTheRow(string c)
    {
        var (key, id) = Create(c);
        // The export gets the same grid request as the JSON filter, so the workbook's text must
        // contain the key.
        Assert.Contains(key, Site.XlsxText(site.Export($"/{c}/Export", Site.Grid(Forms[c].Columns, 1, key))));
        Delete(c, id);
    }

    [Theory]
    [InlineData("m_Department")]
    [InlineData("m_Position")]
    [InlineData("m_Language")]
    [InlineData("m_SystemInfo")]
    public void EditChangesTheGrid(string c)
    {
        var (key, id) = Create(c);
        var f = Forms[c];
        var renamed = Site.Unique("zy");
        Assert.Contains(key, site.Get($"/{c}/Edit/{id}"));
        // Sends the original fields with the key renamed and Inactive set to false, overwriting
        // the copy of Fields.
        site.PostForm($"/{c}/Edit/{id}", $"/{c}/Edit/{id}", new(f.Fields) { [f.Key] = renamed, ["Inactive"] = "false" });
        // The old key must be gone and the new one present exactly once, which shows the row was
        // updated in place and not added again.
        Assert.Equal(0, Grid(c, f.Columns, 1, key).GetArrayLength());
        Assert.Equal(1, Grid(c, f.Columns, 1, renamed).GetArrayLength());
        Delete(c, id);
    }

    [Theory]
    [InlineData("m_Department")]
    [InlineData("m_Position")]
    [InlineData("m_Language")]
    [InlineData("m_SystemInfo")]
    public void DeleteHidesTheRow(string c)
    {
        var (key, id) = Create(c);
        Assert.Contains(key, site.Get($"/{c}/Delete/{id}"));
        // A successful delete redirects back to the Index.
        Assert.Equal("/" + c, Delete(c, id).RequestMessage.RequestUri.AbsolutePath);
        Assert.Equal(0, Grid(c, Forms[c].Columns, 1, key).GetArrayLength());
        // Both the grid and the export must drop the row, so the two read paths agree.
        Assert.DoesNotContain(key, Site.XlsxText(site.Export($"/{c}/Export", Site.Grid(Forms[c].Columns, 1, key))));
    }

    [Theory]
    [InlineData("m_Department")]
    [InlineData("m_Position")]
    [InlineData("m_Language")]
    [InlineData("m_SystemInfo")]
    [InlineData("m_Employee")]
    [InlineData("m_Member")]
    public void MissingIdIs400AndUnknownIs404(string c)
    {
        // m_Member is checked for Details only; every other controller is checked for Details,
        // Edit and Delete.
        foreach (var action in c == "m_Member" ? new[] { "Details" } : new[] { "Details", "Edit", "Delete" })
        {
            // No id gives 400, while a random Guid that matches no row gives 404.
            Assert.Equal(HttpStatusCode.BadRequest, site.Status($"/{c}/{action}"));
            Assert.Equal(HttpStatusCode.NotFound, site.Status($"/{c}/{action}/{Guid.NewGuid()}"));
        }
    }

    // Employees: the form is multipart (avatar upload); meal shifts go as repeated EmployeeMeals.
    HttpResponseMessage PostEmployee(string formUrl, string action, Dictionary<string, string> fields, string[] meals = null, bool avatar = false)
    {
        // Scrapes the antiforgery token from the form page with a regex that depends on the
        // attributes appearing in the order name, type, value.
        var token = Regex.Match(site.Get(formUrl), "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
        var form = new MultipartFormDataContent { { new StringContent(token), "__RequestVerificationToken" } };
        foreach (var kv in fields) form.Add(new StringContent(kv.Value), kv.Key);
        // Each meal becomes its own field with the same name, so the server receives a list; a
        // null meals array adds none.
        foreach (var m in meals ?? []) form.Add(new StringContent(m), "EmployeeMeals");
        if (avatar)
        {
            var file = new ByteArrayContent(Convert.FromBase64String(Png));
            file.Headers.ContentType = new("image/png");
            // The file goes under the ImageProperties field with file name a.png.
            form.Add(file, "ImageProperties", "a.png");
        }
        // Sent through the raw HttpClient because the form is multipart; .Result blocks until the
        // response arrives.
        return site.Http.PostAsync(action, form).Result;
    }

    /// <summary>
    /// Dates are sent as dd/MM/yyyy strings. PositionID is sent empty unless a position id is
    /// given.
    /// </summary>
    static Dictionary<string, string> Employee(string code, string position = null) => new()
    {
        ["MasterCode"] = code, ["EmployeeCode"] = "E" + code, ["EmployeeName"] = "Nhân viên " + code, ["DateOfBirthStr"] = "20/05/1990",
        ["WorkingDateStr"] = "01/02/2024", ["EmployeeGroupID"] = Group1, ["EmployeeTypeID"] = Type1, ["PositionID"] = position ?? "", ["Sex"] = "true", ["MaxdayZone"] = "3", ["Inactive"] = "false",
    };

    string CreateEmployee(string code, string[] meals = null, string position = null)
    {
        var r = PostEmployee("/m_Employee/Create", "/m_Employee/Create", Employee(code, position), meals);
        // As with plain forms, success is seen as a redirect to the employee Index.
        Assert.Equal("/m_Employee", r.RequestMessage.RequestUri.AbsolutePath);
        return EmployeeRows(code)[0].GetProperty("ID").GetString();
    }

    /// <summary>
    /// With no extra parameters the grid filters column 1 by the code. With extra parameters the
    /// column is -1, so only the extra values, such as the quick filter, narrow the 27-column grid.
    /// </summary>
    JsonElement EmployeeRows(string code, Dictionary<string, object> extra = null) => Grid("m_Employee", 27, extra == null ? 1 : -1, code, extra);

    [Fact]
    public void EmployeeCreateShowsInGridAndQuickFilter()
    {
        var code = Site.Unique("EMP");
        CreateEmployee(code, [Meal1]);
        var row = EmployeeRows(code)[0];
        Assert.Equal("Nhân viên " + code, row.GetProperty("EmployeeName").GetString());
        // The group name comes from the grid's join on Group1, not from the posted form.
        Assert.Equal("Nhóm văn phòng", row.GetProperty("EmployeeGroup").GetString());
        // The quick filter gets the lower-cased code and must still find the one row.
        Assert.Equal(1, EmployeeRows(code, new() { ["Para0"] = "quick", ["Para1"] = code.ToLower() }).GetArrayLength());
        Assert.Contains("id=\"grid\"", site.Get("/m_Employee/Index"));
    }

    [Fact]
    public void EmployeeExportHoldsTheRow()
    {
        var code = Site.Unique("EMP");
        CreateEmployee(code);
        Assert.Contains("Nhân viên " + code, Site.XlsxText(site.Export("/m_Employee/Export", Site.Grid(27, 1, code))));
    }

    [Fact]
    public void EmployeeEditStoresAvatarAndMealShifts()
    {
        var code = Site.Unique("EMP");
        var id = CreateEmployee(code, [Meal1]);
        var fields = Employee(code);
        fields["EmployeeName"] = "Đổi tên " + code;
        // Edit posts a second meal and an avatar, so both collections and the image get stored.
        var r = PostEmployee($"/m_Employee/Edit/{id}", $"/m_Employee/Edit/{id}", fields, [Meal1, Meal2], avatar: true);
        Assert.Equal("/m_Employee", r.RequestMessage.RequestUri.AbsolutePath);
        Assert.Equal("Đổi tên " + code, EmployeeRows(code)[0].GetProperty("EmployeeName").GetString());
        // The stored avatar is rendered inline as a base64 PNG data URI on the Details page.
        Assert.Contains("src=\"data:image/png;base64,", site.Get($"/m_Employee/Details/{id}"));
        var edit = site.Get($"/m_Employee/Edit/{id}");
        // The Edit page is lower-cased before matching, so the case in which the server renders
        // the Guids does not matter.
        Assert.Contains($"selected=\"selected\" value=\"{Meal1.ToLower()}\"", edit.ToLower());
        Assert.Contains($"selected=\"selected\" value=\"{Meal2.ToLower()}\"", edit.ToLower());
    }

    [Fact]
    public void EmployeeBadDateIsRefusedAndShownAgain()
    {
        var code = Site.Unique("EMP");
        var id = CreateEmployee(code);
        var fields = Employee(code);
        // An ISO-style date must be refused, because the form expects dd/MM/yyyy.
        fields["DateOfBirthStr"] = "1990-05-20";
        var page = Text(PostEmployee($"/m_Employee/Edit/{id}", $"/m_Employee/Edit/{id}", fields));
        Assert.Contains("WorkingDate/DateOfBirth phải theo format dd/MM/yyyy", page);
        // The refused form is shown again with the value the user typed.
        Assert.Contains("value=\"1990-05-20\"", page);
    }

    [Fact]
    public void EmployeeDeleteHidesTheRow()
    {
        var code = Site.Unique("EMP");
        var id = CreateEmployee(code);
        Assert.Contains(code, site.Get($"/m_Employee/Delete/{id}"));
        Assert.Equal("/m_Employee", Delete("m_Employee", id).RequestMessage.RequestUri.AbsolutePath);
        Assert.Equal(0, EmployeeRows(code).GetArrayLength());
        Assert.DoesNotContain(code, Site.XlsxText(site.Export("/m_Employee/Export", Site.Grid(27, 1, code))));
    }

    [Fact]
    public void DeleteIsRefusedWhileLinked()
    {
        // The new position is linked to the employee below, so neither row can be deleted.
        var (_, position) = Create("m_Position");
        var code = Site.Unique("EMP");
        var employee = CreateEmployee(code, [Meal1], position);
        Assert.Contains(Blocked, Text(Delete("m_Position", position)));
        // The employee has a meal shift attached, and its delete is refused with the same message.
        Assert.Contains(Blocked, Text(Delete("m_Employee", employee)));
        // The employee is still in the grid after both refusals.
        Assert.Equal(1, EmployeeRows(code).GetArrayLength());
    }

    [Fact]
    public void MemberGridShowsWardAndProfile()
    {
        // Filters column 15 of the 22-column member grid by "member1"; more than one row may
        // match, so the row is then chosen by ID.
        var rows = Grid("m_Member", 22, 15, "member1");
        var row = rows.EnumerateArray().Single(x => x.GetProperty("ID").GetString().ToUpper() == Member1);
        Assert.Equal("Phường Bến Nghé", row.GetProperty("Ward").GetString());
        Assert.Equal("PRF-MEMBER", row.GetProperty("Profile").GetString());
        // The raw grid JSON must not contain the password text.
        Assert.DoesNotContain("secret1", rows.GetRawText());   // no password is sent
        // A client that is not signed in gets the sign-in page, which has a UserName field,
        // instead of the member's details.
        var anonymous = new Site(false).Get($"/m_Member/Details/{Member1}");   // the sign-in page
        Assert.Contains("name=\"UserName\"", anonymous);
        Assert.DoesNotContain("member1@example.com", anonymous);
        Assert.Contains("id=\"grid\"", site.Get("/m_Member/Index"));
    }

    [Fact]
    public void MemberExportHoldsTheRows()
    {
        // A grid request with no filter exports every member, so both known members must appear
        // and no password may be included.
        var text = Site.XlsxText(site.Export("/m_Member/Export", Site.Grid(22)));
        Assert.Contains("member1@example.com", text);
        Assert.Contains("member2@example.com", text);
        Assert.DoesNotContain("secret1", text);
    }

    [Fact]
    public void MemberDetailsShowsCityDistrictAndWard()
    {
        var page = WebUtility.HtmlDecode(site.Get($"/m_Member/Details/{Member1}"));
        Assert.Contains("Thành phố Hồ Chí Minh", page);
        Assert.Contains("Quận 1", page);
        Assert.Contains("Phường Bến Nghé", page);
    }
}
