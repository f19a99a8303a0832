/*
 * Reads and writes rows of the moneydata table through Helper. Each method builds one
 * parameterized SQL statement and returns one of three things: Helper.Execute_Data's bool, a
 * DataTable, or the first cell converted to int. Many queries limit rows to an agent's downline,
 * meaning users whose usertable row has agentid equal to the id or whose agentset contains ",id,".
 * GetRreditCount and GetRreditdata share the same filters and the same "t"/"f" switch, so a count
 * from the first matches the pages from the second only while their WHERE clauses stay identical.
 */
using System;
using System.Linq;
using Model;
using System.Data;
using System.Data.SqlClient;


namespace DAL
{
    /// <summary>
    /// 充值转账数据处理类
    /// </summary>
    public class MoneydataDal
    {
        /// <summary>
        /// 添加充值转账记录
        /// </summary>
        /// <param name="m">充值转账数据对象</param>
        /// <returns></returns>
        public bool add_data(Model.Moneydata m)
        {
            // A C# null assigned to a SqlParameter value is not sent as DBNull, so an unset remark
            // is turned into an empty string to keep @beizhu supplied.
            if (m.Beizhu == null)
            {
                m.Beizhu = "";
            }
            // Only five columns are written here; moneystatus, inputtime and id are not set, so
            // their values come from the table definition.
            string str = "insert into moneydata(username,moneynum,moneytype,billno,beizhu) values(@username,@moneynum,@moneytype,@billno,@beizhu)";
            SqlParameter[] ss = {
                                new SqlParameter("@username",m.Username),
                                new SqlParameter("@moneynum",m.Moneynum),
                                new SqlParameter("@moneytype",m.Moneytype),
                                new SqlParameter("@billno",m.Billno),
                                new SqlParameter("@beizhu",m.Beizhu)
                                };
            return Helper.Execute_Data(str, ss);
        }

        /// <summary>
        /// 修改订单的转账状态
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        public bool update_bill_status(string billno)
        {
            // A two-state update for every row of one bill. If any row of the bill already has
            // moneystatus 1, only rows still at 0 move to 2. Otherwise every row of the bill is
            // set to 1. For example, a bill with one row at 0 becomes 1 on the first call, and a
            // second call finds a 1 and has no 0 rows left to change.
            string sqlstr = " if (select COUNT(*) from moneydata where billno=@billno AND  moneystatus = 1 ) > 0  " +
                           "BEGIN" +
                           " update moneydata set moneystatus=2 where billno=@billno and moneystatus=0 " +
                           "  END" +
                           "  ELSE " +
                           "  BEGIN " +
                           "  update moneydata set moneystatus=1 where billno=@billno " +
                           "  END ";
            SqlParameter[] ss ={
                                  new SqlParameter("@billno",billno)
                              };
            // The bool covers the whole batch and does not tell the caller which branch ran.
            return Helper.Execute_Data(sqlstr, ss);
        }

        /// <summary>
        /// 首页获取充值转账数条
        /// </summary>
        /// <param name="id">代理id</param>
        /// <param name="username">用户名</param>
        /// <param name="begin">开始时间</param>
        /// <param name="end">结束时间</param>
        /// <param name="type">类型</param>
        /// <returns></returns>
        public static int GetRreditCount(int id, string username, string begin, string end, string type)
        {
            // This is the default case, used when type is neither "t" nor "f". It counts moneytype
            // 1 or 2 rows for one user in the half-open range begin <= inputtime < end.
            string sqlstr = "select Count(*) from moneydata where  (moneytype = 1 or moneytype =2)   and  username=@username   and inputtime<@end and inputtime>=@begin";
            if (string.IsNullOrWhiteSpace(username))
            {
                // With a blank username, the count covers the agent's downline instead. For
                // example, id 12 matches agentset ",5,12," but not ",112,", because the pattern
                // requires a comma on both sides.
                sqlstr = "select Count(*) from moneydata where  (moneytype = 1 or moneytype =2)   and  username in (select username from usertable where (agentid=@agentid or agentset like '%,'+ convert(nvarchar(50),@agentid) +',%'))  and inputtime<@end and inputtime>=@begin";
            }
            // One parameter set serves whichever statement is chosen. @agentid and @username are
            // both bound, although each query text uses only one of them.
            SqlParameter[] ss ={
                                  new SqlParameter("@agentid",id),
                                  new SqlParameter("@username",username),
                                  new SqlParameter("@begin",begin),
                                  new SqlParameter("@end",end)
                              };
            // "t" switches the filter to moneytype 3 and "f" to moneytype 4. The blank-username
            // choice is repeated inside each branch because these assignments replace the query
            // built above.
            if (type == "t")
            {
                sqlstr  = string.IsNullOrWhiteSpace(username)? "select Count(*) from moneydata where  moneytype = 3  and  username in (select username from usertable where (agentid=@agentid or agentset like '%,'+ convert(nvarchar(50),@agentid) +',%')) and inputtime<@end and inputtime>=@begin":"select Count(*) from moneydata where  moneytype = 3  and  username=@username  and inputtime<@end and inputtime>=@begin";
            }
            if (type == "f")
            {
                sqlstr = string.IsNullOrWhiteSpace(username) ? "select Count(*) from moneydata where  moneytype = 4  and  username in (select username from usertable where (agentid=@agentid or agentset like '%,'+ convert(nvarchar(50),@agentid) +',%'))  and inputtime<@end and inputtime>=@begin" : "select Count(*) from moneydata where  moneytype = 4  and  username=@username  and inputtime<@end and inputtime>=@begin";
            }
            // Count(*) without GROUP BY yields a single row, so the first cell is read directly.
            return Convert.ToInt32(Helper.Read_All_Data(sqlstr, ss).Rows[0][0]);
        }

        /// <summary>
        /// 转账记录分页
        /// </summary>
        /// <returns></returns>
        public static DataTable GetRreditdata(int id, string username, string begin, string end, int pageindex, int pagesize, string type)
        {
            // The query text is chosen below, following the same rules as GetRreditCount: blank
            // username means the agent's downline, otherwise one user; type "t" or "f" changes the
            // moneytype.
            string sqlstr = "";
            // Rows are numbered newest first by id as TT, and the page bounds are concatenated
            // into the text as numbers. For example, pageindex 3 with pagesize 20 keeps TT 41
            // through 60. pageindex starts at 1; pageindex 0 would ask for TT -19 through 0 and
            // return nothing.
            sqlstr = string.IsNullOrWhiteSpace(username)? "select * from( select * ,ROW_NUMBER() over(order by id desc)TT from moneydata where (moneytype = 1 or moneytype =2)   and  username in (select username from usertable where (agentid=@agentid or agentset like '%,'+ convert(nvarchar(50),@agentid) +',%')) and inputtime<@end and inputtime>=@begin )TTT " +
                                                      " WHERE TTT.TT between " + ((pageindex - 1) * pagesize + 1) + " and " +
                                        (pageindex * pagesize) + "  order by(id) desc ":"select * from( select * ,ROW_NUMBER() over(order by id desc)TT from moneydata where (moneytype = 1 or moneytype =2)   and  username=@username and inputtime<@end and inputtime>=@begin )TTT " +
                                                     " WHERE TTT.TT between " + ((pageindex - 1) * pagesize + 1) + " and " +
                                       (pageindex * pagesize) + "  order by(id) desc ";
            // Same page window, restricted to moneytype 3.
            if (type == "t")
            {
                sqlstr = string.IsNullOrWhiteSpace(username) ? "select * from( select * ,ROW_NUMBER() over(order by id desc)TT from moneydata where moneytype = 3  and  username in (select username from usertable where (agentid=@agentid or agentset like '%,'+ convert(nvarchar(50),@agentid) +',%')) and inputtime<@end and inputtime>=@begin )TTT " +
                                                      " WHERE TTT.TT between " + ((pageindex - 1) * pagesize + 1) + " and " +
                                        (pageindex * pagesize) + "  order by(id) desc " : "select * from( select * ,ROW_NUMBER() over(order by id desc)TT from moneydata where moneytype = 3  and  username=@username and inputtime<@end and inputtime>=@begin )TTT " +
                                                     " WHERE TTT.TT between " + ((pageindex - 1) * pagesize + 1) + " and " +
                                       (pageindex * pagesize) + "  order by(id) desc ";
            }
            // Same page window, restricted to moneytype 4.
            if (type == "f")
            {
                sqlstr = string.IsNullOrWhiteSpace(username) ? "select * from( select * ,ROW_NUMBER() over(order by id desc)TT from moneydata where moneytype = 4 and  username in (select username from usertable where (agentid=@agentid or agentset like '%,'+ convert(nvarchar(50),@agentid) +',%')) and inputtime<@end and inputtime>=@begin )TTT " +
                                                      " WHERE TTT.TT between " + ((pageindex - 1) * pagesize + 1) + " and " +
                                        (pageindex * pagesize) + "  order by(id) desc " : "select * from( select * ,ROW_NUMBER() over(order by id desc)TT from moneydata where moneytype = 4 and  username=@username and inputtime<@end and inputtime>=@begin )TTT " +
                                                     " WHERE TTT.TT between " + ((pageindex - 1) * pagesize + 1) + " and " +
                                       (pageindex * pagesize) + "  order by(id) desc ";
            }
            
            // The same four parameters as GetRreditCount, so both methods see the same time range
            // and the same user scope.
            SqlParameter[] ss ={
                                  new SqlParameter("@agentid",id),
                                  new SqlParameter("@username",username),
                                  new SqlParameter("@begin",begin),
                                  new SqlParameter("@end",end)
                              };
            return Helper.Read_All_Data(sqlstr, ss);
        }
        /// <summary>
        /// 报表-账目统计
        /// </summary>
        /// <param name="agentid"></param>
        /// <param name="starttime"></param>
        /// <param name="endtime"></param>
        public DataTable UserAgentReadMoneyReport(int agentid, string starttime, string endtime)
        {
            // Whole days are covered: the start date gets " 00:00:00" and the end date "
            // 23:59:59", and BETWEEN is inclusive at both ends. The inputs are therefore expected
            // to be date-only strings.
            string starttimes = starttime + " 00:00:00";
            string endtimes = endtime + " 23:59:59";
            // Produces one row per downline user who has moneystatus 1 records in range. The join
            // to usertable b adds myname and is_agent. Conditional COUNTs give counts for
            // moneytype 7, 1, 2 and 3, and conditional SUMs give totals for moneytype 7, 1, 2, 3,
            // 4 and 5. Each sum is wrapped in isnull, so a type with no rows shows 0. Users with
            // no matching records get no row at all.
            string sgbb = "select a.username,b.myname,b.is_agent,count(case when moneytype=7 then a.id end)as hbcs,count(case when moneytype=1 then a.id end)as ckcs,count(case when moneytype=2 then a.id end)as hkcs,count(case when moneytype=3 then a.id end)as tkcs" +
                ",isnull(sum(case when moneytype=7 then moneynum else 0 end),0)as zhb,isnull(sum(case when moneytype=1 then moneynum else 0 end),0)as zck,isnull(sum(case when moneytype=2 then moneynum else 0 end),0)as zhk,isnull(sum(case when moneytype=3 then moneynum else 0 end),0)as ztk" +
                ",isnull(sum(case when moneytype=4 then moneynum else 0 end),0)as zfs" +
                ",isnull(sum(case when moneytype=5 then moneynum else 0 end),0)as zyh" +
                " from moneydata as a" +
                ",usertable as b where moneystatus=1 and a.username=b.username " +

                "and inputtime between @start and @end and a.username in(select c.username from usertable as c where (agentid=@agentid or agentset like '%,'+ convert(nvarchar(50),@agentid) +',%')) group by a.username,b.myname,b.is_agent";


            SqlParameter[] sqlsg ={

                                      new SqlParameter("@agentid",agentid),
                                      new SqlParameter("@start",starttimes),
                                      new SqlParameter("@end",endtimes)
                                  };
            // The table is returned as produced, with one row per group.
            DataTable dtsg = Helper.Read_All_Data(sgbb, sqlsg);

            return dtsg;
        }

        /// <summary>
        /// 报表-账目统计
        /// </summary>
        /// <param name="username"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        public DataTable GetZFS(string username, string start, string end)
        {
            // Sums moneytype 4 amounts for one user, with both time bounds inclusive;
            // GetRreditCount instead excludes the end. ISNULL makes an empty sum 0, so the table
            // holds one row with one value.
            string sgbb = "select ISNULL(sum(moneynum),0) from moneydata where moneytype=4 and inputtime >=@start and inputtime<=@end and username=@username";


            SqlParameter[] sqlsg ={
                                  new SqlParameter("@username",username),
                                      new SqlParameter("@start",start),
                                      new SqlParameter("@end",end)
                                  };
            DataTable dtsg = Helper.Read_All_Data(sgbb, sqlsg);

            return dtsg;
        }
        /// <summary>
        /// 报表-账目统计
        /// </summary>
        /// <param name="username"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        public DataTable GetZFS1(string username, string start, string end)
        {
            // Same sum, but across the downline of the agent named by username. The nested selects
            // resolve that name to its id for both the agentid test and the ",id," agentset
            // pattern. An unknown username makes the id NULL, so nothing matches and the sum is 0.
            string sgbb = "select ISNULL(sum(moneynum),0) from moneydata where moneytype=4 and inputtime >=@start and inputtime<=@end and username in (select username from usertable where agentid = (select id from usertable where username=@username) or agentset like '%,'+ convert(nvarchar(50),(select id from usertable where username=@username)) +',%') ";


            SqlParameter[] sqlsg ={
                                  new SqlParameter("@username",username),
                                      new SqlParameter("@start",start),
                                      new SqlParameter("@end",end)
                                  };
            DataTable dtsg = Helper.Read_All_Data(sgbb, sqlsg);

            return dtsg;
        }
        /// <summary>
        /// 获取单号
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        public int Get_bill(string billno)
        {
            // Counts every moneydata row carrying this bill number, whatever its status.
            string sqlstr = "select Count(*) from moneydata where billno=@billno ";
            SqlParameter[] ss ={
                                  new SqlParameter("@billno",billno)
                              };
            // A result of 0 means the bill number is not yet present; a value above 1 means
            // several rows share it.
            return Convert.ToInt32(Helper.Read_All_Data(sqlstr, ss).Rows[0][0]);
        }
    }
}
