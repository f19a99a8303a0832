<%@ Page Language="C#" MasterPageFile="AdminUI.Master" Inherits="AgentManager.admin.agentport" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<h3>下级代理报表</h3>
<!-- #include file="recordform.inc" -->
<% if (Fsli != null) foreach (var x in Fsli) { var fl = x.fsli; %>
<h4>下级代理：<%= x.username %> <%= x.myname %></h4>
<!-- #include file="fstable.inc" -->
<p>代理收入：<%= x.winsum %></p>
<p><%= x.wintext %></p>
<% } %>
<p>会员返水合计：<span id="sumzfs"><%= SumZFS %></span></p>
</asp:Content>
