<%@ Page Language="C#" Inherits="xitonggongju" MasterPageFile="videoCache.master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>修改密码</h3>
旧密码 <input id="oldPwd" type="password" /> 新密码 <input id="newPwd" type="password" /> <input type="button" value="修改" onclick="getXml('getDB_updatePwd.aspx?oldPwd=' + q('oldPwd') + '&newPwd=' + q('newPwd'), showMsg)" />
<h3>数据库</h3>
<input type="button" value="备份" onclick="getXml('getDB_backup.aspx?backup=1', showMsg)" /> <input type="button" value="恢复" onclick="if (confirm('恢复数据库？')) getXml('getDB_backup.aspx?backup=0', showMsg)" />
<h3>服务器</h3>
<input type="button" value="重启" onclick="if (confirm('重启服务器？')) getXml('getDB_reStartPC.aspx?bRestart=1', showMsg)" /> <input type="button" value="关机" onclick="if (confirm('关闭服务器？')) getXml('getDB_reStartPC.aspx?bRestart=0', showMsg)" />
<h3>操作日志</h3>
管理员 <input id="adminName" size="8" /> IP <input id="runIP" size="12" /> 类型 <select id="adminLogType"><option value="-1">全部</option><option value="0">登录</option><option value="1">管理</option><option value="2">缓存</option><option value="3">修改密码</option><option value="4">重启</option><option value="5">关机</option><option value="6">删除日志</option><option value="7">网卡</option><option value="8">磁盘</option><option value="9">网站</option></select>
日期 <input id="runTime" type="date" /> 内容 <input id="runInfo" size="10" /> <input type="button" value="查询" onclick="loadLog(1)" />
<table><thead><tr><th></th><th>管理员</th><th>IP</th><th>类型</th><th>内容</th><th>时间</th></tr></thead><tbody id="log"></tbody></table>
<div id="logPager"></div>
<input type="button" value="删除选中" onclick="del(false)" /> <input type="button" value="删除全部" onclick="if (confirm('删除全部日志？')) del(true)" />
<script type="text/javascript">
function pick(r) { return "<input type='checkbox' name='logId' value='" + esc(val(r, "id")) + "' />"; }
function loadLog(p) {
    getXml("getDB_getAdminLog.aspx?showNum=15&pageNum=" + p + "&adminName=" + q("adminName") + "&runIP=" + q("runIP") + "&adminLogType=" + q("adminLogType") + "&runTime=" + q("runTime") + "&runInfo=" + q("runInfo"), function (x) {
        fillTable("log", x, "result", [pick, "adminName", "runIP", "runType", "runInfo", "runTime"]);
        pager("logPager", x, p, 15, loadLog);
    });
}
function del(all) {
    var c = document.getElementsByName("logId"), ids = "";
    for (var i = 0; i < c.length; i++) if (c[i].checked) ids += c[i].value + ",";
    getXml("getDB_deleteAdminLog.aspx?ids=" + (all ? "0" : ids), function (x) { showMsg(x); loadLog(1); });
}
loadLog(1);
</script>
</asp:Content>
