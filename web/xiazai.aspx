<%@ Page Language="C#" Inherits="xiazai" %>
