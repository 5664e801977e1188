<%@ Page Language="C#" Inherits="a" %>
