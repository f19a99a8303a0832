/*
 * Grants one of the caller's sub-members agent status with its own rebate proportions. After the
 * session check, it requires the logged-in user's addagent flag and parses the comma-separated fss
 * list into a lowercutproportion record. It then confirms the name is among the caller's
 * subordinates, saves the record with AddCut, and promotes the user with updata_add_agent. If the
 * promotion fails, the saved record is removed, so a rebate row exists only for a promoted user.
 * Every outcome is a plain-text message.
 */
namespace AgentManager.admin.ajax
{
    using System;
    using System.Linq;
    using System.Web;
    using System.Web.SessionState;
    using Model;
    using BLL;

    public class addagent : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            new usertableBll().agent_session();
            var name = context.Request["name"];
            var fss = context.Request["fss"];
            if ((context.Session["LoginUser"] as Model.usertableInfo).addagent)
            {
                if (!string.IsNullOrWhiteSpace(name) && !string.IsNullOrWhiteSpace(fss))
                {
                    // fss needs at least eight values: seven percentages in the order live, game,
                    // fish, sport, chess, lottery and six-lottery, then the rebate type. Fewer
                    // items or non-numeric text throw before anything is saved.
                    var fsArray = fss.Split(',');
                    // Percentages are stored as fractions, so an input of 1.5 becomes 0.015.
                    var model = new Model.lowercutproportion
                    {
                        fs_live = Convert.ToDecimal(fsArray[0])/100M,
                        fs_game = Convert.ToDecimal(fsArray[1])/100M,
                        fs_fish = Convert.ToDecimal(fsArray[2])/100M,
                        fs_sport = Convert.ToDecimal(fsArray[3])/100M,
                        fs_chess = Convert.ToDecimal(fsArray[4])/100M,
                        fs_lottery = Convert.ToDecimal(fsArray[5])/100M,
                        fs_sixlottery = Convert.ToDecimal(fsArray[6])/100M,
                        fs_type = Convert.ToInt32(fsArray[7]),
                        username = name
                    };
                    // Only rebate types 1 and 2 pass; lowerlist labels 1 as turnover-based and any
                    // other value as profit-based.
                    if (model.fs_type > 0 && model.fs_type < 3)
                    {
                        // The name must match a Username in the caller's full subordinate list
                        // before any rebate row is written.
                        if (new usertableBll().lower_Alluserinfo((context.Session["LoginUser"] as Model.usertableInfo).Id.ToString()).Count(u => u.Username == name) < 1)
                            context.Response.Write("请选择您正确的下级会员");
                        else if (!new lowercutproportionBll().AddCut(model))
                            context.Response.Write("修改失败，添加代理返点比例失败！");
                        else if (new usertableBll().updata_add_agent(name))
                            context.Response.Write("修改成功！");
                        else
                        {
                            // Removes the rebate row added above, because the user was not
                            // promoted.
                            new lowercutproportionBll().DelCut(name);
                            context.Response.Write("修改失败！");
                        }
                    }
                    else
                        context.Response.Write("修改失败！,添加代理返点比例失败！");
                }
                else
                    context.Response.Write("网络错误。请刷新重试！");
            }
            else
                context.Response.Write("您暂无添加下级代理的权限！");
        }

        public bool IsReusable => false;
    }
}
