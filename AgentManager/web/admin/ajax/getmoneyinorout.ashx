<%@ WebHandler Language="C#" Class="AgentManager.admin.ajax.getmoneyinorout" %>
