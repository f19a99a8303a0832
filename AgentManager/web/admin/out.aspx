<%@ Page Language="C#" Inherits="AgentManager.admin._out" %>
<form id="form1" runat="server"></form>
