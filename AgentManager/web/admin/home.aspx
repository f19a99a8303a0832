<%@ Page Language="C#" MasterPageFile="AdminUI.Master" Inherits="AgentManager.admin.home" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<h3>推广链接</h3>
<ul>
<% foreach (var u in li) { %><li><%= u.url %></li><% } %>
</ul>
<p>代理余额：<span id="balance"><%= dlAmount %></span></p>
</asp:Content>
