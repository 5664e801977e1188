<%@ Page Language="C#" Inherits="ceshi" %>
<html><body></body></html>
