/*
 * Logs out by clearing the LoginUser session entry that the other pages read to identify the user,
 * then redirects to the login page.
 */
namespace AgentManager.admin
{
    using System;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;

    public class _out : Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Session["LoginUser"] = null;
            Response.Redirect("/login.aspx");
        }
    }
}
