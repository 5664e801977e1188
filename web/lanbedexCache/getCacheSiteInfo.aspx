<%@ Page Language="C#" Inherits="getCacheSiteInfo" %>
