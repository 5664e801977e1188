<%@ Page Language="C#" Inherits="m_mv" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><meta name="viewport" content="width=device-width, initial-scale=1" /><title><%= ViewState["netBarName"] %></title><link rel="stylesheet" href="m.css" /></head>
<body>
<div class="top"><a href="default.aspx">首页</a><a href="mvList.aspx">片库</a><a href="album.aspx">专辑</a><a href="sou.aspx">搜索</a></div>
<div class="gg"><%= ViewState["gg"] %></div>
<div class="mv"><%= ViewState["movieInfo"] %></div>
<h2 style="clear:both">播放</h2>
<div class="jishu"><%= ViewState["jishu"] %></div>
<h2>简介</h2>
<p style="margin:8px"><%= ViewState["jianjie"] %></p>
</body>
</html>
