<%@ Page Language="C#" Inherits="lanbedexAdmin_ipAreaEdit" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title>IP段设置</title></head>
<body>
<form id="form1" runat="server"><a href="ipAreasRun.aspx">返回</a></form>
</body>
</html>
