/*
 * Reads bet records from getapidata, plus related settings, for statistics pages. Count methods
 * and page methods come in pairs that share the same filter, so a caller can get the total and
 * then fetch one page. The platform filter is wrapped as %text% for a substring match. A missing
 * username switches either to every user or, where an agent id is passed, to that agent's users.
 * The commission figures come from procedures ptviewproc1, 2 and 3, chosen by whether a username
 * or agent id is given.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace DAL
{
    public class GetApiData
    {
        /// <summary>
        /// 统计页面
        /// </summary>
        /// <param name="begin"></param>
        /// <param name="end"></param>
        /// <param name="agentid"></param>
        /// <returns></returns>
        public static DataTable GetBetTongji(string begin, string end, int agentid)
        {
            // The procedure takes its arguments by position in the exec text (begin, end,
            // agentid), while the array entries are matched by name, so their order in the array
            // does not matter.
            string sql = "exec ptviewproc3  @begin,@end ,@agentid";
            var param = new SqlParameter[]{
                new SqlParameter("@agentid", agentid),
                new SqlParameter("@begin",begin),
                new SqlParameter("@end",end)
            };
            return Helper.Read_All_Data(sql, param);
        }

        public static string GetusernameT(string username)
        {
            // An unknown user gives "", since Helper returns null for an empty result.
            string sql = "select myname from usertable where username=@username";
            SqlParameter[] param = new SqlParameter[]{
                new SqlParameter("@username", username),
            };
            DataTable dt = Helper.Read_All_Data(sql, param);
            // When several rows share the username, only the first row is read.
            return dt == null ? "" : dt.Rows[0][0].ToString();
        }

        /// <summary>
        /// 总代统计条数
        /// </summary>
        /// <param name="username">用户名</param>
        /// <param name="pfc">游戏</param>
        /// <param name="begin">开始时间</param>
        /// <param name="end">结束时间</param>
        /// <returns></returns>
        public static int GetAdminDataCount(string username, string pfc, DateTime begin, DateTime end)
        {
            // Wrapping in % makes the filter a substring match; an empty pfc becomes %% and
            // matches every non-null PlatformType.
            pfc = "%" + pfc + "%";
            string sql = "select Count(*) from getapidata where UserName=@username and PlatformType like @pfc and BetTime>=@begin and BetTime<@end";
            SqlParameter[] param = new SqlParameter[]{
                new SqlParameter("@username", username),
                new SqlParameter("@pfc", pfc),
                new SqlParameter("@begin",begin),
                new SqlParameter("@end",end),
            };
            // Without a username all users are counted; end stays exclusive, as in the page query.
            if (username == "" || username == null)
            {
                sql = "select Count(*) from getapidata where PlatformType like @pfc and BetTime>=@begin and BetTime<@end";
                param = new SqlParameter[]{
                    new SqlParameter("@pfc", pfc),
                    new SqlParameter("@begin",begin),
                    new SqlParameter("@end",end),
                };
            }

            // COUNT(*) always returns one row, so Helper does not return null here.
            return Convert.ToInt32(Helper.Read_All_Data(sql, param).Rows[0][0]);
        }

        /// <summary>
        /// 总代统计详细
        /// </summary>
        /// <param name="username">用户名</param>
        /// <param name="pfc">游戏</param>
        /// <param name="begin">开始时间</param>
        /// <param name="end">结束时间</param>
        /// <param name="pageindex">页码</param>
        /// <param name="pagesize">条数</param>
        /// <returns></returns>
        public static DataTable GetAdminAPIData(string username, string pfc, DateTime begin, DateTime end, int pageindex, int pagesize)
        {
            pfc = "%" + pfc + "%";
            // Rows are numbered by ID ascending, so page 1 holds the lowest IDs, and the outer
            // query then lists that page highest ID first. Bounds are written into the text, so
            // pageindex 3 with pagesize 20 keeps row numbers 41 to 60.
            string sql = "select * from( select * ,ROW_NUMBER() over(order by ID)TT from getapidata where UserName=@username and  PlatformType like @pfc and BetTime<@end and BetTime>=@begin )TTT WHERE TTT.TT between " + ((pageindex - 1) * pagesize + 1) + " and " + (pageindex * pagesize) + " order by(id) desc ";
            SqlParameter[] param = new SqlParameter[]{
                new SqlParameter("@username", username),
                new SqlParameter("@pfc", pfc),
                new SqlParameter("@begin",begin),
                new SqlParameter("@end",end),
            };
            // As in the count, a missing username spans every user in the table, with no agent
            // filter.
            if (username == "" || username == null)
            {
                sql = "select * from( select * ,ROW_NUMBER() over(order by ID)TT from getapidata where   PlatformType like @pfc and BetTime<@end and BetTime>=@begin )TTT WHERE TTT.TT between " + ((pageindex - 1) * pagesize + 1) + " and " + (pageindex * pagesize) + " order by(id) desc ";
                param = new SqlParameter[]{
                   new SqlParameter("@pfc", pfc),
                    new SqlParameter("@begin",begin),
                    new SqlParameter("@end",end),
                };
            }

            return Helper.Read_All_Data(sql, param);

        }

        //按用户名与时间查询总量
        public static int GetDataCount(int id, string username, string pfc, string begin, string end)
        {
            pfc = "%" + pfc + "%";
            string sql = "select Count(*) from getapidata where UserName=@username and PlatformType like @pfc and BetTime<@end and BetTime>=@begin";
            // Null, empty or blank usernames all choose the agent-wide query; end is exclusive in
            // both queries.
            if (string.IsNullOrWhiteSpace(username))
            {
                sql = "select Count(*) from getapidata where UserName in (select username from usertable where (agentid=@agentid or agentset like '%,'+ convert(nvarchar(50),@agentid) +',%')) and PlatformType like @pfc and BetTime<@end and BetTime>=@begin";
            }

            // All five parameters are bound whichever query was chosen. The SQL uses only the ones
            // it names.
            SqlParameter[] param = new SqlParameter[]{
                new SqlParameter("@agentid",id),
                new SqlParameter("@username",username),
                new SqlParameter("@pfc",pfc),
                new SqlParameter("@begin",begin),
                new SqlParameter("@end",end),
            };
            return Convert.ToInt32(Helper.Read_All_Data(sql, param).Rows[0][0]);
        }

        //按用户名与时间查询
        public static DataTable GetAllData(int id, string username, string pfc, string begin, string end, int pageindex, int pagesize)
        {
            // Here numbering is by id descending, so page 1 holds the newest rows.
            string sql = "select * from( select * ,ROW_NUMBER() over(order by id desc)TT from getapidata where   UserName=@username and PlatformType like @pfc and BetTime<@end and BetTime>=@begin )TTT WHERE TTT.TT between " + ((pageindex - 1) * pagesize + 1) + " and " + (pageindex * pagesize) + " order by(id) desc ";
            if (string.IsNullOrWhiteSpace(username))
            {
                sql = "select * from( select * ,ROW_NUMBER() over(order by id desc)TT from getapidata where   UserName in (select username from usertable where (agentid=@agentid or agentset like '%,'+ convert(nvarchar(50),@agentid) +',%')) and PlatformType like @pfc and BetTime<@end and BetTime>=@begin )TTT WHERE TTT.TT between " + ((pageindex - 1) * pagesize + 1) + " and " + (pageindex * pagesize) + " order by(id) desc ";
            }
            // Wrapping after the SQL is built is enough, since the text refers only to @pfc and
            // the value is bound below.
            pfc = "%" + pfc + "%";
            SqlParameter[] param = new SqlParameter[]{
                new SqlParameter("@agentid",id),
                new SqlParameter("@username", username), 
                new SqlParameter("@pfc", pfc),
                new SqlParameter("@begin",begin),
                new SqlParameter("@end",end),
            };
            return Helper.Read_All_Data(sql, param);
        }
        public DataTable GetModel()
        {
            // Without ORDER BY, top 1 takes whichever row the server returns first.
            string sql = "select top 1 * from systemseting";
            return Helper.Read_All_Data(sql);
        }
        /// <summary>
        /// 查询佣金统计数据
        /// </summary>
        /// <param name="starttime">开始时间</param>
        /// <param name="endtime">结束时间</param>
        public DataTable SelectfsAll(string starttime, string endtime, string username,int agentid=0)
        {
            string  sql = "";
            // starttime and endtime are taken as date-only text; appending the times makes the
            // window cover both whole days, from midnight to 23:59:59.
            string start = starttime + " 00:00:00";
            string end = endtime + " 23:59:59";
            SqlParameter[] param = null;
            // No username with agentid 0 runs ptviewproc2 over everyone. Any non-zero agentid runs
            // ptviewproc3 and ignores username. Otherwise ptviewproc1 runs for that username,
            // which includes a null username with agentid 0.
            if (username == "" && agentid==0)
            {
                sql = "exec ptviewproc2 @start,@end";
                param = new SqlParameter[] {
                    new SqlParameter("@start", start),
                    new SqlParameter("@end", end),
                };
            }
            else if(agentid!=0)
            {
                sql = "exec ptviewproc3 @start,@end,@agentid";
                param = new SqlParameter[]{
                    new SqlParameter("@start",start),
                    new SqlParameter("@end",end),
                    new SqlParameter("@agentid",agentid)
                };
            }
            else
            {
                sql = "exec ptviewproc1 @start,@end,@username";
                param = new SqlParameter[] {
                    new SqlParameter("@start", start),
                    new SqlParameter("@end", end),
                    new SqlParameter("@username", username),  
                };
            }
            return Helper.Read_All_Data(sql, param);
        }

        /// <summary>
        /// 查询用户在时间段内的有效投注与输赢总额
        /// </summary>
        /// <param name="username"></param>
        /// <param name="starttime"></param>
        /// <param name="endtime"></param>
        /// <returns></returns>
        public DataTable GetValiWin(string username, string starttime, string endtime)
        {
            // Uses the same whole-day widening as SelectfsAll, and both bounds are inclusive here.
            string start = starttime + " 00:00:00";
            string end = endtime + " 23:59:59";
            // isnull turns the sums of an empty window into 0, and an aggregate with no GROUP BY
            // always yields one row, so the result is never null. Column 0 is the valid bet and
            // column 1 the net amount.
            string sql = "select isnull(sum(ValidBetAmount),0),isnull(SUM(NetAmount),0) from getapidata where   BetTime>=@start and BetTime<= @end and UserName = @username";
            SqlParameter[] param = new SqlParameter[] {
                new SqlParameter("@username", username),
                new SqlParameter("@start",start),
                new SqlParameter("@end",end)
            };
            return Helper.Read_All_Data(sql, param);
        }

    }
}
