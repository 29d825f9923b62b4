<%@ Application Inherits="Melreza.WebStore.StarterSite.Example.MvcApplication" Language="C#" %>
