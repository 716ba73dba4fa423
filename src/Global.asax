<%@ Application Inherits="NorbeRio.WebUI.MvcApplication" Language="C#" %>
