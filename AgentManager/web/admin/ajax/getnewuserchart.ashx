<%@ WebHandler Language="C#" Class="AgentManager.admin.ajax.getnewuserchart" %>
