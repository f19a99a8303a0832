<%@ WebHandler Language="C#" Class="AgentManager.admin.ajax.getagentfs" %>
