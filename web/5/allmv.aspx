<%@ Page Language="C#" MasterPageFile="HomeMasterPage.Master" Inherits="allmv" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:DataList ID="alllist" runat="server" RepeatColumns="2" OnItemCreated="alllist_ItemCreated">
<ItemTemplate><div class="box"><h3><%# Eval("MovieClassName") %></h3>
<a href="turn.aspx?movieID=<%# Eval("MovieID") %>"><%# Eval("MovieName") %></a>
<asp:DataList ID="dlTextName" runat="server"><ItemTemplate><a href="turn.aspx?movieID=<%# Eval("MovieID") %>"><%# Eval("MovieName") %></a></ItemTemplate></asp:DataList>
</div></ItemTemplate>
</asp:DataList>
</asp:Content>
