namespace AgentManager.admin
{
    using System;
    using System.Web.UI;

    public class updatepwd : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["LoginUser"] == null)
                Response.Redirect("/login.aspx");
        }
    }
}
