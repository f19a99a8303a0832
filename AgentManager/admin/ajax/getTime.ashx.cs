/*
 * Answers with a comma-separated "yyyy-MM-dd" pair: today first, then the start of the requested
 * range.
 */
using System;
using System.Web;

namespace AgentManager.admin.ajax
{
    public class getTime : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        public bool IsReusable => false;
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            new BLL.usertableBll().agent_session();
            var type = context.Request.Form["type"];
            // Type 1 goes back 3 days, 2 goes back 7 and 3 goes back 30. Any other value,
            // including a missing one, returns today twice. For example, type=2 returns today
            // followed by the date seven days earlier.
            if (type == "1")
                context.Response.Write(DateTime.Now.ToString("yyyy-MM-dd") + "," +
                                       DateTime.Now.AddDays(-3).ToString("yyyy-MM-dd"));
            else if (type == "2")
                context.Response.Write(DateTime.Now.ToString("yyyy-MM-dd") + "," +
                                       DateTime.Now.AddDays(-7).ToString("yyyy-MM-dd"));
            else if (type != "3")
                context.Response.Write(DateTime.Now.ToString("yyyy-MM-dd") + "," +
                                       DateTime.Now.ToString("yyyy-MM-dd"));
            else
                context.Response.Write(DateTime.Now.ToString("yyyy-MM-dd") + "," +
                                       DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd"));
        }
    }
}
