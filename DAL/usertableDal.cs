/*
 * Data access for usertable: login and registration, agent checks and toggles, balance changes,
 * password change, downline listings and the agent dashboard figures. Every query goes through
 * Helper. The methods treat a null DataTable from Helper.Read_All_Data as "no match", and
 * otherwise read Rows[0] directly. An agent's downline is defined throughout as users whose
 * agentid equals the agent's id or whose agentset contains ",id,". regster builds that
 * comma-wrapped agentset when it inserts a user, so the listing and counting queries depend on its
 * format. read_userinfo maps one row from read_userinfo1 into a usertableInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Model;
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
    /// <summary>
    /// 用户表数据处理类
    /// </summary>
    public class usertableDal
    {
        /// <summary>
        /// 判断是否是代理
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool agent_session(string name)
        {
            string sqlstr = "select is_agent from usertable where username = @username";
            SqlParameter[] ss ={
                                  new SqlParameter("@username",name)
                              };
            DataTable dt = Helper.Read_All_Data(sqlstr, ss);
            // An unknown user (null table) and a false is_agent both give false. A DBNull in
            // is_agent makes Convert.ToBoolean throw.
            if (dt == null || !Convert.ToBoolean(dt.Rows[0][0]))
            {
                return false;
            }
            else { return true; }
        }

        /// <summary>
        /// 获取官网地址
        /// </summary>
        public string GetWeb_Url()
        {
            // There is no ORDER BY, so which systemseting row counts as "top 1" is up to the
            // server.
            string sqlstr = " select top 1 web_url from systemseting";
            DataTable dt = Helper.Read_All_Data(sqlstr);
            if (dt == null)
            {
                // Missing settings give an empty string rather than null.
                return "";
            }
            else { return dt.Rows[0][0].ToString(); }
        }
        /// <summary>
        /// 通过用户名获取其上级代理或该用户时代理
        /// </summary>
        /// <param name="username">用户名</param>
        /// <returns></returns>
        public string[] Read_AgentToUsername(string username)
        {
            // Finds the direct parent, meaning the row whose id equals this user's agentid. The
            // returned array holds username, myname and id in that order.
            string sqlstr = "select username,myname,id from usertable where id=(select top 1 agentid from usertable where username=@username)";
            SqlParameter[] ss ={
                                  new SqlParameter("@username",username)
                              };
            DataTable dt = Helper.Read_All_Data(sqlstr, ss);
            //表示存在该代理
            if (dt != null)
            {
                // A non-null table is taken to hold the parent row, and its first row is used.
                return new string[] { dt.Rows[0]["username"].ToString(), dt.Rows[0]["myname"].ToString(), dt.Rows[0]["id"].ToString() };
            }
            else
            {
                //如果未找到上级代理，判断是否为代理
                sqlstr = "select is_agent from usertable where username=@username";
                // This is the fallback when no parent row is found: it checks whether the user
                // itself is an agent.
                ss = new SqlParameter[] { new SqlParameter("@username", username) };
                dt = Helper.Read_All_Data(sqlstr, ss);
                //表示不存在该代理,返回全部置空的字符串数组
                if (dt == null)
                {
                    // An unknown user and a non-agent both get three empty strings. The comparison
                    // against "True" works because a bool column's ToString gives "True" or
                    // "False". An agent without a parent gets its own name in slot 0, with name
                    // and id left empty.
                    return new string[] { "", "", "" };
                }
                //是否为代理
                else if (dt.Rows[0][0].ToString() != "True")
                {
                    //不是代理
                    return new string[] { "", "", "" };
                }
                else
                {
                    //是代理
                    return new string[] { username, "", "" };
                }
            }
        }

        /// <summary>
        /// 通过id获取额度
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static int read_money(int id)
        {
            SqlParameter[] ss ={
                                  new SqlParameter("@id",id)
                              };
            // Looks up the mymoney column by primary id.
            DataTable dt = Helper.Read_All_Data("select mymoney from usertable where id=@id", ss);
            if (dt != null)
            {
                // An unknown id returns 0, the same value as a zero balance, so callers cannot
                // tell the two apart from the result.
                return Convert.ToInt32(dt.Rows[0]["mymoney"]);
            }
            else return 0;

        }
        /// <summary>
        /// 更新额度
        /// </summary>
        /// <param name="id"></param>
        /// <param name="money"></param>
        /// <param name="jj"></param>
        /// <returns></returns>
        public bool update_user_money(int id, int money, usertableInfo.Money_Jia_Jian jj)
        {
            // The change is applied inside the UPDATE as mymoney=mymoney-@money or
            // mymoney=mymoney+@money, chosen by jj. The new balance is computed by the database
            // from the stored value rather than read first and written back.
            string sqlstr = "update usertable set mymoney=mymoney";
            switch (jj)
            {
                case usertableInfo.Money_Jia_Jian.Jian: sqlstr += "-"; break;
                case usertableInfo.Money_Jia_Jian.Jia: sqlstr += "+"; break;
            }
            sqlstr += "@money where id=@id";
            SqlParameter[] ss ={
                                  new SqlParameter("@money",money),
                                  new SqlParameter("@id",id)
                              };
            // Only the row with the given id changes; the bool comes from Helper.Execute_Data.
            return Helper.Execute_Data(sqlstr, ss);
        }

        /// <summary>
        /// 修改代理商余额
        /// </summary>
        /// <param name="id"></param>
        /// <param name="money"></param>
        /// <param name="jj"></param>
        /// <returns></returns>
        public bool updateAgentBalance(int id, int money, usertableInfo.Money_Jia_Jian jj)
        {
            // Same pattern as update_user_money, applied to the agent_balance column.
            string sqlstr = "update usertable set agent_balance=agent_balance";
            switch (jj)
            {
                case usertableInfo.Money_Jia_Jian.Jian: sqlstr += "-"; break;
                case usertableInfo.Money_Jia_Jian.Jia: sqlstr += "+"; break;
            }
            sqlstr += "@money where id=@id";
            SqlParameter[] ss ={
                                  new SqlParameter("@money",money),
                                  new SqlParameter("@id",id)
                              };
            return Helper.Execute_Data(sqlstr, ss);
        }
        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="id">根据id修改</param>
        /// <param name="oldpwd"></param>
        /// <param name="newpwd"></param>
        /// <returns></returns>
        public bool updatepwd(int id, string oldpwd, string newpwd)
        {
            // The old password is part of the WHERE, so a wrong oldpwd matches no row and the
            // password stays unchanged.
            string sqlstr = "update usertable set [password]=@newpwd where id=@id and [password]=@oldpwd";
            SqlParameter[] ss ={
                                  new SqlParameter("@id",id),
                                  new SqlParameter("@oldpwd",oldpwd),
                                  new SqlParameter("@newpwd",newpwd)
                              };
            return Helper.Execute_Data(sqlstr, ss);
        }

        /// <summary>
        /// 会员注册
        /// </summary>
        /// <returns></returns>
        public DataTable regster(Model.usertableInfo m)
        {
            StringBuilder sql = new StringBuilder();
            // Runs as one batch in a named transaction. If the username exists, it selects 0.
            // Otherwise it builds the new agentset from the parent's row and inserts the user. An
            // error caught by CATCH or reported by @@ERROR leads to rollback and SELECT 0;
            // otherwise the batch commits and selects 1. Agentset example: parent id 5 with
            // agentset ",2," gives ",5,2,". A parent agentset of length 2 or less gives ",5,". In
            // the duplicate branch, SELECT 0 runs first and the commit branch's SELECT 1 follows.
            sql.Append(" BEGIN TRAN Tran_Money  " +
                        " DECLARE @tran_error int; " +
                       " SET @tran_error = 0; " +
                      " BEGIN TRY " +
                    " IF (select COUNT(*) from  usertable where username =@username) > 0 " +
                     " BEGIN " +
                      " SELECT 0" +
                     "  END " +
                     "  ELSE " +
                     "  BEGIN " +
                     "declare @agents nvarchar(max) "+
                    " select @agents ="+
                    " ','+@agentid  + case when Len(agentset)>2 then agentset else ','"+
                    " end  from usertable where id = @agentid"+
                    " insert into usertable(regwebsite, "+
                    " agentset,is_agent,username,password,myname,myphone,myoutmoneypassword,regaddress,regip,regdatetime,loginaddress,loginip,logindatetime,lastonlinedatetime,agentid,gamepassword) " +
                    "  values(@regwebsite,@agents,@is_agent,@username,@password,@myname,@myphone,@myoutmoneypassword,@address,@ip,@nowtime,@address,@ip,@nowtime,@nowtime,@agentid,@gamepassword)" +
                     "  SET @tran_error = @tran_error + @@ERROR;\t\t " +
                     "  END " +
                    " END TRY " +
                    " BEGIN CATCH " +

                    " PRINT '出现异常，错误编号：' + convert(varchar,error_number()) + ',错误消息：' + error_message() " +
                    " SET @tran_error = @tran_error + 1 " +

                    " END CATCH " +
                    " IF(@tran_error > 0) " +
                    " BEGIN " +
                    "  ROLLBACK TRAN; " +
                    "  SELECT 0; " +
                    " END " +
                    " ELSE " +
                    " BEGIN " +
                    "   COMMIT TRAN; " +
                    "   SELECT 1; " +
                    " END ");
            string sqlstr = sql.ToString();
            // @agentid is passed as a string so that ","+@agentid concatenates text instead of
            // converting "," to int; the id comparison still works through implicit conversion.
            // @gamepassword gets m.Password, so the game password starts equal to the login
            // password. @address, @ip and @nowtime fill both the registration columns and the
            // login columns.
            SqlParameter[] ss ={
                                   new SqlParameter("@regwebsite",m.regwebsite),
                                    new SqlParameter("@is_agent",m.Is_agent),
                                   new SqlParameter("@username",m.Username),
                                  new SqlParameter("@password",m.Password),
                                   new SqlParameter("@myname",m.Myname),
                                   new SqlParameter("@myphone",m.Myphone),
                                   new SqlParameter("@myoutmoneypassword",m.Myoutmoneypassword),
                                   new SqlParameter("@address",m.Regaddress),
                                   new SqlParameter("@ip",m.Regip),
                                   new SqlParameter("@nowtime",m.Regdatetime),
                                   new SqlParameter("@agentid",m.Agentid.ToString()),
                                   new SqlParameter("@gamepassword",m.Password)
                                   
                               };
            // The caller reads the outcome from the selected value in the returned table.
            return Helper.Read_All_Data(sqlstr, ss);

        }

        /// <summary>
        /// 判断账号是否未被注册
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        public bool reg_existx(string username)
        {
            SqlParameter[] ss ={
                                   new SqlParameter("@username",username)
                               };
            // Returns true when the name is free. A non-null table means a row with that username
            // already exists.
            if (Helper.Read_All_Data("select id from usertable where username=@username",ss)!=null)
            {
                return false;
            }
            else return true;
        }

        /// <summary>
        /// 会员登陆
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public DataTable login_userinfo(string username, string password)
        {
            SqlParameter[] ss ={
                                   new SqlParameter("@username",username),
                                   new SqlParameter("@pwd",password)
                               };
            // Only rows with is_agent=1 can log in through this query, so a valid non-agent
            // account gets the same result as a wrong password.
            return Helper.Read_All_Data("select * from usertable where username=@username and password=@pwd and is_agent=1", ss);
        }

        /// <summary>
        /// 代理会员信息分页
        /// </summary>
        /// <param name="agentid"></param>
        /// <param name="username"></param>
        /// <param name="pageindex"></param>
        /// <param name="pagesize"></param>
        /// <returns></returns>
        public DataTable lower_userinfo(string agentid, string username, int pageindex, int pagesize)
        {
            // Lists the agent's downline, optionally narrowed to one username. Only an empty
            // string skips the username filter; null still appends it.
            string sqlstr = "select * from( select * ,ROW_NUMBER() over(order by id desc)TT from usertable where (agentid=@agentid or agentset like '%,'+ convert(nvarchar(50),@agentid) +',%' )";
            sqlstr = username == "" ? sqlstr : sqlstr + " and username=@username ";
            // The page window is computed as in the moneydata paging: TT from
            // (pageindex-1)*pagesize+1 to pageindex*pagesize, newest id first.
            sqlstr = sqlstr + " )TTT " + " WHERE TTT.TT between " + ((pageindex - 1) * pagesize + 1) + " and " + (pageindex * pagesize) + "  order by(id) desc ";
            SqlParameter[] ss ={
                                   new SqlParameter("@agentid",agentid),
                                   new SqlParameter("@username",username)
                               };
            return Helper.Read_All_Data(sqlstr, ss);
        }

        /// <summary>
        /// 获取所有代理会员述信息
        /// </summary>
        /// <param name="agentid">代理id</param>
        /// <returns></returns>

        public DataTable lower_Alluserinfo(string agentid)
        {
            // Same downline filter as lower_userinfo, with no paging and no username narrowing.
            string sqlstr = "select * from usertable where (agentid=@agentid or agentset like '%,'+ convert(nvarchar(50),@agentid) +',%' ) ";
        
            
            SqlParameter[] ss ={
                                   new SqlParameter("@agentid",agentid),
            };
            return Helper.Read_All_Data(sqlstr, ss);
        }


        /// <summary>
        /// 代理会员分页条数
        /// </summary>
        /// <param name="agentid"></param>
        /// <param name="username"></param>
        /// <returns></returns>
        public int lower_count(string agentid, string username)
        {
            // Uses the same filter and the same empty-string rule as lower_userinfo, so page
            // totals line up with its pages.
            string sqlstr = "select Count(*) from usertable where (agentid=@agentid or agentset like '%,'+ convert(nvarchar(50),@agentid) +',%' )  ";
            sqlstr = username == "" ? sqlstr : sqlstr + " and username=@username ";
            SqlParameter[] ss ={
                                   new SqlParameter("@agentid",agentid),
                                   new SqlParameter("@username",username)
                               };
            // Count(*) yields one row, read directly.
            return Convert.ToInt32(Helper.Read_All_Data(sqlstr, ss).Rows[0][0]);
        }

        /// <summary>
        /// 代理今日会员数
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public List<DataTable> read_agentDesc(int id)
        {
            // Returns four single-row tables in a fixed order, and callers index the list by
            // position: [0] user counts, [1] moneydata sums, [2] getapidata sums, [3] downline
            // makeup.
            List<DataTable> dts = new List<DataTable>();
            //会员人数
            string sj = DateTime.Now.ToString("yyyy-MM-dd 00:00:00");
            // sj is midnight today in server local time, passed as a string. The time-bound
            // queries below filter strictly after it.
            SqlParameter[] ss ={
                                   new SqlParameter("@agentid",id),
                                   new SqlParameter("@time",sj)
                               };
            // Columns: all downline users, those with online>=2, and those registered after
            // midnight today.
            dts.Add(Helper.Read_All_Data("select count(id),count(case when online>=2 then id end),count(case when regdatetime>@time then id end) from usertable where (agentid=@agentid or agentset like '%,'+ convert(nvarchar(50),@agentid) +',%' )", ss));
            //充值,提款统计
            ss = new SqlParameter[]{
                                   new SqlParameter("@time",sj),
                                   new SqlParameter("@agentid",id),
                               };
            // Sums of moneytype 1, 2 and 3 amounts with moneystatus 1 since midnight, across
            // downline usernames; each sum is 0 when there are no rows.
            dts.Add(Helper.Read_All_Data("select isnull(sum(case when moneytype=1 then moneynum else 0 end),0),isnull(sum(case when moneytype=2 then moneynum else 0 end),0),isnull(sum(case when moneytype=3 then moneynum else 0 end),0) from moneydata where username in (select username from usertable where (agentid=@agentid or agentset like '%,'+ convert(nvarchar(50),@agentid) +',%' )) and inputtime>@time and moneystatus=1", ss));
            //网站统计
            ss = new SqlParameter[]{
                                   new SqlParameter("@time",sj),
                                   new SqlParameter("@agentid",id),
                               };
            // Sums NetAmount, BetAmount and ValidBetAmount from getapidata for downline usernames
            // with BetTime after midnight.
            dts.Add(Helper.Read_All_Data(" select isnull(sum(NetAmount),0),isnull(sum(BetAmount),0),isnull(sum(ValidBetAmount),0) from getapidata  where " +
                                        "BetTime>@time and UserName in (select username from usertable where agentid =@agentid or agentset like'%,'+ convert(nvarchar(50),@agentid) +',%'  )", ss));
            //下线来源
            ss = new SqlParameter[]{
                                  
                                   new SqlParameter("@agentid",id),
                               };
            // No time filter here. Columns: agents in the whole downline, direct children (agentid
            // equals id), and direct children who are agents.
            string sqlstr = "select count(case when is_agent=1 then username end),count(case when agentid=@agentid then username end),count(case when agentid=@agentid and is_agent=1 then username end) from usertable where agentid =@agentid or agentset like'%,'+ convert(nvarchar(50),@agentid) +',%'";
            dts.Add(Helper.Read_All_Data(sqlstr,ss));
            // A list of exactly four tables, in the order they were added.
            return dts;
        }

        /// <summary>
        /// 更改代理信息--生成代理标记
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool updata_add_agent(string name)
        {
            // The change is carried out by the stored procedure update_add_agent in the database.
            string sqlstr = "exec update_add_agent @username";
            SqlParameter[] ss ={
                                   new SqlParameter("@username",name)
                               };
            return Helper.Execute_Data(sqlstr, ss);
        }

        /// <summary>
        /// 更改代理信息--取消代理标记
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool updata_delete_agent(string name)
        {
            // Only the flag is cleared. Users below still carry this id in agentid or agentset, so
            // they stay in this user's downline queries.
            string sqlstr = "update usertable set is_agent =0 where username=@username";
            SqlParameter[] ss ={
                                   new SqlParameter("@username",name)
                               };
            return Helper.Execute_Data(sqlstr, ss);
        }

        /// <summary>
        /// 读取用户数据
        /// </summary>
        /// <param name="where"></param>
        /// <returns></returns>
        public DataTable read_userinfo_where(string where)
        {
            // The argument is appended verbatim after "where", so the caller must supply a
            // complete SQL condition, including any quoting.
            return Helper.Read_All_Data("select * from usertable where " + where);
        }

        /// <summary>
        /// 用于子网站接见
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        public DataTable read_userinfo1(string username)
        {
            SqlParameter[] ss ={
                                new SqlParameter("@username",username)
            };
            // Returns every column for the username; read_userinfo maps this result.
            return Helper.Read_All_Data("select * from usertable where username=@username", ss);
        }

        /// <summary>
        /// 读取用户数据
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        public Model.usertableInfo read_userinfo(string username)
        {
            Model.usertableInfo m = null;
            // Uses a new instance rather than this; the class holds no fields, so the result is
            // the same.
            DataTable dt = new DAL.usertableDal().read_userinfo1(username);
            if (dt != null)
            {
                // Only the first row is mapped. A DBNull in any column passed to Convert.ToInt32,
                // ToBoolean, ToDateTime or ToInt16 throws, while DBNull string columns become
                // empty strings.
                m = new usertableInfo()
                {
                    Id = Convert.ToInt32(dt.Rows[0]["id"]),
                    Is_agent = Convert.ToBoolean(dt.Rows[0]["is_agent"]),
                    Agentid = Convert.ToInt32(dt.Rows[0]["agentid"]),
                    Is_stop = Convert.ToBoolean(dt.Rows[0]["is_stop"]),
                    Lastonlinedatetime = Convert.ToDateTime(dt.Rows[0]["lastonlinedatetime"]),
                    Loginaddress = dt.Rows[0]["loginaddress"].ToString(),
                    Logincount = Convert.ToInt32(dt.Rows[0]["logincount"]),
                    Logindatetime = Convert.ToDateTime(dt.Rows[0]["logindatetime"]),
                    Loginip = dt.Rows[0]["loginip"].ToString(),
                    Mybankaddress = dt.Rows[0]["mybankaddress"].ToString(),
                    Mybankname = dt.Rows[0]["mybankname"].ToString(),
                    Mybanknum = dt.Rows[0]["mybanknum"].ToString(),
                    Mymoney = Convert.ToInt32(dt.Rows[0]["mymoney"]),
                    Myname = dt.Rows[0]["myname"].ToString(),
                    Myoutmoneypassword = dt.Rows[0]["myoutmoneypassword"].ToString(),
                    Myphone = dt.Rows[0]["myphone"].ToString(),
                    Online = Convert.ToInt16(dt.Rows[0]["online"]),
                    Password = dt.Rows[0]["password"].ToString(),
                    Regaddress = dt.Rows[0]["regaddress"].ToString(),
                    Regdatetime = Convert.ToDateTime(dt.Rows[0]["regdatetime"]),
                    Regip = dt.Rows[0]["regip"].ToString(),
                    Username = dt.Rows[0]["username"].ToString(),
                    ptgradeid = Convert.ToInt32(dt.Rows[0]["ptgradeid"]),
                    agentgradeid = Convert.ToInt32(dt.Rows[0]["agentgradeid"]),
                    gamepassword = dt.Rows[0]["gamepassword"].ToString(),
                    agentset = dt.Rows[0]["agentset"].ToString()
            };
            }
            // Null when the username has no row.
            return m;
        }
    }

}
