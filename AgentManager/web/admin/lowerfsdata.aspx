<%@ Page Language="C#" MasterPageFile="AdminUI.Master" Inherits="AgentManager.admin.lowerfsdata" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<h3>返水记录</h3>
<!-- #include file="recordform.inc" -->
<!-- #include file="moneylist.inc" -->
<!-- #include file="pager.inc" -->
</asp:Content>
