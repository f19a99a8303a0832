<%@ Page Language="C#" MasterPageFile="AdminUI.Master" Inherits="AgentManager.admin.index1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<h3>欢迎您，<%= user %></h3>
<p>请从左侧菜单选择要查看的页面；<a href="/admin/index.aspx">报表图表</a>汇总了下级会员的资金与注册情况。</p>
</asp:Content>
