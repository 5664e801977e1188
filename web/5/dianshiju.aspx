<%@ Page Language="C#" MasterPageFile="HomeMasterPage.Master" Inherits="dianshiju" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<div class="box">公告：<%= ViewState["gonggao"] %></div>
<div class="box"><h3>本站推荐</h3><%= ViewState["benZhanTuiJian"] %></div>
<div class="box"><h3>内地剧最新</h3><%= ViewState["alribex_nd"] %></div>
<div class="box"><h3>内地剧人气榜</h3><ul><%= ViewState["sortNd"] %></ul></div>
<div class="box"><h3>港台剧最新</h3><%= ViewState["alribex_gt"] %></div>
<div class="box"><h3>港台剧人气榜</h3><ul><%= ViewState["sortGt"] %></ul></div>
<div class="box"><h3>韩剧最新</h3><%= ViewState["alribex_hj"] %></div>
<div class="box"><h3>韩剧人气榜</h3><ul><%= ViewState["sortHj"] %></ul></div>
<div class="box"><h3>美剧最新</h3><%= ViewState["alribex_mj"] %></div>
<div class="box"><h3>美剧人气榜</h3><ul><%= ViewState["sortMj"] %></ul></div>
</asp:Content>
