/*
 * Exercises sign-in, sign-out and site switching end to end through Site, a helper that issues
 * GET, form and JSON requests and returns page text or responses. Tests that need a signed-in page
 * use new Site(), while tests that post the login form themselves use new Site(false). Each
 * assertion checks decoded HTML or a JSON Message field for the expected content.
 */
using System.Net;
using Xunit;

namespace WebsiteProject.Tests;

public class AccountTests
{
    /// <summary>
    /// A site id that the admin account owns, so ChangeSite accepts it.
    /// </summary>
    const string Site2 = "6f1b2c3d-0000-4000-8000-000000000002";

    [Fact]
    public void SignInShowsTheShellWithTheMenu()
    {
        var page = WebUtility.HtmlDecode(new Site().Get("/"));
        Assert.Contains("Xin chào, admin", page);
        Assert.Contains("href=\"/m_Zone/Index\"", page);
        Assert.Contains("Báo cáo", page);
        Assert.Contains("Khu vui chơi Sài Gòn", page);
    }

    [Fact]
    public void WrongPasswordAndEmptyFieldsAreRefused()
    {
        var site = new Site(false);
        // Both the request path and the referring page are the login page, and the admin user is
        // sent with a wrong password.
        var wrong = WebUtility.HtmlDecode(Site.Body(site.PostForm("/Account/Login", "/Account/Login", new() { ["UserName"] = "admin", ["Password"] = "admin" })));
        Assert.Contains("Tên đăng nhập hoặc mật khẩu không đúng.", wrong);
        var empty = WebUtility.HtmlDecode(Site.Body(site.PostForm("/Account/Login", "/Account/Login", new() { ["UserName"] = "", ["Password"] = "" })));
        Assert.Contains("Bạn chưa nhập mật khẩu.", empty);
        // After both refused posts, a protected page still shows the login form, which proves that
        // no session was started.
        Assert.Contains("name=\"UserName\"", site.Get("/m_Zone/Index"));
    }

    [Fact]
    public void ChangeSiteAcceptsOwnSitesOnly()
    {
        var site = new Site();
        Assert.Equal("1", site.PostJson("/MultiSite/ChangeSite", new { id = Site2 }).GetProperty("Message").GetString());
        Assert.Contains($"value=\"{Site2}\" selected", site.Get("/"));
        // Message is "1" when the change is accepted and "0" when it is refused, whether the id is
        // an unknown Guid or is not a Guid at all.
        Assert.Equal("0", site.PostJson("/MultiSite/ChangeSite", new { id = Guid.NewGuid() }).GetProperty("Message").GetString());
        Assert.Equal("0", site.PostJson("/MultiSite/ChangeSite", new { id = "x" }).GetProperty("Message").GetString());
    }

    [Fact]
    public void SignInGoesBackToThePageItWasSentFrom()
    {
        var site = new Site(false);
        var r = site.PostForm("/m_Zone/Index", "/Account/Login?returnUrl=%2Fm_Zone%2FIndex", new() { ["UserName"] = "admin", ["Password"] = "Admin@123" });
        // The final request URI after the redirects is the page named in returnUrl, not the site
        // root.
        Assert.Equal("/m_Zone/Index", r.RequestMessage.RequestUri.AbsolutePath);
    }

    [Fact]
    public void SignOutEndsTheSession()
    {
        var site = new Site();
        site.Get("/Account/Logout");
        Assert.Contains("name=\"UserName\"", site.Get("/"));
    }
}
