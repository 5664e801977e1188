<%@ Page Language="C#" Inherits="lanbedexAdmin_usersRun" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title>会员管理</title><link rel="stylesheet" href="admin.css" /><script src="admin.js" charset="utf-8"></script>
<script>
function deleteUsers() {
    var ids = checkedIDs(), m = /[?&]pageIndex=(\d+)/.exec(location.search);
    if (ids && confirm('确定删除选中的会员？')) ops('userDelete.aspx?delID=' + ids + '&pageIndex=' + (m ? m[1] : 1) + '&userLevelID=' +
        document.getElementById('ddlUserLevels').selectedIndex + '&sortID=' + document.getElementById('ddlUserInfo').selectedIndex + '&searchStr=', '110', '230');
}
</script>
</head>
<body>
<form id="form1" runat="server">
级别：<asp:DropDownList ID="ddlUserLevels" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlUserLevels_SelectedIndexChanged" />
排序：<asp:DropDownList ID="ddlUserInfo" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlUserInfo_SelectedIndexChanged" />
用户名：<asp:TextBox ID="txtUserName" runat="server" />
<asp:Button ID="Button1" runat="server" Text="搜索" OnClick="Button1_Click" />
<input type="button" value="删除选中" onclick="deleteUsers()" />
<%= ViewState["users"] %>
<div class="quotes"><asp:Literal ID="Literal1" runat="server" /></div>
</form>
</body>
</html>
