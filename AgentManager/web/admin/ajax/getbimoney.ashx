<%@ WebHandler Language="C#" Class="AgentManager.admin.ajax.getbimoney" %>
