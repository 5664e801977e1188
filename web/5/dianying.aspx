<%@ Page Language="C#" MasterPageFile="HomeMasterPage.Master" Inherits="dianying" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<div class="box">公告：<%= ViewState["gonggao"] %></div>
<div class="box"><h3>最近下载完成</h3><ul><%= ViewState["alribex_xz"] %></ul></div>
<div class="box"><h3>高清电影</h3><%= ViewState["alribex_gqdy"] %></div>
<div class="box"><h3>经典系列</h3><%= ViewState["alribex_jdxl"] %></div>
<div class="box"><h3>国内明星</h3><%= ViewState["alribex_gnmx"] %></div>
<div class="box"><h3>国外明星</h3><%= ViewState["alribex_gwmx"] %></div>
<div class="box"><h3>经典影视</h3><%= ViewState["alribex_dyjx"] %></div>
<div class="box"><h3>本站推荐</h3><%= ViewState["benZhanTuiJian"] %></div>
<div class="box"><h3>大陆最新</h3><%= ViewState["alribex_nd"] %></div>
<div class="box"><h3>大陆人气榜</h3><ul><%= ViewState["sortNd"] %></ul></div>
<div class="box"><h3>港台最新</h3><%= ViewState["alribex_gt"] %></div>
<div class="box"><h3>港台人气榜</h3><ul><%= ViewState["sortGt"] %></ul></div>
<div class="box"><h3>日韩最新</h3><%= ViewState["alribex_rh"] %></div>
<div class="box"><h3>日韩人气榜</h3><ul><%= ViewState["sortRh"] %></ul></div>
<div class="box"><h3>欧美最新</h3><%= ViewState["alribex_om"] %></div>
<div class="box"><h3>欧美人气榜</h3><ul><%= ViewState["sortOm"] %></ul></div>
</asp:Content>
