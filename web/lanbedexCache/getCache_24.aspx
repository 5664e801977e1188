<%@ Page Language="C#" Inherits="getCache_24" %>
