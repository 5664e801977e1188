<%@ Page Language="C#" Inherits="BLTLB2" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title>在线播放</title><link href="css/site.css" rel="stylesheet" type="text/css" /></head>
<body>
<%= ViewState["bfHtml"] %>
</body>
</html>
