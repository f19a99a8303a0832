<%@ Page Language="C#" MasterPageFile="AdminUI.Master" Inherits="AgentManager.admin.updatepwd" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<h3>修改密码</h3>
<form method="post" action="updatepwd.aspx">
<p>原密码：<input type="password" name="oldpwd" required /></p>
<p>新密码：<input type="password" name="newpwd" required /></p>
<p><input type="submit" value="修改" /></p>
</form>
</asp:Content>
