<%@ Page Language="C#" Inherits="ServerConfigPage" MasterPageFile="videoCache.master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>缓存磁盘</h3>
<table><thead><tr><th>磁盘</th><th>类型</th><th>已用%</th><th>已用</th><th>剩余</th><th>大小</th><th>缓存</th></tr></thead><tbody id="disks"></tbody></table>
<h3>网卡</h3>
<table><thead><tr><th>名称</th><th>IP</th><th>掩码</th><th>网关</th><th>DNS</th><th>用途</th><th></th></tr></thead><tbody id="cards"></tbody></table>
<script type="text/javascript">
function diskButton(type, text) {
    return function (r) { return "<input type='button' value='" + text + "' onclick=\"setDisk(" + type + ",'" + esc(val(r, "diskName")) + "')\" />"; };
}
function loadDisks() {
    getXml("getDiskInfo2.aspx", function (x) {
        var f = ["diskName", "diskIDStr", "usePercent", "useSpace", "freeSpace", "diskSize"];
        document.getElementById("disks").innerHTML = rowsHtml(x, "diskInfo", f.concat([diskButton(0, "取消")]))
            + rowsHtml(x, "diskInfo_", f.concat([diskButton(1, "设置")]))
            + rowsHtml(x, "diskInfo_error", ["diskName", function () { return "不存在"; }, "", "", "", "", diskButton(0, "取消")]);
    });
}
function setDisk(type, name) {
    getXml("getDB_updateDiskInfo.aspx?updateType=" + type + "&diskName=" + encodeURIComponent(name), function (x) {
        alert(val(x, "msg") == "1" ? "设置成功！" : "设置失败！"); loadDisks();
    });
}
var roles = [[-1, "不使用"], [0, "内网"], [1, "外网"]];
function roleSelect(r) {
    var t = val(r, "type") || "-1", h = "<select id='type_" + esc(val(r, "id")) + "'>";
    for (var i = 0; i < roles.length; i++) h += "<option value='" + roles[i][0] + "'" + (t == roles[i][0] ? " selected" : "") + ">" + roles[i][1] + "</option>";
    return h + "</select>";
}
function ipInput(r) { return "<input id='ip_" + esc(val(r, "id")) + "' value='" + esc(val(r, "ip")) + "' />"; }
function saveButton(r) { return "<input type='button' value='保存' onclick=\"saveCard('" + esc(val(r, "id")) + "')\" />"; }
function loadCards() {
    getXml("getDB_getNetCardInfo2.aspx", function (x) {
        var f = ["name", ipInput, "subnetMask", "defaultGateway", "dns", roleSelect, saveButton];
        document.getElementById("cards").innerHTML = rowsHtml(x, "netCard", f) + rowsHtml(x, "netCard_", f);
    });
}
function saveCard(id) {
    getXml("getDB_updateNetWorkCardInfo.aspx?cardID=" + encodeURIComponent(id) + "&type=" + q("type_" + id) + "&ip=" + q("ip_" + id), function (x) { showMsg(x); loadCards(); });
}
loadDisks(); loadCards();
</script>
</asp:Content>
