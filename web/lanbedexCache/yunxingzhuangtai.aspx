<%@ Page Language="C#" Inherits="RunStatusPage" MasterPageFile="videoCache.master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>服务请求日志</h3>
<table><tr><th>序号</th><th>用户IP</th><th>文件</th><th>大小</th><th>网站</th><th>命中时间</th></tr><%= ViewState["hitHtmlStr"] %></table>
<h3>下载完成列表</h3>
<table><tr><th>序号</th><th>用户IP</th><th>文件</th><th>大小</th><th>网站</th><th>完成时间</th></tr><%= ViewState["downladingHtmlStr"] %></table>
<p><%= ViewState["db_24"] %></p>
<h3>最近一小时流量 (MB)</h3>
<table><thead><tr><th>时间</th><th>上行</th><th>下行</th></tr></thead><tbody id="run1"></tbody></table>
<h3>最近一小时镜像流量 (MB)</h3>
<table><thead><tr><th>时间</th><th>总流量</th><th>网页</th><th>视频</th></tr></thead><tbody id="mirror1"></tbody></table>
<script type="text/javascript">
getXml("getRun_1.aspx", function (x) { fillTable("run1", x, "result", ["dateTime", "flow_up", "flow_down"]); });
getXml("getMirror_1.aspx", function (x) { fillTable("mirror1", x, "result", ["dateTime", "flow", "flow_web", "flow_video"]); });
</script>
</asp:Content>
