<%@ Application Language="C#" Inherits="KsiegaGosci.Global" %>
