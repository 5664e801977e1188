<%@ Page Language="C#" Inherits="lanbedexCache_ckplay" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title>播放</title></head>
<body>
<video src="<%= ViewState["url"] %>" controls autoplay width="640"></video>
<p><a href="<%= ViewState["url"] %>"><%= ViewState["url"] %></a></p>
</body>
</html>
