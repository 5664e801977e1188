<%@ Page Language="C#" Inherits="m_mPlay" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><meta name="viewport" content="width=device-width, initial-scale=1" /><title>播放</title></head>
<body style="margin:0;background:#000">
<%= ViewState["playStr"] %>
</body>
</html>
