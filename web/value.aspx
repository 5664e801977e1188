<%@ Page Language="C#" Inherits="value" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title><%= moviename %></title><link href="css/site.css" rel="stylesheet" type="text/css" /></head>
<body>
<%= moviename %>：<a href="play.aspx?url=<%= Server.UrlEncode(movieurl) %>&name=<%= Server.UrlEncode(moviename) %>&b=blt">宝丽通</a>
<a href="play.aspx?url=<%= Server.UrlEncode(movieurl) %>&name=<%= Server.UrlEncode(moviename) %>&b=bf">暴风影音</a>
<a href="play.aspx?url=<%= Server.UrlEncode(movieurl) %>&name=<%= Server.UrlEncode(moviename) %>&b=bf2009">暴风影音2009</a>
<a href="play.aspx?url=<%= Server.UrlEncode(movieurl) %>&name=<%= Server.UrlEncode(moviename) %>&b=real">real</a>
</body>
</html>
