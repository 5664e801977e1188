<%@ Page Language="C#" Inherits="playOnLine" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title></title><link href="css/site.css" rel="stylesheet" type="text/css" /></head>
<body>
<form id="form1" runat="server">

</form>
</body>
</html>
