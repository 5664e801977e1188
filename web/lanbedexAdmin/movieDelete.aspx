<%@ Page Language="C#" Inherits="lanbedexAdmin_movieDelete" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title>删除</title><script src="admin.js" charset="utf-8"></script></head>
<body>
<p><%= ViewState["delInfo"] %></p>
<script>setTimeout(function () { <%= ViewState["jsStr"] %> }, 1000);</script>
</body>
</html>
