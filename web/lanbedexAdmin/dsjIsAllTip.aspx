<%@ Page Language="C#" Inherits="lanbedexAdmin_dsjIsAllTip" %>
<html>
<head><title>电视剧全集</title></head>
<body>
<form id="form1" runat="server"></form>
</body>
</html>
