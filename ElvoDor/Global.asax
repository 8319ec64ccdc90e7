<%@ Application Inherits="ElvoDor.MvcApplication" Language="C#" %>
