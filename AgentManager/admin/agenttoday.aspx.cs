/*
 * Checks the agent session, then loads read_agentDesc's name-to-count dictionary for the logged-in
 * agent's Id into res for the markup.
 */
using System;
using System.Collections.Generic;
using System.Web;
using BLL;

namespace AgentManager.admin
{
    public partial class agenttoday : System.Web.UI.Page
    {
        protected Dictionary<string, int> res;

        protected void Page_Load(object sender, EventArgs e)
        {
            new usertableBll().agent_session();
            res = new usertableBll().read_agentDesc((Session["LoginUser"] as Model.usertableInfo).Id);
        }
    }
}
