/*
 * Home page of the agent back office. It builds PC and mobile registration links for the logged-in
 * agent and reads the agent's balance. Both links join the agent's bound url from agenturlBll with
 * the agent Id as the i query value. The mobile link also inserts the phoneurl of the default row
 * in defaulturl. Any exception while building them replaces both links with "未绑定域名". The balance
 * comes from the first usertable row matching the agent.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BLL;
using Model;
using DAL;
using System.Data.SqlClient;

namespace AgentManager.admin
{
    public partial class home : System.Web.UI.Page
    {
        public List<agenturlInfo> li = new List<agenturlInfo>();
        public string dlAmount = "0";
        protected void Page_Load(object sender, EventArgs e)
        {
            new usertableBll().agent_session();
            agenturlBll bll = new agenturlBll();
            if (li == null)
            {
                li = new List<agenturlInfo>();
            }

            string webUrl = new usertableBll().GetWeb_Url();
            string path;
            
            if (!string.IsNullOrWhiteSpace(webUrl))
            {
                // A host with more than two dot parts keeps everything from the first dot, e.g.
                // "a.b.c" becomes ".b.c". Two or fewer parts get a leading dot, e.g. "b.c" becomes
                // ".b.c". inviteCode is then the Id followed by this path, such as "15.b.c".
                string[] webUrlInfo = webUrl.Split('.');
                if (webUrlInfo.Count() > 2)
                {
                    path = webUrl.Remove(0, webUrl.IndexOf("."));
                }
                else {
                    path = "." + webUrl;
                }
            } else
            {
                path = "";
            }
            string inviteCode = (Session["LoginUser"] as usertableInfo).Id.ToString() + path;
            string PcUrl;
            string MoUrl;
            string default_url = "";
            try
            {
              
                DataTable dataTable = GetAllDefaultUrl();
                foreach (DataRow dataRow in dataTable.Rows)
                {

                    // If several rows are flagged, the last flagged row wins. If none is flagged,
                    // the mobile path segment stays empty.
                    if (Convert.ToBoolean(dataRow["ifdefault"]))
                    {
                        default_url = dataRow["phoneurl"].ToString();
                    }
                }
                // Only the first bound url is used; an empty list throws here and lands in the
                // catch below.
                PcUrl = bll.GetUrl((Session["LoginUser"] as usertableInfo).Id)[0].url + "/Index/Register?i="
                 + (Session["LoginUser"] as usertableInfo).Id.ToString();
                MoUrl = bll.GetUrl((Session["LoginUser"] as usertableInfo).Id)[0].url + "/" + default_url + "/reg?i="
                 + (Session["LoginUser"] as usertableInfo).Id.ToString();
            }
            catch (Exception)
            {
                PcUrl = "未绑定域名";
                MoUrl = "未绑定域名";
            }
            
            li.Add(new agenturlInfo() { url = "PC端注册链接：" + PcUrl });
            li.Add(new agenturlInfo() { url = "移动端注册链接：" + MoUrl });

            int agentId = (Session["LoginUser"] as usertableInfo).Id;
            DataTable dlTable = getdlAmount(agentId);
            // Rows[0] is read outside the try, so a missing agent row throws out of Page_Load.
            dlAmount = dlTable.Rows[0]["agent_balance"].ToString();
        }

        public DataTable GetAllDefaultUrl() {
            string sql = "select * from defaulturl";
            return Helper.Read_All_Data(sql);
        }
        /// <summary>
        /// 获取代理余额
        /// </summary>
        /// <param name="agentId"></param>
        /// <returns></returns>
        public DataTable getdlAmount(int agentId)
        {
            string sql = "select * from usertable where is_agent = 1 and id = " + agentId.ToString();
            return Helper.Read_All_Data(sql);
        }
    }
}
