<%@ Application Inherits="AgentManager.Global" Language="C#" %>
