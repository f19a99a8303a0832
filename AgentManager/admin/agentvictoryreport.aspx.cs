/*
 * Win/loss report for the logged-in agent. Page_Load checks the session, loads direct sub-agents
 * into uli, defaults the dates to today, and fetches a money-report DataTable for the range. The
 * other protected methods are per-row helpers called from the markup. They read the start and end
 * values set in Page_Load, so they depend on it having run first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using BLL;
using Model;

namespace AgentManager.admin
{
    public partial class agentvictoryreport : System.Web.UI.Page
    {
        protected string start;
        protected string end;
        protected DataTable dataTable;
        protected List<usertableInfo> uli;
        public int SumZFS = 0;

        /// <summary>
        /// Adds each returned value to SumZFS, giving a running total across rows; Convert.ToInt32
        /// throws on a non-integer string.
        /// </summary>
        protected string GetZFS1(string username)
        {
            string zfs = new MoneydataBll().GetZFS1(username, start, end);
            SumZFS += Convert.ToInt32(zfs);
            return zfs;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            new usertableBll().agent_session();
            int login_user_id = (Session["LoginUser"] as usertableInfo).Id;
            // Agents whose agentid is the logged-in Id; a null result becomes an empty list so the
            // markup can loop safely.
            this.uli = new usertableBll().read_userinfo_where($" is_agent=1 and agentid={login_user_id}");
            if (this.uli == null)
            {
                this.uli = new List<usertableInfo>();
            }
            start = Request["starttime"];
            end = Request["endtime"];
            if (start == null || start == "" || end == null || end == "")
            {
                var date = DateTime.Now.ToString("yyyy-MM-dd");
                start = date;
                end = date;
            }
            // Always true after the defaulting above.
            if (start != "" && start != null && end != "" && end != null)
            {
                dataTable = new MoneydataBll().UserAgentReadMoneyReport((Session["LoginUser"] as usertableInfo).Id, start, end);
            }
        }

        protected string GetValiWin(string username)
        {
            return new BLL.GetApiData().GetValiWin(username, start, end);
        }

        protected string GetAgentName(string username)
        {
            if (string.IsNullOrEmpty(username)) return null;
            string[] Agentresult = new usertableBll().Read_AgentToUsername(username);
            // Read_AgentToUsername must return at least three strings. The branch is taken when
            // element 0 or 1 is non-empty, or element 2 is non-empty. For {"a","b",""}, username
            // "c" gives a link reading "a,b" and username "a" gives "代理". All three empty gives
            // "无代理".
            if (!(string.IsNullOrEmpty(Agentresult[0]) && string.IsNullOrEmpty(Agentresult[1])) || !string.IsNullOrEmpty(Agentresult[2]))
            {
                return username != Agentresult[0] ? string.Format("<a href=\"#\">{1}</a>", Agentresult[0], Agentresult[0] + ","
                + Agentresult[1]) : "代理";
            }
            return "无代理";
        }

        /// <summary>
        /// 查询该代理所能查看的代理占成会员返水带出的返点
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        protected string GetAgentzfs(string username)
        {
            // The logged-in agent's Id is passed along, so the result is scoped to that agent.
            return new BLL.GetApiData().GetAgentfs((Session["LoginUser"] as usertableInfo).Id, username, start, end);
        }
    }
}
