/*
 * Only runs the agent session check; the page has no other server-side work.
 */
using System;
using System.Web;
using BLL;
using Model;
namespace AgentManager.admin
{
    public partial class index : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            new usertableBll().agent_session();
        }
    }
}
