<%@ Page Language="C#" MasterPageFile="AdminUI.Master" Inherits="AgentManager.admin.agentincomereport" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<h3>代理收入报表</h3>
<!-- #include file="recordform.inc" -->
<% var fl = li1 ?? new System.Collections.Generic.List<Model.fsList>(); %>
<!-- #include file="fstable.inc" -->
<p>会员返水合计：<span id="sumzfs"><%= SumZFS %></span></p>
<p>代理收入：<span id="winsum"><%= winsum %></span></p>
<p><%= wintext %></p>
</asp:Content>
