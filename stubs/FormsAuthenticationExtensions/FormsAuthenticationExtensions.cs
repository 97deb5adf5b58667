// Stand-in for the FormsAuthenticationExtensions library (not served by any registry here): only the
// two calls the site makes. The name/value pairs travel in the forms ticket's UserData, URL-encoded.
using System;
using System.Collections.Specialized;
using System.Web;
using System.Web.Security;

namespace FormsAuthenticationExtensions
{
    public static class FormsAuthenticationExtensions
    {
        /// <summary>Issues the forms cookie for userName with userData stored in the ticket.</summary>
        public static void SetAuthCookie(this FormsAuthentication formsAuthentication, string userName, bool createPersistentCookie, NameValueCollection userData)
        {
            var cookie = FormsAuthentication.GetAuthCookie(userName, createPersistentCookie);
            var old = FormsAuthentication.Decrypt(cookie.Value);
            var data = HttpUtility.ParseQueryString("");
            data.Add(userData);
            var ticket = new FormsAuthenticationTicket(old.Version, old.Name, old.IssueDate, old.Expiration, old.IsPersistent, data.ToString(), old.CookiePath);
            cookie.Value = FormsAuthentication.Encrypt(ticket);
            HttpContext.Current.Response.Cookies.Add(cookie);
        }
    }

    public static class FormsAuthenticationTicketExtensions
    {
        /// <summary>The name/value pairs that SetAuthCookie stored in the ticket.</summary>
        public static NameValueCollection GetStructuredUserData(this FormsAuthenticationTicket ticket)
        {
            return HttpUtility.ParseQueryString(ticket.UserData ?? "");
        }
    }
}
