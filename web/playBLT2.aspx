<%@ Page Language="C#" Inherits="playBLT2" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title><%= ViewState["moviename"] %></title><link href="css/site.css" rel="stylesheet" type="text/css" /></head>
<body>
<div><%= ViewState["moviename"] %></div>
<object id="bltplayer" classid="CLSID:C3D8F2C7-A508-4724-BC3A-C247058D17EB" width="100%" height="95%"><param name="url" value="<%= ViewState["movieurl"] %>" /><param name="autostart" value="1" /></object>
</body>
</html>
