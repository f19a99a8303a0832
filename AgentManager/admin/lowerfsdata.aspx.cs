/*
 * Paged list of money records tagged "f" for the logged-in agent's sub-users. Like the credit
 * page, it defaults the dates to today, rejects a username that is not among the agent's
 * sub-users, counts matches, clamps the page number, and fetches one page of 20.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using BLL;
using Model;

namespace AgentManager.admin
{
    public partial class lowerfsdata : System.Web.UI.Page
    {
        protected string username;
        protected string start;
        protected string end;

        protected int pagesize;
        protected int count;
        protected int pagecount;
        protected int pageindex;
        protected HtmlGenericControl pagebox;
        public List<usertableInfo> li = null;
        public List<Moneydata> li1 = null;

        public lowerfsdata()
        {
            pagesize = 20;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            new usertableBll().agent_session();
            // An absent page parameter converts to 0 and is raised to 1 below; text that is not a
            // number throws.
            pageindex = Convert.ToInt32(Request["page"]);
            username = Request["username"];
            start = Request["starttime"];
            end = Request["endtime"];
            if (username == "" || username == null)
            {
                username = "";
            }
            if (start == null || start == "" || end == null || end == "")
            {
                var date = DateTime.Now.ToString("yyyy-MM-dd");
                start = date;
                end = date;
            }
            li = new usertableBll().lower_Alluserinfo((Session["LoginUser"] as usertableInfo).Id.ToString());
            // Holds whenever reached, because of the defaulting just above.
            if (start != "" && end != "" && username != null)
            {
                if (username != "")
                {
                    // Only the agent's own sub-users can be queried; anything else gets an alert
                    // and no data.
                    if (li.Count(u => u.Username == username) < 1)
                    {
                        Response.Write("<script>alert('请选择您正确的下级会员')</script>");
                        return;
                    }
                }
                // The "f" flag here must match the one in the fetch below so the page count fits
                // the rows.
                count = MoneydataBll.GetRreditCount((Session["LoginUser"] as usertableInfo).Id, username, start, end, "f");
                // Integer ceiling of count over 20, e.g. 41 records give 3 pages.
                pagecount = count % pagesize > 0 ? count / pagesize + 1 : count / pagesize;
                // Page 5 with 3 pages becomes 3; a negative page becomes 1.
                pageindex = pageindex < 1 ? 1 : pageindex > pagecount ? pagecount : pageindex;
                li1 = MoneydataBll.GetRreditdata((Session["LoginUser"] as usertableInfo).Id, username, start, end, pageindex, pagesize, "f");
            }
        }
    }
}
