/*
 * Paged list of bet records for the logged-in agent's sub-users. Page_Load reads the page number,
 * defaults the dates to today, and checks any requested username against the agent's sub-users. It
 * then counts the matching records, clamps the page number, and fetches that page with pagesize
 * 20.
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
    public partial class lowerbetdata : System.Web.UI.Page
    {
        protected string username, start, end;

        protected int pagesize;
        protected int count;
        protected int pagecount;
        protected int pageindex;
        protected HtmlGenericControl pagebox;
        public List<usertableInfo> li = null;
        public List<Model.GetApiData> li1 = null;

        public lowerbetdata()
        {
            pagesize = 20;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            new usertableBll().agent_session();
            // A missing page value gives 0 and is clamped later; a non-numeric value makes
            // Convert.ToInt32 throw.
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
            // After the defaulting above, this condition always holds.
            if (start != "" && end != "" && username != null)
            {
                if (username != "")
                {
                    if (li.Count(u => u.Username == username) < 1)
                    {
                        Response.Write("<script>alert('请选择您正确的下级会员')</script>");
                        return;
                    }
                }
                count = BLL.GetApiData.GetDataCount((Session["LoginUser"] as usertableInfo).Id, username, "",
                        start, end);
                // Ceiling division: 45 records give 3 pages, and 40 give 2.
                pagecount = count % pagesize > 0 ? count / pagesize + 1 : count / pagesize;
                // Page 0 becomes 1, and page 9 with 3 pages becomes 3. With no records pagecount
                // is 0, so page 1 stays 1 but page 2 becomes 0.
                pageindex = pageindex < 1 ? 1 : pageindex > pagecount ? pagecount : pageindex;
                li1 = BLL.GetApiData.GetAllData((Session["LoginUser"] as usertableInfo).Id, username, "",
                        start, end, pageindex, pagesize);
            }
        }
    }
}
