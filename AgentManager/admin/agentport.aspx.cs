/*
 * Builds a rebate report for the logged-in agent. After the session check it loads the agent's
 * direct sub-agents, optionally narrows them to one requested username, and fetches per-category
 * bet totals for each over the date range. SjJs turns each sub-agent's totals and its lower
 * cut-proportion rates into an amount and a formula string. It leaves them in the shared fields
 * winsum and wintext, which Page_Load copies into an XjFs entry right after each call. Because
 * SjJs overwrites those fields, the copy must stay in the same loop pass as the call. GetZFS is a
 * separate helper that keeps a running total in SumZFS each time it is called.
 */
using BLL;
using Model;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Web;

namespace AgentManager.admin
{
    public partial class agentport : System.Web.UI.Page
    {
        /// <summary>
        /// Sub-users of the logged-in agent, kept only where Is_agent is set and Agentid equals
        /// that agent's Id.
        /// </summary>
        public List<usertableInfo> li = null;
        public List<fsList> li1 = null;
        /// <summary>
        /// One XjFs per reported sub-agent. It is set to an empty list before each early return, so
        /// the markup gets a list rather than null.
        /// </summary>
        public List<XjFs> Fsli = null;
       /// <summary>
       /// winsum and wintext are scratch outputs of SjJs, overwritten on every call; they hold "0"
       /// and "" only until the first call.
       /// </summary>
       protected string winsum = "0";
        protected string wintext="";

        protected string username, start, end;
        public int SumZFS = 0;
        /// <summary>
        /// Reads a value for username over start..end and adds its integer value to SumZFS, so
        /// SumZFS totals every call made while rendering. start and end must already be set by
        /// Page_Load, and Convert.ToInt32 throws if the returned string is not a whole number.
        /// </summary>
        protected string GetZFS(string username)
        {
            string zfs = new MoneydataBll().GetZFS(username, start, end);
            SumZFS += Convert.ToInt32(zfs);
            return zfs;
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // The session check runs before Session["LoginUser"] is read below.
            new usertableBll().agent_session();
            username = Request["username"];
            start = Request["starttime"];
            end = Request["endtime"];
            // Null is folded into "" so the later checks only need to compare with "".
            if (username == "" || username == null)
            {
                username = "";
            }
            // If either date is missing, both fall back to today in yyyy-MM-dd form. For example,
            // a request with only starttime set still reports today to today.
            if (start == null || start == "" || end == null || end == "")
            {
                var date = DateTime.Now.ToString("yyyy-MM-dd");
                start = date;
                end = date;
            }
            li = new usertableBll().lower_Alluserinfo((Session["LoginUser"] as usertableInfo).Id.ToString())
                .Where(u=>u.Is_agent && u.Agentid == (Session["LoginUser"] as usertableInfo).Id).ToList();

            // After the defaulting above, start and end are both non-empty, so this block always
            // runs.
            if (start != "" && end != "")
            {
                if (username != "")
                {
                    // A requested username must be one of the agent's own sub-agents; otherwise an
                    // alert is written and the report stays empty.
                    if (li.Count(u => u.Username == username) < 1)
                    {
                        Fsli = new List<XjFs>();
                        Response.Write("<script>alert('请选择您正确的下级会员')</script>");
                        return;
                    }
                }
                List<usertableInfo> dlli = new List<usertableInfo>();
                if (username!="")
                {
                    // With a username, dlli keeps only the matching entries of li, which is
                    // already limited to direct sub-agents.
                    dlli = li
                        .Where(u => u.Is_agent && u.Username == username).ToList();
                }
                else {
                    dlli = li
                        .Where(u => u.Is_agent && u.Agentid == (Session["LoginUser"] as usertableInfo).Id).ToList();
                }
               
                if (dlli == null)
                {
                    Fsli = new List<XjFs>();
                    return;
                }
                Fsli = new List<XjFs>();
                foreach (var item in dlli)
                {
                    XjFs model = new XjFs();
                    // This local li1 shadows the field of the same name, so the field is left
                    // null.
                    var li1 = BLL.GetApiData.GetBetTongji(start, end, item.Id);

                    // SjJs must run before winsum and wintext are read a few lines below, because
                    // it sets them for this item.
                    SjJs(li1,item.Username);
                    // Null or empty statistics still give the entry an empty fsli list.
                    if (li1 == null || li1.Count<1)
                    {
                        model.fsli = new List<fsList>();
                    }
                    else
                    {
                        model.fsli = li1;
                    }
                    model.myname = item.Myname;
                    model.username = item.Username;
                 
                    model.winsum = winsum;
                    model.wintext = wintext;
                    Fsli.Add(model);
                }
                
            }
        }


        /// <summary>
        /// 计算上级输赢
        /// </summary>
        /// <param name="li1"></param>
        /// <param name="username"></param>
        public void SjJs(List<fsList> li1,string username)
        {
            // Null or empty statistics leave winsum "0" and wintext "--" without any rate lookup.
            if (li1 != null && li1.Count > 0)
            {
                // The rate row is found by username through a bound parameter.
                var lowermodel = new lowercutproportionBll().GetAllWhere(" username =@username",
                    new SqlParameter[] { new SqlParameter("@username", username) });
               
                 if (lowermodel != null)
                {
                    // Only the first returned rate row is used.
                    var lower = lowermodel[0];
                    decimal sjzonge = 0;
                    // With fs_type 1, each rate multiplies the valid-bet sum (*valisum) of its
                    // category. Otherwise the first five categories use win sums, while lottery
                    // and six-lottery still use valid-bet sums. For example, zrvalisum totals of
                    // 1000 with fs_live 0.01 contribute 10.
                    if (lower.fs_type == 1)
                    {
                        sjzonge = li1.Sum(u => u.zrvalisum) * lower.fs_live
                            + li1.Sum(u => u.dzvalisum) * lower.fs_game
                            + li1.Sum(u => u.byvalisum) * lower.fs_fish
                            + li1.Sum(u => u.tyvalisum) * lower.fs_sport
                            + li1.Sum(u => u.qpvalisum) * lower.fs_chess
                            + li1.Sum(u => u.cpvalisum) * lower.fs_lottery
                             + li1.Sum(u => u.lhcvalisum) * lower.fs_sixlottery;
                        // The text repeats each category sum and rate joined by "+" and ends with
                        // the total, so the page can show how winsum was reached.
                        wintext = string.Format("真人[{0}]×{1}+"
                            + "电子[{2}]×{3}+"
                            + "捕鱼[{4}]×{5}+"
                            + "体育[{6}]×{7}+"
                            + "棋牌[{8}]×{9}+"
                            + "彩票(有效投注)[{10}]×{11}+"
                            + "六合彩(有效投注)[{12}]×{13} ={14}",
                            li1.Sum(u => u.zrvalisum)
                             , lower.fs_live
                            , li1.Sum(u => u.dzvalisum)
                            , lower.fs_game
                            , li1.Sum(u => u.byvalisum)
                            , lower.fs_fish
                            , li1.Sum(u => u.tyvalisum)
                            , lower.fs_sport
                            , li1.Sum(u => u.qpvalisum)
                            , lower.fs_chess
                            , li1.Sum(u => u.cpvalisum)
                            , lower.fs_lottery,
                            li1.Sum(u => u.lhcvalisum)
                            , lower.fs_sixlottery,
                            sjzonge
                            );
                    }
                    else
                    {
                        sjzonge = li1.Sum(u => u.zrwinsum) * lower.fs_live
                             + li1.Sum(u => u.dzwinsum) * lower.fs_game
                             + li1.Sum(u => u.bywinsum) * lower.fs_fish
                             + li1.Sum(u => u.tywinsum) * lower.fs_sport
                             + li1.Sum(u => u.qpwinsum) * lower.fs_chess
                             + li1.Sum(u => u.cpvalisum) * lower.fs_lottery
                             + li1.Sum(u => u.lhcvalisum) * lower.fs_sixlottery;
                        wintext = string.Format("真人[{0}]×{1}+"
                            + "电子[{2}]×{3}+"
                            + "捕鱼[{4}]×{5}+"
                            + "体育[{6}]×{7}+"
                            + "棋牌[{8}]×{9}+"
                             + "彩票(有效投注)[{10}]×{11}+"
                            + "六合彩(有效投注)[{12}]×{13} ={14}",
                            li1.Sum(u => u.zrwinsum)
                            , lower.fs_live
                            , li1.Sum(u => u.dzwinsum)
                            , lower.fs_game
                            , li1.Sum(u => u.bywinsum)
                            , lower.fs_fish
                            , li1.Sum(u => u.tywinsum)
                            , lower.fs_sport
                            , li1.Sum(u => u.qpwinsum)
                            , lower.fs_chess
                            , li1.Sum(u => u.cpvalisum)
                            , lower.fs_lottery,
                             li1.Sum(u => u.lhcvalisum)
                            , lower.fs_sixlottery,
                            sjzonge
                            );
                    }

                    winsum =  sjzonge.ToString();
                }
                else
                {
                    // Statistics exist but no rate row does: amount 0 with a "rate not set"
                    // message.
                    winsum = "0";
                    wintext = "未设置反水比例！";
                }
            }
            else
            {
                winsum = "0";
                wintext = "--";
            }
        }

    }
}
