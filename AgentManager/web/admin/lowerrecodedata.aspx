<%@ Page Language="C#" MasterPageFile="AdminUI.Master" Inherits="AgentManager.admin.lowerrecodedata" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<h3>转账记录</h3>
<!-- #include file="recordform.inc" -->
<table>
<tr><th>用户名</th><th>时间</th><th>类型</th><th>金额</th><th>转账前</th><th>转账后</th><th>完成</th><th>说明</th></tr>
<% if (li1 != null) foreach (var c in li1) { %><tr><td><%= c.UserName %></td><td><%= c.CreateTime.ToString("yyyy-MM-dd HH:mm:ss") %></td><td><%= c.ConvertType %></td><td><%= c.ConvertMoney %></td><td><%= c.OldMoney %></td><td><%= c.NewMoney %></td><td><%= c.IsComplete ? "是" : "否" %></td><td><%= c.ConvertText %></td></tr>
<% } %></table>
<!-- #include file="pager.inc" -->
</asp:Content>
