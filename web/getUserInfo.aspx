<%@ Page Language="C#" Inherits="getUserInfo" %>
