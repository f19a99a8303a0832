/*
 * Shows the login form and handles its POST. An already logged-in user is sent to index1, and a
 * successful login stores the first matched user in the session.
 */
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
            if (Request.HttpMethod == "POST")
            {
                // Missing form fields become "". Response.Redirect ends the request, so the alert
                // below is written only when no user matched.
                var list = new BLL.usertableBll().login_userinfo(Request.Form["username"] ?? "", Request.Form["password"] ?? "");
                if (list.Count > 0)
                {
                    Session["LoginUser"] = list[0];
                    Response.Redirect("/admin/index1.aspx");
                }
                Response.Write("<script>alert('用户名或密码错误，或该账号不是代理')</script>");
            }
        }
    }
}
