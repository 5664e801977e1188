<%@ Page Language="C#" Inherits="_5_Default" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title></title>
<link href="../css/site.css" rel="stylesheet" type="text/css" /><script type="text/javascript" src="../js/site.js"></script></head>
<body>
<div class="top nav"><a href="Default.aspx">首页</a><a href="dianying.aspx">电影</a><a href="dianshiju.aspx">电视剧</a><a href="mvlist_tag_mv.aspx">电影列表</a><a href="mvlist_tag_tv.aspx">电视剧列表</a><a href="mvlist_tag.aspx">全部影视</a><a href="mvlist.aspx">分类</a><a href="albumClass.aspx">专辑</a><a href="album.aspx">系列</a><a href="allmv.aspx">排行</a>
<form action="mvlist_tag.aspx" method="get" style="display:inline"><input type="text" name="keyWord" /><input type="submit" value="搜索" /></form></div>
<form id="form1" runat="server">
<div class="box"><h1><%= ViewState["name"] %></h1><%= ViewState["ad"] %></div>
<div class="box">公告：<%= ViewState["gonggao"] %></div>
<div class="box"><h3>最近下载完成</h3><ul><%= ViewState["alribex_xz"] %></ul></div>
<div class="box"><h3>经典系列</h3><%= ViewState["alribex_jdxl"] %></div>
<div class="box"><h3>国内明星</h3><%= ViewState["alribex_gnmx"] %></div>
<div class="box"><h3>国外明星</h3><%= ViewState["alribex_gwmx"] %></div>
<div class="box"><h3>经典影视</h3><%= ViewState["alribex_dyjx"] %></div>
<div class="box"><h3>本站推荐</h3><%= ViewState["benZhanTuiJian"] %></div>
<div class="box"><h3>最新电影</h3><%= ViewState["alribex_dy"] %></div>
<div class="box"><h3>动作</h3><%= ViewState["alribex_dz"] %></div>
<div class="box"><h3>喜剧</h3><%= ViewState["alribex_xj"] %></div>
<div class="box"><h3>爱情</h3><%= ViewState["alribex_aq"] %></div>
<div class="box"><h3>恐怖</h3><%= ViewState["alribex_kb"] %></div>
<div class="box"><h3>战争</h3><%= ViewState["alribex_zz"] %></div>
<div class="box"><h3>电视剧</h3><%= ViewState["alribex_dsj"] %></div>
<div class="box"><h3>内地剧</h3><%= ViewState["alribex_dsj_nd"] %></div>
<div class="box"><h3>香港剧</h3><%= ViewState["alribex_dsj_xg"] %></div>
<div class="box"><h3>台湾剧</h3><%= ViewState["alribex_dsj_tw"] %></div>
<div class="box"><h3>韩剧</h3><%= ViewState["alribex_dsj_hj"] %></div>
<div class="box"><h3>美剧</h3><%= ViewState["alribex_dsj_mj"] %></div>
<div class="box"><h3>动漫</h3><%= ViewState["alribex_dm"] %></div>
<div class="box"><h3>综艺</h3><%= ViewState["alribex_zy"] %></div>
<div class="box"><h3>电影月排行</h3><ul><%= ViewState["sort_dy"] %></ul></div>
<div class="box"><h3>电视剧月排行</h3><ul><%= ViewState["sort_dsj"] %></ul></div>
<div class="box"><h3>动漫月排行</h3><ul><%= ViewState["sort_dm"] %></ul></div>
<div class="box"><h3>综艺月排行</h3><ul><%= ViewState["sort_zy"] %></ul></div>

</form>
</body>
</html>
