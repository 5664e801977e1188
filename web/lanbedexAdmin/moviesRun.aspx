<%@ Page Language="C#" Inherits="lanbedexAdmin_moviesRun" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title>影片管理</title><link rel="stylesheet" href="admin.css" /><script src="admin.js" charset="utf-8"></script>
<script>
function listArgs() {
    var m = /[?&]pageIndex=(\d+)/.exec(location.search);
    return '&pageIndex=' + (m ? m[1] : 1) + '&movieClassID=' + document.getElementById('ddlMovieClass').selectedIndex +
        '&movieInfoIndex=' + document.getElementById('ddlMovieInfo').selectedIndex + '&searchStr=' + document.getElementById('txtMovieInfo').value.replace(/%/g, '%25').replace(/&/g, '%26').replace(/#/g, '%23').replace(/\+/g, '%2B');
}
function editMovies() { var ids = checkedIDs(); if (ids) ops('movieEdit.aspx?editID=' + ids + listArgs(), '260', '360'); }
function deleteMovies() { var ids = checkedIDs(); if (ids && confirm('确定删除选中的影片？')) ops('movieDelete.aspx?delID=' + ids + listArgs(), '110', '230'); }
</script>
</head>
<body>
<form id="form1" runat="server">
类别：<asp:DropDownList ID="ddlMovieClass" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlMovieClass_SelectedIndexChanged" />
排序：<asp:DropDownList ID="ddlMovieInfo" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlMovieInfo_SelectedIndexChanged" />
影片名：<asp:TextBox ID="txtMovieInfo" runat="server" />
<asp:Button ID="btnSearchMovies" runat="server" Text="搜索" OnClick="btnSearchMovies_Click" />
<input type="button" value="修改选中" onclick="editMovies()" />
<input type="button" value="删除选中" onclick="deleteMovies()" />
<%= ViewState["movies"] %>
<div class="quotes"><asp:Literal ID="Literal1" runat="server" /></div>
</form>
</body>
</html>
