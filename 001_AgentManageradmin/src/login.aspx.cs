using System;
using System.Web;

namespace AgentManager.admin
{
    public partial class login : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["LoginUser"] != null)
            {
                Response.Redirect("/admin/index1.aspx");
            }
        }
    }
}
