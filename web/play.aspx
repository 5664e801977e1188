<%@ Page Language="C#" Inherits="play" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title><%= ViewState["title"] %></title><link href="css/site.css" rel="stylesheet" type="text/css" /></head>
<body>
<%= ViewState["bofang"] %>
</body>
</html>
