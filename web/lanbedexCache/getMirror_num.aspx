<%@ Page Language="C#" Inherits="getMirror_num" %>
