/*
 * Names four alert levels as string constants, so callers share one spelling of each.
 */
namespace WebsiteProject.Helper
{
    public static class AlertStyles
    {
        public const string Success = "success";
        public const string Information = "info";
        public const string Warning = "warning";
        public const string Danger = "danger";
    }
}
