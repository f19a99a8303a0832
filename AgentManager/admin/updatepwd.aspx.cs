/*
 * On POST, changes the logged-in user's password through usertableBll.updatepwd, passing empty
 * strings for missing form fields, and shows an alert with the outcome.
 */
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
            if (Request.HttpMethod == "POST")
            {
                var user = Session["LoginUser"] as Model.usertableInfo;
                if (BLL.usertableBll.updatepwd(user.Id, Request.Form["oldpwd"] ?? "", Request.Form["newpwd"] ?? ""))
                {
                    // Updates the session copy too, because lowerlist reloads the user with the
                    // session password and would otherwise find no match.
                    user.Password = Request.Form["newpwd"];
                    Response.Write("<script>alert('密码修改成功')</script>");
                }
                else
                    Response.Write("<script>alert('原密码错误')</script>");
            }
        }
    }
}
