<%@ Page Language="C#" MasterPageFile="AdminUI.Master" Inherits="AgentManager.admin.lowercreditdata" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<h3>存款记录</h3>
<!-- #include file="recordform.inc" -->
<!-- #include file="moneylist.inc" -->
<!-- #include file="pager.inc" -->
</asp:Content>
