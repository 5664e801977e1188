<%@ Page Language="C#" Inherits="getDiskInfo" %>
