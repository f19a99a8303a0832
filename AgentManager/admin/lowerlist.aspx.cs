/*
 * Code-behind for a paged list of the logged-in user's subordinates, optionally filtered to one
 * username, plus the user's own rebate proportions for display. Page_Load fills li2 and li1 with
 * subordinate lists and validates the filter against li1. It then counts and pages the matching
 * rows into li and reloads the user from storage. Rates come from a CutProportion row when the
 * user has no Agentid and no agentset, and otherwise from the user's own lowercutproportion row.
 * isok reports whether rates were found, and Getagentfs formats any user's rates as text.
 */
namespace AgentManager.admin
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;

    public class lowerlist : Page
    {
        protected int count;
        protected int pagecount;
        protected HtmlGenericControl pagebox;
        protected int pageindex;
        /// <summary>
        /// Rows per page; it is also the divisor for pagecount.
        /// </summary>
        protected int pagesize = 20;
        /// <summary>
        /// True only when a rate row was found, so the fs fields below hold values from the
        /// database.
        /// </summary>
        public bool isok;
        /// <summary>
        /// li is the current page of subordinates, li1 is the full subordinate list used for
        /// validation, and li2 is up to 500 subordinates.
        /// </summary>
        public List<Model.usertableInfo> li = null;
        public List<Model.usertableInfo> li1 = null;
        public List<Model.usertableInfo> li2 = null;
        protected string username;

        /// <summary>
        /// The rate fields hold stored fractions, not percentages.
        /// </summary>
        public decimal fs_chess;
        public decimal fs_fish;
        public decimal fs_game;
        public decimal fs_live;
        public decimal fs_lottery;
        public decimal fs_sixlottery;
        public decimal fs_sport;
        public int fstype;

        /// <summary>
        /// Returns an empty string for a blank name or when no record exists. Otherwise it returns
        /// a line with the type label (1 for turnover, any other value for profit) and each
        /// proportion times 100 to two decimals, so 0.015 shows as 1.50%.
        /// </summary>
        protected string Getagentfs(string name)
        {
            var fsText = "";
            if (!string.IsNullOrWhiteSpace(name))
            {
                var list = new BLL.lowercutproportionBll().GetAllWhere(" username = @username",
                    new SqlParameter[] {new SqlParameter("@username", name)});
                if (list != null)
                    fsText =
                        (list[0].fs_type == 1 ? "反水类型：流水" : "反水类型：盈利") + ",真人:" +
                        (list[0].fs_live*100).ToString("F2") + "%,电子:" + (list[0].fs_game*100).ToString("F2") +
                        "%,捕鱼:" +
                        (list[0].fs_fish*100).ToString("F2") + "%,体育:" + (list[0].fs_sport*100).ToString("F2") + "%,棋牌:" +
                        (list[0].fs_chess*100).ToString("F2") + "%,彩票:" + (list[0].fs_lottery*100).ToString("F2") +
                        "%,六合彩:" +
                        (list[0].fs_sixlottery*100).ToString("F2") + "%";
            }
            return fsText;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["LoginUser"] == null)
                Response.Redirect("/login.aspx");
            // A missing page parameter converts to 0, which is raised to 1 below; non-numeric text
            // throws.
            pageindex = Convert.ToInt32(Request["page"]);
            username = Request["username"];
            // Page 1 with 500 rows and an empty filter, so li2 holds at most 500 subordinates.
            li2 = new BLL.usertableBll().lower_userinfo((Session["LoginUser"] as Model.usertableInfo).Id.ToString(), "", 1,
                500);
            li1 = new BLL.usertableBll().lower_Alluserinfo((Session["LoginUser"] as Model.usertableInfo).Id.ToString());
            if (username == "" || username == null) username = "";
            // An empty filter lists all subordinates. A non-empty filter must match a Username in
            // li1; otherwise li stays empty and an alert script is written.
            if (username == "" || li1.Count(u => u.Username == username) > 0)
            {
                count = new BLL.usertableBll().lower_count((Session["LoginUser"] as Model.usertableInfo).Id.ToString(),
                    username);
                // Ceiling division: 45 rows at 20 per page give 3 pages, and 40 rows give 2.
                pagecount = count%pagesize > 0 ? count/pagesize + 1 : count/pagesize;
                // Clamps the page to 1 through pagecount. With no rows pagecount is 0, so a
                // requested page 0 becomes 1 but page 2 becomes 0.
                pageindex = pageindex < 1 ? 1 : pageindex > pagecount ? pagecount : pageindex;
                li = new BLL.usertableBll().lower_userinfo((Session["LoginUser"] as Model.usertableInfo).Id.ToString(),
                    username, pageindex, pagesize);
                if (li == null)
                    li = new List<Model.usertableInfo>();
            }
            else
            {
                li = new List<Model.usertableInfo>();
                Response.Write("<script>alert('请选择您正确的下级会员')</script>");
            }
            var loginUser = Session["LoginUser"] as Model.usertableInfo;
            // Reloads the user by username and session password so the checks below use stored
            // values. With no match, the response ends.
            var userModelList = new BLL.usertableBll().login_userinfo(loginUser.Username, loginUser.Password);
            if (userModelList != null)
                loginUser = userModelList[0];
            else
                Response.End();
            // With Agentid 0 and no agentset, the rates come from the usertype-2 CutProportion row
            // marked is_default, or from the row whose id equals agentgradeid when that is
            // non-zero.
            if (loginUser.Agentid == 0 && string.IsNullOrWhiteSpace(loginUser.agentset))
            {
                var whereMsg = " usertype =2 and is_default=1";
                if (loginUser.agentgradeid != 0)
                    whereMsg = "usertype =2 and id = " + loginUser.agentgradeid;
                var cutProportionList = new BLL.CutProportionBll().SelectAllWhere(whereMsg);
                if (cutProportionList == null)
                    isok = false;
                else
                {
                    // Only the first returned row is used.
                    var model = cutProportionList[0];
                    fs_live = model.fs_live;
                    fs_game = model.fs_game;
                    fs_fish = model.fs_fish;
                    fs_sport = model.fs_sport;
                    fs_chess = model.fs_chess;
                    fs_lottery = model.fs_lottery;
                    fs_sixlottery = model.fs_sixlottery;
                    fstype = model.fstype;
                    isok = true;
                }
            }
            else
            {
                // Otherwise the user's own row in the table written by addagent supplies the
                // rates; only the first row is used.
                var lowerCutProportionList = new BLL.lowercutproportionBll().GetAllWhere(" username = @username",
                    new SqlParameter[] {new SqlParameter("@username", loginUser.Username)});
                if (lowerCutProportionList == null)
                    isok = false;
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
