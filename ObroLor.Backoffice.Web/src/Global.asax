<%@ Application Inherits="ObroLor.Backoffice.Web.Global_asax" Language="C#" %>
