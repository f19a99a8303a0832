<%@ WebHandler Language="C#" Class="AgentManager.admin.ajax.getTime" %>
