using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AgentManager.admin
{
    public class AdminUI : System.Web.UI.MasterPage
    {
        protected System.Web.UI.WebControls.ContentPlaceHolder head;
        protected System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolder;

        public string user = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            // Every admin page that uses this master depends on this check.
            // Response.Redirect(string) ends the response, so the name below is read only when a
            // login user is in session.
            //判断session有无，没有跳去登陆
            if (this.Session["LoginUser"] == null)
            {
                this.Response.Redirect("/login.aspx");
            }
            // This cast needs the session value to be a Model.usertableInfo.
            user = (this.Session["LoginUser"] as Model.usertableInfo).Myname;
        }
    }
}
