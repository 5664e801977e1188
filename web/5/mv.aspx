<%@ Page Language="C#" MasterPageFile="HomeMasterPage.Master" Inherits="MoviePlayPage" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<%= ViewState["movieInfo"] %>
<div class="box"><%= ViewState["play_plot_down"] %></div>
<div class="box"><%= ViewState["sortHtml"] %></div>
<div class="box"><h3>猜您喜欢</h3><%= ViewState["guessHtml"] %></div>
<div class="box nav"><%= ViewState["classStr"] %></div>
<div><div><div><%= ViewState["playGG1"] %>
</asp:Content>
