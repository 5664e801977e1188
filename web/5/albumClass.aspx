<%@ Page Language="C#" MasterPageFile="HomeMasterPage.Master" Inherits="albumClass" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<div class="box"><%= ViewState["albumHtmlStr"] %></div>
</asp:Content>
