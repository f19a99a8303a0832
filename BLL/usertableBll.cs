/*
 * Handles user and agent accounts. It checks the logged-in session against the database, changes
 * balances and passwords, registers users after stripping markup characters, runs logins and
 * lookups, and turns user table rows into usertableInfo objects. Most methods pass straight to
 * DAL.usertableDal and differ in how they shape the result: DataTableToModel returns an empty list
 * for a null table, read_userinfo_where returns null, and read_agentDesc indexes fixed table
 * cells. Session and client IP come from HttpContext.Current, so those methods need a live ASP.NET
 * request.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;


namespace BLL
{
        /// <summary>
        /// 用户业务
        /// </summary>
        public class usertableBll
        {

            /// <summary>
            /// Redirects to /login.aspx when the session has no LoginUser. Otherwise it asks the
            /// DAL whether the stored user name still passes its check; if not, it clears the
            /// session entry and redirects.
            /// </summary>
            public void agent_session()
            {
                if (System.Web.HttpContext.Current.Session["LoginUser"] == null)
                {
                    System.Web.HttpContext.Current.Response.Redirect("/login.aspx");
                }
                else
                {
                    // The session value is read with as, so an object of another type gives null.
                    Model.usertableInfo u = System.Web.HttpContext.Current.Session["LoginUser"] as Model.usertableInfo;
                    // A blank user name skips the database check and leaves the session as it is.
                    if (!string.IsNullOrWhiteSpace(u.Username))
                    {
                        if (!new DAL.usertableDal().agent_session(u.Username))
                        {
                            // Clearing the entry first means the next call finds no LoginUser and
                            // takes the first branch straight to login.
                            System.Web.HttpContext.Current.Session["LoginUser"] = null;
                            System.Web.HttpContext.Current.Response.Redirect("/login.aspx");
                            System.Web.HttpContext.Current.Response.End();
                        }
                    }
                }
            }

            //查找用户余额
            public static int read_money(int id)
            {
                return DAL.usertableDal.read_money(id);
            }
            //更新用户余额
            public bool update_user_money(int id, int money, Model.usertableInfo.Money_Jia_Jian jj)
            {
                return new DAL.usertableDal().update_user_money(id, money, jj);
            }
            /// <summary>
            /// Same argument shape as update_user_money, routed to the DAL's updateAgentBalance.
            /// </summary>
            public bool updateAgentBalance(int id, int money, Model.usertableInfo.Money_Jia_Jian jj)
            {
                return new DAL.usertableDal().updateAgentBalance(id, money, jj);
            }
            public static bool updatepwd(int id, string oldpwd, string newpwd)
            {
                return new DAL.usertableDal().updatepwd(id, oldpwd, newpwd);
            }
            #region   IP操作相关

            /// <summary>
            /// 获取域名前缀 
            /// </summary>
            /// <returns></returns>
            public string GetWeb_Url()
            {
                return new DAL.usertableDal().GetWeb_Url();
            }


            /// <summary>   
            /// 获取客户端真实IP地址   
            /// </summary>   
            /// <returns></returns>   
            public static String GetIP()
            {
                String ip = "";
                // Uses the forwarded header when it is present and non-empty; otherwise it returns
                // the direct connection address from REMOTE_ADDR.
                if (System.Web.HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"] == null || System.Web.HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"] == String.Empty)
                {
                    ip = System.Web.HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];
                }
                else//如果使用代理，获取真实IP  
                {
                    // Removes spaces and splits on commas, keeping the first entry, which by
                    // convention is the client end of a proxy chain. A header of two entries
                    // separated by ", " yields the first entry with no spaces.
                    string[] ips = System.Web.HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"].Replace(" ", "").Split(',');
                    if (ips.Length > 0)
                    {
                        ip = ips[0];
                    }
                }
                return ip;
            }
            #endregion
            //注册
            public bool regster(Model.usertableInfo m)
            {
                // Strips markup and quote characters from Myname, Myoutmoneypassword, Myphone and
                // Username before storing. Each must be non-null, because Repstr calls Replace on
                // it directly.
                m.Myname = Repstr(m.Myname);
                m.Myoutmoneypassword = Repstr(m.Myoutmoneypassword);
                m.Myphone = Repstr(m.Myphone);
                // Registration time and IP are set here, overwriting anything the caller put in m.
                m.Regdatetime = System.DateTime.Now;
                m.Regip = GetIP();
                m.Username = Repstr(m.Username);

                // Success means the first cell of the DAL's table reads exactly "1"; a null table,
                // no rows or any other value count as failure.
                DataTable dt = new DAL.usertableDal().regster(m);
                if (dt == null)
                    return false;
                else
                {
                    if (dt.Rows == null)
                        return false;
                    else
                    {
                        if (dt.Rows.Count > 0)
                        {
                            return !string.IsNullOrEmpty(dt.Rows[0][0].ToString()) && dt.Rows[0][0].ToString() == "1";
                        }
                        else
                            return false;
                    }
                }
            }
            /// <summary>
            /// 字符串替换
            /// </summary>
            /// <param name="str">要替换的字符串</param>
            /// <returns></returns>
            public string Repstr(string str)
            {
                // Angle brackets are removed before newlines become "<br />", so the inserted tag
                // survives; "a<b>\nc" becomes "ab<br />c". str must not be null.
                str = str.Replace("<", "");
                str = str.Replace(">", "");
                str = str.Replace("'", "");
                str = str.Replace("\"", "");
                str = str.Replace("\\", "");
                str = str.Replace("\n", "<br />");
                return str;
            }
            //检查用户名是否有重复
            public bool reg_existx(string username)
            {
                // The name goes through Repstr as in regster, so the check compares against the
                // stored form; "o'neil" is checked as "oneil".
                return new DAL.usertableDal().reg_existx(Repstr(username));
            }
            //用户管理员登录
            public List<usertableInfo> login_userinfo(string username, string password)
            {
                // username and password go to the DAL unchanged, without Repstr, and the rows
                // become models through DataTableToModel.
                DataTable dt = new DAL.usertableDal().login_userinfo(username, password);
                return DataTableToModel(dt);
            }
            //查询其他类型的账户

            public List<usertableInfo> lower_userinfo(string agentid, string username, int pageindex, int pagesize)
            {
                DataTable dt = new DAL.usertableDal().lower_userinfo(agentid, username, pageindex, pagesize);
                return DataTableToModel(dt);
            }

            public string[] Read_AgentToUsername(string username)
            {
                return new DAL.usertableDal().Read_AgentToUsername(username);
            }

            public List<usertableInfo> lower_Alluserinfo(string agentid)
            {
                DataTable dt = new DAL.usertableDal().lower_Alluserinfo(agentid);
                return DataTableToModel(dt);
            }
            //查找用户数量
            public int lower_count(string agentid, string username)
            {
                return new DAL.usertableDal().lower_count(agentid, username);
            }

            //转换成model
            public List<usertableInfo> DataTableToModel(System.Data.DataTable dt)
            {
                // A null table gives an empty list, never null.
                List<usertableInfo> _UserInfoList = new List<usertableInfo>();
                if (dt != null)

                    foreach (System.Data.DataRow dr in dt.Rows)
                    {

                        // Every listed column must exist and hold a convertible value.
                        // is_blacklist and addagent go through ToString, so they need text
                        // Convert.ToBoolean accepts, such as "True" or "False". Only agent_balance
                        // tolerates a missing value: null or DBNull prints as "" and maps to 0.
                        usertableInfo u = new usertableInfo()
                        {
                            Id = Convert.ToInt32(dr["id"]),
                            Is_agent = Convert.ToBoolean(dr["is_agent"]),
                            Agentid = Convert.ToInt32(dr["agentid"]),
                            Is_stop = Convert.ToBoolean(dr["is_stop"]),
                            Lastonlinedatetime = Convert.ToDateTime(dr["lastonlinedatetime"]),
                            Loginaddress = dr["loginaddress"].ToString(),
                            Logincount = Convert.ToInt32(dr["logincount"]),
                            Logindatetime = Convert.ToDateTime(dr["logindatetime"]),
                            Loginip = dr["loginip"].ToString(),
                            Mybankaddress = dr["mybankaddress"].ToString(),
                            Mybankname = dr["mybankname"].ToString(),
                            Mybanknum = dr["mybanknum"].ToString(),
                            Mymoney = Convert.ToInt32(dr["mymoney"]),
                            Myname = dr["myname"].ToString(),
                            Myoutmoneypassword = dr["myoutmoneypassword"].ToString(),
                            Myphone = dr["myphone"].ToString(),
                            Online = Convert.ToInt16(dr["online"]),
                            Password = dr["password"].ToString(),
                            Regaddress = dr["regaddress"].ToString(),
                            Regdatetime = Convert.ToDateTime(dr["regdatetime"]),
                            Regip = dr["regip"].ToString(),
                            Username = dr["username"].ToString(),
                            is_blacklist = Convert.ToBoolean(dr["is_blacklist"].ToString()),
                            gamepassword = dr["gamepassword"].ToString(),
                            agentset = dr["agentset"].ToString(),
                            ptgradeid = Convert.ToInt32(dr["ptgradeid"].ToString()),
                            agentgradeid = Convert.ToInt32(dr["agentgradeid"].ToString()),

                            addagent = Convert.ToBoolean(dr["addagent"].ToString()),
                            agent_balance = Convert.ToInt32(string.IsNullOrEmpty(dr["agent_balance"]?.ToString()) ? 0 : dr["agent_balance"]),
                        };
                        _UserInfoList.Add(u);
                    }
                return _UserInfoList;
            }
            // 后台读取代理商栏信息
            public Dictionary<string, int> read_agentDesc(int id)
            {
                // The DAL must return at least four tables, each with a first row of three
                // columns, and any shorter table throws. Each key takes one fixed cell; in the
                // third table, column 0 maps to zsy while columns 1 and 2 map to ztz and zyxtz.
                List<DataTable> dt = new DAL.usertableDal().read_agentDesc(id);
                return new Dictionary<string, int>()
            {
                {"hyzs",Convert.ToInt32(dt[0].Rows[0][0]) },
                {"zxhy",Convert.ToInt32(dt[0].Rows[0][1]) },
                {"xzhy",Convert.ToInt32(dt[0].Rows[0][2]) },
                {"zck",Convert.ToInt32(dt[1].Rows[0][0]) },
                {"zhk",Convert.ToInt32(dt[1].Rows[0][1]) },
                {"ztk",Convert.ToInt32(dt[1].Rows[0][2]) },
                {"ztz",Convert.ToInt32(dt[2].Rows[0][1]) },
                {"zyxtz",Convert.ToInt32(dt[2].Rows[0][2]) },
                {"zsy",Convert.ToInt32(dt[2].Rows[0][0]) },
                {"xjdl",Convert.ToInt32(dt[3].Rows[0][0]) },
                {"zshy",Convert.ToInt32(dt[3].Rows[0][1]) },
                {"zsdl",Convert.ToInt32(dt[3].Rows[0][2]) }
            };
            }

            /// <summary>
            /// 代理添加
            /// </summary>
            /// <param name="name">账号</param> 
            /// <returns></returns>
            public bool updata_add_agent(string name)
            {
                return new DAL.usertableDal().updata_add_agent(name);

            }
            /// <summary>
            /// 移除代理
            /// </summary>
            /// <param name="name">账号</param> 
            /// <returns></returns>
            public bool updata_delete_agent(string name)
            {
                return new DAL.usertableDal().updata_delete_agent(name);

            }
            /// <summary>
            /// 查询账号信息
            /// </summary>
            /// <param name="where">查询条件</param> 
            /// <returns></returns>
            public List<usertableInfo> read_userinfo_where(string where)
            {
                usertableInfo gi = null;
                List<usertableInfo> gl = null;
                DataTable dt = new DAL.usertableDal().read_userinfo_where(where);
                // A null table yields null, unlike DataTableToModel, which yields an empty list;
                // an empty table gives an empty list.
                if (dt != null)
                {
                    gl = new List<usertableInfo>();
                    foreach (DataRow dr in dt.Rows)
                    {
                        // This mapping does not read is_blacklist, addagent or agent_balance, so
                        // those stay at their defaults, unlike in DataTableToModel.
                        gi = new usertableInfo()
                        {
                            Id = Convert.ToInt32(dr["id"]),
                            Is_agent = Convert.ToBoolean(dr["is_agent"]),
                            Agentid = Convert.ToInt32(dr["agentid"]),
                            Is_stop = Convert.ToBoolean(dr["is_stop"]),
                            Lastonlinedatetime = Convert.ToDateTime(dr["lastonlinedatetime"]),
                            Loginaddress = dr["loginaddress"].ToString(),
                            Logincount = Convert.ToInt32(dr["logincount"]),
                            Logindatetime = Convert.ToDateTime(dr["logindatetime"]),
                            Loginip = dr["loginip"].ToString(),
                            Mybankaddress = dr["mybankaddress"].ToString(),
                            Mybankname = dr["mybankname"].ToString(),
                            Mybanknum = dr["mybanknum"].ToString(),
                            Mymoney = Convert.ToInt32(dr["mymoney"]),
                            Myname = dr["myname"].ToString(),
                            Myoutmoneypassword = dr["myoutmoneypassword"].ToString(),
                            Myphone = dr["myphone"].ToString(),
                            Online = Convert.ToInt16(dr["online"]),
                            Password = dr["password"].ToString(),
                            Regaddress = dr["regaddress"].ToString(),
                            Regdatetime = Convert.ToDateTime(dr["regdatetime"]),
                            Regip = dr["regip"].ToString(),
                            Username = dr["username"].ToString(),
                            
                            ptgradeid = Convert.ToInt32(dr["ptgradeid"]),
                            agentgradeid = Convert.ToInt32(dr["agentgradeid"]),
                            gamepassword = dr["gamepassword"].ToString(),
                            agentset = dr["agentset"].ToString()
                        };
                        gl.Add(gi);
                    }

                }
                return gl;
            }
        }
    
}
