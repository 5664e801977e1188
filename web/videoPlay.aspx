<%@ Page Language="C#" Inherits="video" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title>视频播放</title><link href="css/site.css" rel="stylesheet" type="text/css" /></head>
<body>
<%= ViewState["playUrl"] %>
</body>
</html>
