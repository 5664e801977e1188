<%@ Page Language="C#" Inherits="wangzhanshezhi" MasterPageFile="videoCache.master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>缓存网站</h3>
<table><thead><tr><th>网站</th><th>域名</th><th>查看命中</th><th>客户端下载</th><th>最少缓存</th></tr></thead><tbody id="sites"></tbody></table>
<input type="button" value="保存" onclick="save()" />
<script type="text/javascript">
function box(tag) {
    return function (r) { var v = val(r, tag); return "<input type='checkbox' class='" + tag + "' value='" + esc(val(r, "id")) + "'" + (v == "True" || v == "1" ? " checked" : "") + " />"; };
}
getXml("getCacheSiteInfo.aspx", function (x) { fillTable("sites", x, "cacheSite", ["siteName", "httphost", box("isOpenHit"), box("isOpenDownLoad"), "cacheTheMiniNum"]); });
function save() {
    var hit = document.getElementsByClassName("isOpenHit"), down = document.getElementsByClassName("isOpenDownLoad"), s = "";
    for (var i = 0; i < hit.length; i++) s += hit[i].value + "-" + (hit[i].checked ? 1 : 0) + "-" + (down[i].checked ? 1 : 0) + "|";
    getXml("getDB_updateCacheSite.aspx?setSiteStr=" + s, showMsg);
}
</script>
</asp:Content>
