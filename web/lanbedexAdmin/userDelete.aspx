<%@ Page Language="C#" Inherits="lanbedexAdmin_userDelete" %>
<html>
<head><title>删除</title><script src="admin.js"></script></head>
<body>
<p><%= ViewState["delInfo"] %></p>
<script>setTimeout(function () { <%= ViewState["jsStr"] %> }, 1000);</script>
</body>
</html>
