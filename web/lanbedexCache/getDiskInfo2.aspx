<%@ Page Language="C#" Inherits="getDiskInfo2" %>
