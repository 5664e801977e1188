<%@ Page Language="C#" Inherits="Expired" %>
