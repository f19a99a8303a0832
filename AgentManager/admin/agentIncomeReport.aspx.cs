/*
 * Computes a logged-in agent's weighted rebate total for a date range and exposes it to the page
 * as winsum and wintext. Page_Load reads the range and an optional subordinate username from the
 * request, defaulting both dates to today. It fetches bet statistics for the login user and picks
 * a rate set: grade rates from cutproportion for a top-level agent, otherwise per-user rates from
 * lowercutproportion. It then multiplies each category's summed bets or wins by its rate. GetZFS
 * is a separate per-username lookup that reuses the start and end fields and keeps a running total
 * in SumZFS.
 */
using BLL;
using Model;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace AgentManager.admin
{
    public class agentincomereport : System.Web.UI.Page
    {
        //总层级收入
        protected int SumZFS = 0;
        protected string username;
        protected string start;
        protected string end;
        /// <summary>
        /// Subordinate users of the login user; used here only to check that a requested username
        /// belongs to them.
        /// </summary>
        public List<usertableInfo> li = null;
        /// <summary>
        /// One row per statistics entry, each with per-category valid-bet sums (...valisum) and win
        /// sums (...winsum).
        /// </summary>
        public List<fsList> li1 = null;
        /// <summary>
        /// These defaults stay in place when the username check returns early or when no statistics
        /// come back.
        /// </summary>
        protected string winsum = "0", wintext = "";
        /// <summary>
        /// Each call adds its result to SumZFS, so SumZFS is a full total only after every call for
        /// the page has run. It uses the start and end set in Page_Load. A null result converts to
        /// 0, while a non-integer string such as "12.5" makes Convert.ToInt32 throw.
        /// </summary>
        protected string GetZFS(string username)
        {
            string zfs = new BLL.MoneydataBll().GetZFS(username, start, end);
            SumZFS += Convert.ToInt32(zfs);
            return zfs;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            new BLL.usertableBll().agent_session();
            username = Request["username"];
            start = Request["starttime"];
            end = Request["endtime"];
            // A missing or empty username becomes "", so later checks compare only against "".
            if (username == "" || username == null)
            {
                username = "";
            }
            // If either bound is missing, both are replaced, so a request with only starttime
            // still reports a single day, today.
            if (start == null || start == "" || end == null || end == "")
            {
                string today = System.DateTime.Now.ToString("yyyy-MM-dd");
                start = today;
                end = today;
            }
            li = new BLL.usertableBll().lower_Alluserinfo((Session["LoginUser"] as Model.usertableInfo).Id.ToString());
            // Because of the defaults above, both values are non-empty at this point.
            if (start != "" && end != "")
            {
                if (username != "")
                {
                    // A name not found among the subordinates writes an alert script and stops,
                    // leaving winsum at "0".
                    if (li.Count(u => u.Username == username) < 1)
                    {
                        Response.Write("<script>alert('请选择您正确的下级会员')</script>");
                        return;
                    }

                }

                // Statistics are requested for the login user's Id over the range; the selected
                // username is not passed.
                li1 = BLL.GetApiData.GetBetTongji(start, end, (Session["LoginUser"] as Model.usertableInfo).Id);
                if (li1 != null)
                {
                    usertableInfo loginUser = Session["LoginUser"] as usertableInfo;
                    // Only an agent with Agentid 0 and a blank agentset uses grade rates; every
                    // other user uses the per-username rates below.
                    if (loginUser.Is_agent && loginUser.Agentid == 0 && string.IsNullOrWhiteSpace(loginUser.agentset))//直属下级代理
                    {
                        string where = string.Format(" id = {0}", loginUser.agentgradeid);
                        // Grade 0 falls back to the row marked is_default=1 with usertype=2.
                        if (loginUser.agentgradeid == 0)
                        {
                            where = " is_default=1 and usertype=2";
                        }
                        List<cutproportion> proportions = new CutProportionBll().SelectAllWhere(where);
                        if (proportions != null)
                        {
                            // Only the first matching rate row is used.
                            cutproportion proportion = proportions[0];
                            decimal total = 0;
                            // Type 1 weights valid bets in every category. Other types weight win
                            // sums for live, game, fish, sport and chess, but lottery and
                            // six-lottery still use valid bets. For example, zrvalisum 1000 ×
                            // fs_live 0.01 plus dzvalisum 500 × fs_game 0.02, with the other
                            // categories zero, gives total 20.
                            if (proportion.fstype == 1)
                            {

                                total = li1.Sum(u => u.zrvalisum) * proportion.fs_live + li1.Sum(u => u.dzvalisum) * proportion.fs_game + li1.Sum(u => u.byvalisum) * proportion.fs_fish + li1.Sum(u => u.tyvalisum) * proportion.fs_sport + li1.Sum(u => u.qpvalisum) * proportion.fs_chess + li1.Sum(u => u.cpvalisum) * proportion.fs_lottery + li1.Sum(u => u.lhcvalisum) * proportion.fs_sixlottery;
                                // The text lists each category sum with its rate in the same order
                                // as the sum above, then the total.
                                wintext = string.Format("真人[{0}]×{1}+电子[{2}]×{3}+捕鱼[{4}]×{5}+体育[{6}]×{7}+棋牌[{8}]×{9}+彩票(有效投注)[{10}]×{11}+六合彩(有效投注)[{12}]×{13} ={14}", li1.Sum(u => u.zrvalisum), proportion.fs_live, li1.Sum(u => u.dzvalisum), proportion.fs_game, li1.Sum(u => u.byvalisum), proportion.fs_fish, li1.Sum(u => u.tyvalisum), proportion.fs_sport, li1.Sum(u => u.qpvalisum), proportion.fs_chess, li1.Sum(u => u.cpvalisum), proportion.fs_lottery, li1.Sum(u => u.lhcvalisum), proportion.fs_sixlottery, total);
                            }
                            else
                            {
                                total = li1.Sum(u => u.zrwinsum) * proportion.fs_live + li1.Sum(u => u.dzwinsum) * proportion.fs_game + li1.Sum(u => u.bywinsum) * proportion.fs_fish + li1.Sum(u => u.tywinsum) * proportion.fs_sport + li1.Sum(u => u.qpwinsum) * proportion.fs_chess + li1.Sum(u => u.cpvalisum) * proportion.fs_lottery + li1.Sum(u => u.lhcvalisum) * proportion.fs_sixlottery;
                                wintext = string.Format("真人[{0}]×{1}+电子[{2}]×{3}+捕鱼[{4}]×{5}+体育[{6}]×{7}+棋牌[{8}]×{9}+彩票(有效投注)[{10}]×{11}+六合彩(有效投注)[{12}]×{13} ={14}", li1.Sum(u => u.zrwinsum), proportion.fs_live, li1.Sum(u => u.dzwinsum), proportion.fs_game, li1.Sum(u => u.bywinsum), proportion.fs_fish, li1.Sum(u => u.tywinsum), proportion.fs_sport, li1.Sum(u => u.qpwinsum), proportion.fs_chess, li1.Sum(u => u.cpvalisum), proportion.fs_lottery, li1.Sum(u => u.lhcvalisum), proportion.fs_sixlottery, total);
                            }
                            // decimal.ToString formats with the current culture's decimal
                            // separator.
                            winsum = total.ToString();
                        }
                        else
                        {
                            winsum = "0"; wintext = "未设置反水比例！";
                        }
                    }
                    else
                    {
                        // Looks up rates by the login username through a parameter, sending DBNull
                        // when the name is null.
                        List<lowercutproportion> lowerProportions = new lowercutproportionBll().GetAllWhere(" username =@username", new SqlParameter("@username", (object)loginUser.Username ?? DBNull.Value));
                        if (lowerProportions != null)
                        {
                            lowercutproportion lowerProportion = lowerProportions[0];
                            decimal lowerTotal = 0;
                            // Same split as the grade branch: type 1 uses valid bets, any other
                            // value uses win sums except for the two lottery categories.
                            if (lowerProportion.fs_type == 1)
                            {

                                lowerTotal = li1.Sum(u => u.zrvalisum) * lowerProportion.fs_live + li1.Sum(u => u.dzvalisum) * lowerProportion.fs_game + li1.Sum(u => u.byvalisum) * lowerProportion.fs_fish + li1.Sum(u => u.tyvalisum) * lowerProportion.fs_sport + li1.Sum(u => u.qpvalisum) * lowerProportion.fs_chess + li1.Sum(u => u.cpvalisum) * lowerProportion.fs_lottery + li1.Sum(u => u.lhcvalisum) * lowerProportion.fs_sixlottery;
                                wintext = string.Format("真人[{0}]×{1}+电子[{2}]×{3}+捕鱼[{4}]×{5}+体育[{6}]×{7}+棋牌[{8}]×{9}+彩票(有效投注)[{10}]×{11}+六合彩(有效投注)[{12}]×{13} ={14}", li1.Sum(u => u.zrvalisum), lowerProportion.fs_live, li1.Sum(u => u.dzvalisum), lowerProportion.fs_game, li1.Sum(u => u.byvalisum), lowerProportion.fs_fish, li1.Sum(u => u.tyvalisum), lowerProportion.fs_sport, li1.Sum(u => u.qpvalisum), lowerProportion.fs_chess, li1.Sum(u => u.cpvalisum), lowerProportion.fs_lottery, li1.Sum(u => u.lhcvalisum), lowerProportion.fs_sixlottery, lowerTotal);
                            }
                            else
                            {
                                lowerTotal = li1.Sum(u => u.zrwinsum) * lowerProportion.fs_live + li1.Sum(u => u.dzwinsum) * lowerProportion.fs_game + li1.Sum(u => u.bywinsum) * lowerProportion.fs_fish + li1.Sum(u => u.tywinsum) * lowerProportion.fs_sport + li1.Sum(u => u.qpwinsum) * lowerProportion.fs_chess + li1.Sum(u => u.cpvalisum) * lowerProportion.fs_lottery + li1.Sum(u => u.lhcvalisum) * lowerProportion.fs_sixlottery;
                                wintext = string.Format("真人[{0}]×{1}+电子[{2}]×{3}+捕鱼[{4}]×{5}+体育[{6}]×{7}+棋牌[{8}]×{9}+彩票(有效投注)[{10}]×{11}+六合彩(有效投注)[{12}]×{13} ={14}", li1.Sum(u => u.zrwinsum), lowerProportion.fs_live, li1.Sum(u => u.dzwinsum), lowerProportion.fs_game, li1.Sum(u => u.bywinsum), lowerProportion.fs_fish, li1.Sum(u => u.tywinsum), lowerProportion.fs_sport, li1.Sum(u => u.qpwinsum), lowerProportion.fs_chess, li1.Sum(u => u.cpvalisum), lowerProportion.fs_lottery, li1.Sum(u => u.lhcvalisum), lowerProportion.fs_sixlottery, lowerTotal);
                            }
                            // The total is again formatted with the current culture.
                            winsum = lowerTotal.ToString();
                        }
                        else
                        {
                            // No rate row leaves the total at "0" and shows a notice that no
                            // rebate rate has been set.
                            winsum = "0"; wintext = "未设置反水比例！";
                        }
                    }
                }
            }
        }
    }
}
