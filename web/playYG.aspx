<%@ Page Language="C#" Inherits="playYG" %>
