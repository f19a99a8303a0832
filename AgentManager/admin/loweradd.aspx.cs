/*
 * Loads the rebate rates the logged-in agent can pass on to a new lower member into public fields
 * for the markup, with isok telling whether any rates were found. It first refreshes the session
 * user from the database. A top-level agent (Agentid 0) with no agentset reads a usertype 2
 * CutProportion row: the default row, or the row for its agentgradeid. Any other agent reads its
 * own lowercutproportion row by username.
 */
using System;
using System.Data.SqlClient;
using BLL;
using Model;

namespace AgentManager.admin
{
    public partial class loweradd : System.Web.UI.Page
    {
        /// <summary>
        /// Per-category rates copied from the chosen row; they stay 0 when isok is false.
        /// </summary>
        public decimal fs_live, fs_game, fs_fish, fs_sport, fs_chess, fs_lottery, fs_sixlottery;
        public bool isok;
        public int fstype;
        protected void Page_Load(object sender, EventArgs e)
        {
            new usertableBll().agent_session();
            var lgmodel = Session["LoginUser"] as usertableInfo;

            // Re-reading by the stored username and password picks up current values such as
            // agentset and agentgradeid. A null result ends the response.
            var userModelList = new usertableBll().login_userinfo(lgmodel.Username, lgmodel.Password);
            if (userModelList != null)
            {
                lgmodel = userModelList[0];
            }
            else
            {
                Response.End();
            }
            if (lgmodel.Agentid == 0 && (string.IsNullOrWhiteSpace(lgmodel.agentset)))
            {
                string whereMsg = " usertype =2 and is_default=1";
                // A non-zero agentgradeid selects that grade's row instead of the default one.
                if (lgmodel.agentgradeid != 0)
                {
                    whereMsg = "usertype =2 and id = " + lgmodel.agentgradeid.ToString();
                }
                var cutProportionList = new CutProportionBll().SelectAllWhere(whereMsg);
                if (cutProportionList == null)
                {
                    isok = false;
                }
                else
                {
                    // Only the first row is used.
                    var model = cutProportionList[0];
                    fs_live = model.fs_live;
                    fs_game = model.fs_game;
                    fs_fish = model.fs_fish;
                    fs_sport = model.fs_sport;
                    fs_chess = model.fs_chess;
                    fs_lottery = model.fs_lottery;
                    fs_sixlottery = model.fs_sixlottery;
                    // The two sources name the type field differently (fstype and fs_type), and
                    // both are copied into fstype.
                    fstype = model.fstype;
                    isok = true;
                }
            }
            else
            {
                var lowerCutProportionList = new lowercutproportionBll().GetAllWhere(" username=@username",
                    new SqlParameter[] { new SqlParameter("@username", lgmodel.Username) });
                if (lowerCutProportionList == null)
                {
                    isok = false;
                }
                else
                {
                    var model = lowerCutProportionList[0];
                    fs_live = model.fs_live;
                    fs_game = model.fs_game;
                    fs_fish = model.fs_fish;
                    fs_sport = model.fs_sport;
                    fs_chess = model.fs_chess;
                    fs_lottery = model.fs_lottery;
                    fs_sixlottery = model.fs_sixlottery;
                    fstype = model.fs_type;
                    isok = true;
                }
            }
        }
    }
}
