<%@ Page Language="C#" Inherits="DataRecordPage" MasterPageFile="videoCache.master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>最新缓存文件</h3>
<table><tr><th>序号</th><th>文件</th><th>大小</th><th>网站</th><th>磁盘</th><th>缓存类型</th><th>缓存时间</th><th>下载</th></tr><%= ViewState["cacheHtmlStr"] %></table>
<h3>下载完成列表</h3>
<table><tr><th>序号</th><th>用户IP</th><th>文件</th><th>大小</th><th>网站</th><th>完成时间</th></tr><%= ViewState["downladingHtmlStr"] %></table>
<h3>缓存文件</h3>
文件名 <input id="fileName" /> 缓存日期 <input id="cacheTime" type="date" /> <input type="button" value="查询" onclick="loadFiles(1)" />
<table><thead><tr><th>文件</th><th>大小</th><th>网站</th><th>磁盘</th><th>类型</th><th>命中</th><th>缓存时间</th><th>播放</th></tr></thead><tbody id="files"></tbody></table>
<div id="filesPager"></div>
<h3>命中记录</h3>
文件名 <input id="hitFileName" /> 用户IP <input id="userIP" /> 命中日期 <input id="hitTime" type="date" /> <input type="button" value="查询" onclick="loadHits(1)" />
<table><thead><tr><th>文件</th><th>大小</th><th>网站</th><th>用户IP</th><th>命中时间</th></tr></thead><tbody id="hits"></tbody></table>
<div id="hitsPager"></div>
<h3>缓存日志</h3>
文件名 <input id="logFileName" /> 日期 <input id="logTime" type="date" /> <input type="button" value="查询" onclick="loadLogs(1)" />
<table><thead><tr><th>文件</th><th>大小</th><th>网站</th><th>磁盘</th><th>类型</th><th>用户IP</th><th>时间</th></tr></thead><tbody id="logs"></tbody></table>
<div id="logsPager"></div>
<script type="text/javascript">
function play(r) { return "<a href='ckplay.aspx?cachefileID=" + val(r, "cachefileID") + "' target='_blank'>播放</a>"; }
function loadFiles(p) {
    getXml("getDB_getFileInfo.aspx?showNum=20&pageNum=" + p + "&fileName=" + q("fileName") + "&cacheTime=" + q("cacheTime"), function (x) {
        fillTable("files", x, "result", ["fileName", "fileSize", "siteName", "disk", "cacheType", "hitCount", "cacheTime", play]);
        pager("filesPager", x, p, 20, loadFiles);
    });
}
function loadHits(p) {
    getXml("getDB_getHitInfo.aspx?showNum=20&pageNum=" + p + "&fileName=" + q("hitFileName") + "&userIP=" + q("userIP") + "&hitTime=" + q("hitTime"), function (x) {
        fillTable("hits", x, "result", ["fileName", "fileSize", "siteName", "userIP", "hitTime"]);
        pager("hitsPager", x, p, 20, loadHits);
    });
}
function loadLogs(p) {
    getXml("getDB_getCacheInfo.aspx?showNum=20&pageNum=" + p + "&fileName=" + q("logFileName") + "&cacheTime=" + q("logTime"), function (x) {
        fillTable("logs", x, "result", ["fileName", "fileSize", "siteName", "disk", "type", "userIP", "logTime"]);
        pager("logsPager", x, p, 20, loadLogs);
    });
}
loadFiles(1); loadHits(1); loadLogs(1);
</script>
</asp:Content>
