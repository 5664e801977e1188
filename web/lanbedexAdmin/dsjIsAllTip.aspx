<%@ Page Language="C#" Inherits="lanbedexAdmin_dsjIsAllTip" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title>电视剧全集</title></head>
<body>
<form id="form1" runat="server"></form>
</body>
</html>
