<%@ Application Codebehind="Global.asax.cs" Inherits="WebsiteProject.MvcApplication" Language="C#" %>
