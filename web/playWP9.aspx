<%@ Page Language="C#" Inherits="playWP9" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title><%= ViewState["moviename"] %></title><link href="css/site.css" rel="stylesheet" type="text/css" /></head>
<body>
<div><%= ViewState["moviename"] %></div>
<object id="player" classid="clsid:6BF52A52-394A-11d3-B153-00C04F79FAA6" width="100%" height="95%"><param name="url" value="<%= ViewState["movieurl"] %>" /><param name="autostart" value="1" /></object>
</body>
</html>
