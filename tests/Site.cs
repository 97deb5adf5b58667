/*
 * Wraps one HttpClient for each instance around the running site: it keeps cookies, follows
 * redirects and, by default, signs in as the admin user. Tests use Get, PostForm and PostJson for
 * pages, form posts and grid data, Grid to build DataTables request bodies, and Export with
 * XlsxText to fetch and read xlsx downloads. PostForm always loads the form page first to lift its
 * anti-forgery token, so that page must answer 200. Every call except Status throws on failure,
 * with the status and up to 3000 characters of the body.
 */
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace WebsiteProject.Tests;

/// <summary>An HTTP client of the running site, signed in as the seeded admin (see README).</summary>
public class Site
{
    public const string Base = "http://127.0.0.1:8080";
    public readonly HttpClient Http;

    public Site(bool signIn = true)
    {
        // The cookie container keeps the sign-in cookie for later calls. Following redirects lets
        // callers read the final path from RequestMessage.
        Http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = true })
        { BaseAddress = new Uri(Base), Timeout = TimeSpan.FromMinutes(5) };
        if (signIn)
        {
            var r = PostForm("/Account/Login", "/Account/Login", new() { ["UserName"] = "admin", ["Password"] = "Admin@123" });
            // A failed sign-in lands back on the login page, so the final path is the check.
            if (r.RequestMessage.RequestUri.AbsolutePath.StartsWith("/Account/Login")) throw new Exception("sign-in failed");
        }
    }

    /// <summary>
    /// Adds the first eight hex characters of a new GUID: Unique("S") gives S plus eight
    /// characters, nine in all.
    /// </summary>
    public static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N")[..8];

    public string Get(string url, HttpStatusCode expect = HttpStatusCode.OK)
    {
        var r = Http.GetAsync(url).Result;
        var body = r.Content.ReadAsStringAsync().Result;
        // If the body has no body tag, IndexOf returns -1 and Max keeps the whole body.
        var shown = body[Math.Max(0, body.IndexOf("<body"))..];   // an error page's message, not its style sheet
        if (r.StatusCode != expect) throw new Exception($"GET {url}: {(int)r.StatusCode}\n{shown[..Math.Min(shown.Length, 3000)]}");
        return body;
    }

    /// <summary>
    /// Never throws on a status, for tests that expect 400 or 404.
    /// </summary>
    public HttpStatusCode Status(string url) => Http.GetAsync(url).Result.StatusCode;

    /// <summary>Posts a form as the browser would, with the anti-forgery token of the page at formUrl.</summary>
    public HttpResponseMessage PostForm(string formUrl, string action, Dictionary<string, string> fields, IEnumerable<KeyValuePair<string, string>> more = null)
    {
        var page = Get(formUrl);
        var token = Regex.Match(page, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
        // The token goes after the caller's fields. more carries repeated keys that a dictionary
        // cannot hold, such as two ezWeekend values.
        var all = new List<KeyValuePair<string, string>>(fields) { new("__RequestVerificationToken", token) };
        if (more != null) all.AddRange(more);
        return Http.PostAsync(action, new FormUrlEncodedContent(all)).Result;
    }

    public static string Body(HttpResponseMessage r) => r.Content.ReadAsStringAsync().Result;

    public JsonElement PostJson(string url, object body)
    {
        var r = Http.PostAsync(url, new StringContent(JsonSerializer.Serialize(body), Encoding.UTF8, "application/json")).Result;
        var text = Body(r);
        if (!r.IsSuccessStatusCode) throw new Exception($"POST {url}: {(int)r.StatusCode}\n{text[..Math.Min(text.Length, 3000)]}");
        // Throws on any non-success status before parsing, so callers always get the JSON root of
        // a successful answer.
        return JsonDocument.Parse(text).RootElement;
    }

    /// <summary>A DataTables request of n columns, the given column searched for a value.</summary>
    public static Dictionary<string, object> Grid(int n, int column = -1, string value = "", string sortBy = null, Dictionary<string, object> extra = null)
    {
        // Column 0 is bound to ID, column 1 to sortBy when it is given, and the rest to c1, c2,
        // and so on. Only the column at index column gets the search value, so -1 searches none.
        var columns = Enumerable.Range(0, n).Select(i => new Dictionary<string, object>
        {
            ["data"] = i == 0 ? "ID" : (i == 1 && sortBy != null ? sortBy : "c" + i), ["name"] = "", ["searchable"] = true, ["orderable"] = true,
            ["search"] = new Dictionary<string, object> { ["value"] = i == column ? value : "", ["regex"] = false }
        }).ToList();
        // Sorted ascending on column 1, starting at the first row and returning at most 100.
        var d = new Dictionary<string, object>
        {
            ["draw"] = 1, ["columns"] = columns, ["order"] = new[] { new Dictionary<string, object> { ["column"] = 1, ["dir"] = "asc" } },
            ["start"] = 0, ["length"] = 100, ["search"] = new Dictionary<string, object> { ["value"] = "", ["regex"] = false }
        };
        // extra overrides or adds top-level keys such as Para0, length or order.
        foreach (var kv in extra ?? new()) d[kv.Key] = kv.Value;
        return d;
    }

    /// <summary>The text of every cell of an xlsx file (shared strings and inline values).</summary>
    public static string XlsxText(byte[] xlsx)
    {
        using var zip = new ZipArchive(new MemoryStream(xlsx));
        var sb = new StringBuilder();
        // Reads only the shared strings and worksheet parts and joins their raw XML. Callers can
        // therefore match markup such as row or v elements as well as cell text.
        foreach (var e in zip.Entries.Where(e => e.FullName.StartsWith("xl/sharedStrings") || e.FullName.StartsWith("xl/worksheets/")))
            sb.Append(new StreamReader(e.Open()).ReadToEnd());
        return WebUtility.HtmlDecode(sb.ToString());
    }

    public byte[] Export(string url, object gridRequest)
    {
        // The grid request travels as URL-escaped JSON in the data query parameter.
        var r = Http.GetAsync(url + "?data=" + Uri.EscapeDataString(JsonSerializer.Serialize(gridRequest, new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))).Result;
        if (!r.IsSuccessStatusCode) throw new Exception($"export {url}: {(int)r.StatusCode} {Body(r)[..Math.Min(Body(r).Length, 3000)]}");
        return r.Content.ReadAsByteArrayAsync().Result;
    }
}
