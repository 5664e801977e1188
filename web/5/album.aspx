<%@ Page Language="C#" MasterPageFile="HomeMasterPage.Master" Inherits="album" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<div class="box nav"><a href="album.aspx?albumClass=经典系列">经典系列</a><a href="album.aspx?albumClass=国内明星">国内明星</a><a href="album.aspx?albumClass=国外明星">国外明星</a></div>
<div class="box albumList"><%= ViewState["albumClassHtml"] %></div>
</asp:Content>
