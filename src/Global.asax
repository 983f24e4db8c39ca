<%@ Application Codebehind="Global.asax.cs" Inherits="ZenbeRia.WebApiApplication" Language="C#" %>
