/*
 * Code-behind for a paged list of ConvertRecord entries for the logged-in user's subordinates
 * between starttime and endtime, optionally limited to one username. Missing dates default to
 * today for both ends. A username filter must be in the caller's full subordinate list, which is
 * also kept in li. ConvertRecordBll supplies the count and the requested page, using the same
 * ceiling division and clamping as lowerlist.
 */
namespace AgentManager.admin
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;

    public class lowerrecodedata : Page
    {
        protected int count;
        protected int pagecount;
        protected HtmlGenericControl pagebox;
        protected int pageindex;
        protected int pagesize = 20;
        protected string start;
        public List<Model.usertableInfo> li = null;
        public List<Model.ConvertRecord> li1 = null;
        protected string end;
        protected string username;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["LoginUser"] == null)
                Response.Redirect("/login.aspx");
            pageindex = Convert.ToInt32(Request["page"]);
            username = Request["username"];
            start = Request["starttime"];
            end = Request["endtime"];
            if (username == "" || username == null) username = "";
            // If either date is missing, both are reset to today, so a lone start date is
            // discarded.
            if (start == null || start == "" || end == null || end == "")
            {
                var date = DateTime.Now.ToString("yyyy-MM-dd");
                start = date;
                end = date;
            }
            li = new BLL.usertableBll().lower_Alluserinfo((Session["LoginUser"] as Model.usertableInfo).Id.ToString());
            if (start != "" && end != "" && username != null)
            {
                if (username != "")
                    if (li.Count(u => u.Username == username) < 1)
                    {
                        Response.Write("<script>alert('请选择您正确的下级会员')</script>");
                        // Returns before any query runs, leaving li1 null and count 0.
                        return;
                    }
                var cr = new BLL.ConvertRecordBll();
                count = cr.GetDataCount((Session["LoginUser"] as Model.usertableInfo).Id, username, start, end);
                // Ceiling division: 41 records at 20 per page give 3 pages.
                pagecount = count%pagesize > 0 ? count/pagesize + 1 : count/pagesize;
                // Clamps to 1 through pagecount; with no records, a page above 0 becomes 0.
                pageindex = pageindex < 1 ? 1 : pageindex > pagecount ? pagecount : pageindex;
                li1 = cr.GetAllData((Session["LoginUser"] as Model.usertableInfo).Id, username, start, end, pageindex,
                    pagesize);
            }
        }
    }
}
