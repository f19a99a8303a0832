<%@ WebHandler Language="C#" Class="AgentManager.admin.ajax.getmoneyReport" %>
