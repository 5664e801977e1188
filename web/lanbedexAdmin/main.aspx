<%@ Page Language="C#" Inherits="lanbedexAdmin_main" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title>后台管理</title><link rel="stylesheet" href="admin.css" /></head>
<body style="margin:0">
<table width="100%" height="100%" cellspacing="0" cellpadding="8">
<tr><td valign="top" width="140" style="background:#E3EBF5;line-height:24px">
<b>后台管理</b><br />
<a href="right.aspx" target="right">系统信息</a><br />
<a href="adminRun.aspx" target="right">管理员设置</a><br />
<a href="moviesRun.aspx" target="right">影片管理</a><br />
<a href="dsjIsAll.aspx" target="right">电视剧全集</a><br />
<a href="movieEditWithClass.aspx" target="right">按类别设置级别</a><br />
<a href="usersRun.aspx" target="right">会员管理</a><br />
<a href="userLevelsRun.aspx" target="right">会员级别</a><br />
<a href="usersOnLine.aspx" target="right">在线用户</a><br />
<a href="ipAreasRun.aspx" target="right">IP段设置</a><br />
<a href="login.aspx" target="_top">退出</a>
</td><td valign="top"><iframe name="right" src="right.aspx" width="100%" height="600" frameborder="0"></iframe></td></tr>
</table>
</body>
</html>
