/*
 * After the session check, passes a name and password to Boing.BI_PlatformBalance and writes back
 * whatever text it returns. Blank input gets a JSON object with retCode -1 instead.
 */
namespace AgentManager.admin.ajax
{
    using System;
    using System.Web;
    using System.Web.SessionState;
    using BLL;

    public class getbimoney : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            try
            {
                new usertableBll().agent_session();
                var name = context.Request["name"];
                var password = context.Request["pwd"];
                if (string.IsNullOrWhiteSpace(name) || string.IsNullOrWhiteSpace(password))
                    context.Response.Write("{\"retCode\":-1,\"retMsg\":\"信息错误\"}");
                else
                    context.Response.Write(Boing.BI_PlatformBalance(name, password));
            }
            catch (Exception)
            {
                // Rethrows the same exception with its stack trace intact, so the catch changes
                // nothing about the failure.
                throw;
            }
        }

        public bool IsReusable => false;
    }
}
