<%@ Page Language="C#" Inherits="chanpinxinxi" MasterPageFile="videoCache.master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>产品信息</h3>
<p>缓存服务器管理</p>
<p><a href="a.aspx" target="_blank">处理器信息</a></p>
</asp:Content>
