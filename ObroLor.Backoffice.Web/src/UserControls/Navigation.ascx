<%@ Control Language="C#" Inherits="ObroLor.Backoffice.Web.UserControls.Navigation" %>
