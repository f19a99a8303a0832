/*
 * After the agent session check, copies the logged-in user's Myname into user for display in the
 * markup.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BLL;
using Model;

namespace AgentManager.admin
{
    public partial class index1 : System.Web.UI.Page
    {
        public string user = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            new usertableBll().agent_session();
            user = (Session["LoginUser"] as usertableInfo).Myname;
        }
    }
}
