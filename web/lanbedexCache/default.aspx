<%@ Page Language="C#" Inherits="lanbedexCache_default" %>
<!DOCTYPE html>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=gb2312" />
<title>缓存服务器登录</title>
</head>
<body>
<form method="post" action="default.aspx">
<p>账号：<input type="text" name="txtUserName" /></p>
<p>密码：<input type="password" name="txtPassword" /></p>
<p><input type="submit" value="登录" /></p>
</form>
</body>
</html>
