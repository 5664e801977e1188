<%@ Page Language="C#" Inherits="DataAnalysisPage" MasterPageFile="videoCache.master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
日期 <input id="searchDate" type="date" /> <input type="button" value="查询" onclick="load()" /> (空为最近24小时)
<h3>每小时流量</h3>
<table><thead><tr><th>小时</th><th>上行</th><th>下行</th></tr></thead><tbody id="runDate"></tbody></table>
<h3>总流量与视频流量</h3>
<table><thead><tr><th>小时</th><th>总流量</th></tr></thead><tbody id="compareAll"></tbody></table>
<table><thead><tr><th>小时</th><th>视频流量</th></tr></thead><tbody id="compareVideo"></tbody></table>
<h3>镜像流量</h3>
<table><thead><tr><th>小时</th><th>流量</th></tr></thead><tbody id="mirrorNum"></tbody></table>
<h3>最近24小时缓存文件数 / 命中数</h3>
<table><thead><tr><th>小时</th><th>缓存文件</th></tr></thead><tbody id="cache24"></tbody></table>
<table><thead><tr><th>小时</th><th>命中</th></tr></thead><tbody id="hit24"></tbody></table>
<h3>命中率分析</h3>
<table><thead><tr><th>文件数</th><th>总命中</th><th>最高命中</th><th>平均命中</th></tr></thead><tbody id="hitAll"></tbody></table>
<table><thead><tr><th>命中0次</th><th>1~5次</th><th>6~10次</th><th>11~20次</th><th>20次以上</th></tr></thead><tbody><tr id="fileHit"></tr></tbody></table>
<table><thead><tr><th>网站</th><th>平均命中</th></tr></thead><tbody id="siteAvg"></tbody></table>
<table><thead><tr><th>网站</th><th>总命中</th></tr></thead><tbody id="siteHit"></tbody></table>
<table><thead><tr><th>网站</th><th>文件数</th></tr></thead><tbody id="siteFiles"></tbody></table>
<table><thead><tr><th>网站</th><th>文件大小</th></tr></thead><tbody id="siteSize"></tbody></table>
<script type="text/javascript">
function load() {
    var d = "?searchDate=" + q("searchDate");
    getXml("getRun_date.aspx" + d, function (x) { fillTable("runDate", x, "result2", ["dateTime", "alls_hour_up", "alls_hour_down"]); });
    getXml("getCompare_date.aspx" + d, function (x) {
        fillTable("compareAll", x, "result", ["dateTime", "alls_hour"]);
        fillTable("compareVideo", x, "result2", ["dateTime", "videos_hour"]);
    });
    getXml("getMirror_num.aspx" + d, function (x) { fillTable("mirrorNum", x, "result2", ["dateTime", "alls_hour"]); });
    getXml("getHit_date.aspx" + d, function (x) {
        fillTable("hitAll", x, "all", ["all_files", "all_hit", "all_hit_highest", "all_hit_avg"]);
        var f = x ? x.getElementsByTagName("files") : [], h = "";
        for (var i = 0; i < f.length; i++) h += "<td>" + f[i].firstChild.nodeValue + "</td>";
        document.getElementById("fileHit").innerHTML = h;
        fillTable("siteAvg", x, "cacheSites_hit_avg", ["cacheSite", "cacheSite_hit_avg"]);
        fillTable("siteHit", x, "webSites_hit_sum", ["webSite", "webSite_hit_sum"]);
        fillTable("siteFiles", x, "webSites_file_sum", ["webSite", "webSite_file_sum"]);
        fillTable("siteSize", x, "webSites_file_size", ["webSite", "webSite_file_size"]);
    });
}
getXml("getCache_24.aspx", function (x) { fillTable("cache24", x, "result", ["dateTime", "dtCount"]); });
getXml("getHit_24.aspx", function (x) { fillTable("hit24", x, "result", ["dateTime", "dtCount"]); });
load();
</script>
</asp:Content>
