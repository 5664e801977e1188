<%@ Page Language="C#" Inherits="mv" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title>影片</title><link href="css/site.css" rel="stylesheet" type="text/css" /></head>
<body>
<%= ViewState["movieInfo"] %>
<%= ViewState["play_plot_down"] %>
<%= ViewState["sortHtml"] %>
<%= ViewState["guessHtml"] %>
<%= ViewState["classStr"] %>
<script type="text/javascript" src="js/site.js"></script>
</body>
</html>
