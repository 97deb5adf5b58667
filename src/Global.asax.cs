using System.Data.Entity;
using System.Web;
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Routing;
using Hangfire;
using WebsiteProject.Models;

namespace WebsiteProject
{
    public class MvcApplication : HttpApplication
    {
        private static BackgroundJobServer backgroundJobServer;

        protected void Application_Start()
        {
            // The database exists already: EF must neither create nor check it.
            Database.SetInitializer<ezTicketEntities>(null);

            System.Web.Http.GlobalConfiguration.Configure(config =>
                config.Routes.MapHttpRoute("DefaultApi", "api/{controller}/{id}", new { id = RouteParameter.Optional }));

            RouteTable.Routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            RouteTable.Routes.MapRoute("Default", "{controller}/{action}/{id}",
                new { controller = "Account", action = "Index", id = UrlParameter.Optional });

            // Background jobs (the sync runs) are kept in memory and run in this process.
            Hangfire.GlobalConfiguration.Configuration.UseInMemoryStorage();
            backgroundJobServer = new BackgroundJobServer();
        }

        protected void Application_End()
        {
            backgroundJobServer?.Dispose();
        }
    }
}
