/*
 * Returns a sub-member's saved rebate settings as one comma-separated line. fs_type comes first,
 * then the seven proportions as stored fractions. This differs from addagent's input, where the
 * type comes last and the values are percentages.
 */
namespace AgentManager.admin.ajax
{
    using System.Data.SqlClient;
    using System.Linq;
    using System.Web;
    using System.Web.SessionState;
    using Model;
    using BLL;

    public class getagentfs : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            new usertableBll().agent_session();
            var name = context.Request["username"];
            if (!string.IsNullOrWhiteSpace(name))
            {
                // The lookup runs first, but its result is written only when the name belongs to
                // the caller's subordinates.
                var list = new lowercutproportionBll().GetAllWhere(" username = @username",
                    new SqlParameter[] {new SqlParameter("@username", name)});
                if (new usertableBll().lower_Alluserinfo((context.Session["LoginUser"] as Model.usertableInfo).Id.ToString()).Count(u => u.Username == name) < 1)
                    context.Response.Write("请选择您正确的下级会员");
                else if (list != null)
                    context.Response.Write(list[0].fs_type + "," + list[0].fs_live + "," + list[0].fs_game + "," +
                                           list[0].fs_fish + "," + list[0].fs_sport + "," + list[0].fs_chess + "," +
                                           list[0].fs_lottery + "," + list[0].fs_sixlottery);
                else
                    context.Response.Write("-1");
            }
            else
                context.Response.Write("0");
        }

        public bool IsReusable => false;
    }
}
