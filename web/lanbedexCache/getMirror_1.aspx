<%@ Page Language="C#" Inherits="getMirror_1" %>
