/*
 * Fills the filter form of four report controllers and checks the filter lists, the on-screen
 * totals, the Excel download and the messages for missing or malformed dates. Post sends every
 * filter field, empty by default, and lets a test override single fields. The submit text picks
 * between viewing on screen and downloading Excel. Every expected figure comes from rows seeded
 * for one day, so the from and to dates are the same.
 */
using System.Net;
using Xunit;

namespace WebsiteProject.Tests;

/// <summary>The four revenue reports over the booking, invoice and session rows seeded for 05/03/2024
/// (site HCM01, the current site after sign-in; rows of 06/03 and of site HN01 must stay out).</summary>
public class ReportTests
{
    readonly Site site = new();

    /// <summary>
    /// Every filter key is always sent, even empty, so each controller receives its full filter
    /// set; keys in filters replace the defaults.
    /// </summary>
    HttpResponseMessage Post(string controller, string submit, string from, string to, Dictionary<string, string> filters = null)
    {
        var fields = new Dictionary<string, string>
        {
            ["submit"] = submit, ["fromdate"] = from, ["todate"] = to, ["Cashier"] = "", ["Chanel"] = "",
            ["ProfileCode"] = "", ["ProfileName"] = "", ["taxNo"] = "", ["BookingStatus"] = ""
        };
        foreach (var kv in filters ?? new()) fields[kv.Key] = kv.Value;
        return site.PostForm($"/{controller}/Index", $"/{controller}/Index", fields);
    }

    static string Text(HttpResponseMessage r) => WebUtility.HtmlDecode(Site.Body(r));

    /// <summary>
    /// Each filter page must hold its two expected fragments (a select name or option values) and
    /// the todate field.
    /// </summary>
    [Theory]
    [InlineData("rptRevByDetail", "name=\"Chanel\"", "<option value=\"admin\">")]
    [InlineData("rptRevSum", "name=\"Chanel\"", "<option value=\"admin\">")]
    [InlineData("rptRevBySession", "name=\"Cashier\"", "<option value=\"admin\">")]
    [InlineData("rptSumBookingB2B", "<option value=\"RPT-B2B01\">", "<option value=\"CONFIRMED\">")]
    public void FilterPage_ShowsLists(string controller, string list1, string list2)
    {
        var page = site.Get($"/{controller}/Index");
        Assert.Contains(list1, page);
        Assert.Contains(list2, page);
        Assert.Contains("name=\"todate\"", page);
    }

    /// <summary>
    /// Figures are matched as the rendered HTML, with thousands separators. In the rptRevSum row, 5
    /// at 100,000 gives 500,000. In the session row, 500,000 less 20,000 is 480,000, and in the B2B
    /// row 350,000 less 200,000 is 150,000.
    /// </summary>
    [Theory]
    [InlineData("rptRevByDetail", "<th>5</th><th></th><th>500,000</th>")]
    [InlineData("rptRevSum", "<td>RPT-SV01</td><td>Vé người lớn</td><td>100,000</td><td>5</td><td>500,000</td>")]
    [InlineData("rptRevBySession", "<td>2</td><td>500,000</td><td>20,000</td><td>480,000</td>")]
    [InlineData("rptSumBookingB2B", "<td>0312345678</td><td>2</td><td>350,000</td><td>200,000</td><td>150,000</td>")]
    public void Report_OnScreen_SumsTheDaysRows(string controller, string expected)
    {
        Assert.Contains(expected, Text(Post(controller, "Xem báo cáo", "05/03/2024", "05/03/2024")));
    }

    /// <summary>
    /// The download name is read from Content-Disposition. Sheet numbers are plain cell values
    /// without separators, e.g. &lt;v&gt;500000&lt;/v&gt; where the screen shows 500,000.
    /// </summary>
    [Theory]
    [InlineData("rptRevByDetail", "ExportRptRevByDetail.xlsx", "RPT-INV02", "<v>200000</v>")]
    [InlineData("rptRevSum", "ExportRptRevSum.xlsx", "<v>5</v>", "<v>500000</v>")]
    [InlineData("rptRevBySession", "ExportRptRevBySession.xlsx", "<v>2</v>", "<v>480000</v>")]
    [InlineData("rptSumBookingB2B", "ExportRptBookingSummaryRevenue.xlsx", "RPT-B2B01", "<v>350000</v>")]
    public void Report_Excel_HoldsTheRows(string controller, string fileName, string value1, string value2)
    {
        var r = Post(controller, "Xuất Excel", "05/03/2024", "05/03/2024");
        Assert.Equal(fileName, r.Content.Headers.ContentDisposition?.FileName);
        // The response is read synchronously with .Result, since these tests are not async.
        var text = Site.XlsxText(r.Content.ReadAsByteArrayAsync().Result);
        Assert.Contains(value1, text);
        Assert.Contains(value2, text);
    }

    [Theory]
    [InlineData("rptRevByDetail")]
    [InlineData("rptRevSum")]
    [InlineData("rptRevBySession")]
    [InlineData("rptSumBookingB2B")]
    public void Report_EmptyOrBadDate_ShowsMessage(string controller)
    {
        // An empty from date must give the required-fields message and no result table.
        var empty = Text(Post(controller, "Xem báo cáo", "", "05/03/2024"));
        Assert.Contains("Bạn cần nhập đầy đủ các thông tin bắt buộc", empty);
        Assert.DoesNotContain("<table id=\"result\"", empty);
        // A from date not in dd/MM/yyyy format must give the error message and also no result
        // table.
        var bad = Text(Post(controller, "Xem báo cáo", "2024-03-05", "05/03/2024"));
        Assert.Contains("Có lỗi xảy ra. Hãy thử lại.", bad);
        Assert.DoesNotContain("<table id=\"result\"", bad);
    }
}
