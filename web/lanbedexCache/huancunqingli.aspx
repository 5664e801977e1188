<%@ Page Language="C#" Inherits="huancunqingli" MasterPageFile="videoCache.master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>缓存清理设置</h3>
<p><label><input id="isAuto" type="checkbox" /> 自动清理</label></p>
<p>最小剩余空间 <input id="mininum_restSpace" size="4" />GB，最多删除空间 <input id="maxnum_deleteSpace" size="4" />GB</p>
<p>文件缓存时间 <input id="daysago_cacheTime" size="4" />天以前，命中次数小于 <input id="hitCount_lessthan" size="4" />次，<input id="days_hit0" size="4" />天内没有命中</p>
<p>清理的网站：<span id="sites"></span></p>
<p><input type="button" value="保存" onclick="save()" /></p>
<script type="text/javascript">
<%= cleanInfoStr %>
var info = JSON.parse(cleanInfoStr), keys = ["mininum_restSpace", "maxnum_deleteSpace", "daysago_cacheTime", "hitCount_lessthan", "days_hit0"];
for (var i = 0; i < keys.length; i++) document.getElementById(keys[i]).value = info[keys[i]];
document.getElementById("isAuto").checked = info.isAuto == "True" || info.isAuto == "1";
getXml("getCacheSiteInfo.aspx", function (x) {
    var s = x ? x.getElementsByTagName("cacheSite") : [], h = "";
    for (var i = 0; i < s.length; i++)
        h += "<label><input type='checkbox' name='site' value='" + esc(val(s[i], "httphost")) + "'" + (val(s[i], "isClean") == "True" || val(s[i], "isClean") == "1" ? " checked" : "") + " />" + esc(val(s[i], "siteName")) + "</label> ";
    document.getElementById("sites").innerHTML = h;
});
function save() {
    var url = "submitCleanInfo.aspx?isAuto=" + (document.getElementById("isAuto").checked ? "1" : "0"), sites = "";
    for (var i = 0; i < keys.length; i++) url += "&" + keys[i] + "=" + q(keys[i]);
    var c = document.getElementsByName("site");
    for (var i = 0; i < c.length; i++) if (c[i].checked) sites += "-" + c[i].value;
    getXml(url + "&sitesStr=" + encodeURIComponent(sites), showMsg);
}
</script>
</asp:Content>
