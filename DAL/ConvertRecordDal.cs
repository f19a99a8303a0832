/*
 * Writes and reads rows of converrecord, the record of a user's balance conversions. Reads filter
 * by a creation-time window with an inclusive start and an exclusive end. When the username is the
 * empty string, they switch from one user to every user under the agent. GetDataCount gives the
 * total that GetAllData pages through.
 */
using Model;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace DAL
{
    public class ConvertRecordDal
    {
        public bool AddRecord(ConvertRecord ui)
        {
            // The insert lists no columns, so the values must stay in the table's column order;
            // the @Isp slot carries IsComplete.
            string sql = "insert into converrecord values(@UserName,@CreateTime,@ConvertType,@ConvertMoney,@OldMoney,@NewMoney,@ConvertText,@Isp)";
            SqlParameter[] param = new SqlParameter[]{
                new SqlParameter("@UserName",ui.UserName),
                new SqlParameter("@CreateTime",ui.CreateTime),
                new SqlParameter("@ConvertType",ui.ConvertType),
                new SqlParameter("@ConvertMoney",ui.ConvertMoney),
                new SqlParameter("@OldMoney",ui.OldMoney),
                new SqlParameter("@NewMoney",ui.NewMoney),
                new SqlParameter("@ConvertText",ui.ConvertText),
                new SqlParameter("@Isp",ui.IsComplete),

            };
            return Helper.Execute_Data(sql, param);
        }

        //按用户名与时间查询转换记录总量
        public int GetDataCount(int id, string username, string begin, string end)
        {
            // COUNT(*) always returns one row, so Helper does not return null here and Rows[0][0]
            // exists.
            string sql = "select COUNT(*) from converrecord where UserName=@username and CreateTime>=@begin and CreateTime<@end";
            SqlParameter[] param = new SqlParameter[]
            {
                new SqlParameter("@username",username),
                new SqlParameter("@begin",begin),
                new SqlParameter("@end",end)
            };
            // Only the empty string selects the agent-wide query; any other value, null included,
            // stays on the single-user query.
            if (username == "")
            {
                sql = "select COUNT(*) from converrecord where UserName in (select username from usertable where (agentid=@agentid or agentset like '%,'+ convert(nvarchar(50),@agentid) +',%')) and  CreateTime>=@begin and CreateTime<@end";
                param = new SqlParameter[]
                {
                    new SqlParameter("@agentid",id),
                    new SqlParameter("@begin",begin),
                    new SqlParameter("@end",end)
                };
            }
            return System.Convert.ToInt32(Helper.Read_All_Data(sql, param).Rows[0][0]);
        }

        //按用户名与时间查询转换记录
        public DataTable GetAllData(int id, string username, string begin, string end, int pageindex, int pagesize)
        {
            // Page bounds are written into the SQL text and rows are numbered newest Id first, so
            // pageindex 2 with pagesize 10 keeps rows 11 to 20. An empty page comes back from
            // Helper as null.
            string sql = "select * from( select * ,ROW_NUMBER() over(order by Id desc)TT from converrecord where UserName=@username and CreateTime<@end and CreateTime>=@begin )TTT WHERE TTT.TT between " + ((pageindex - 1) * pagesize + 1).ToString() + " and " + (pageindex * pagesize).ToString() + " order by(Id) desc";
            SqlParameter[] param = new SqlParameter[]
            {
                new SqlParameter("@username",username),
                new SqlParameter("@begin",begin),
                new SqlParameter("@end",end),

            };
            if (username == "")
            {
                sql = "select * from( select * ,ROW_NUMBER() over(order by Id desc)TT from converrecord where  UserName in (select username from usertable where (agentid=@agentid or agentset like '%,'+ convert(nvarchar(50),@agentid) +',%'))  and CreateTime<@end and CreateTime>=@begin )TTT WHERE TTT.TT between " + ((pageindex - 1) * pagesize + 1).ToString() + " and " + (pageindex * pagesize).ToString() + " order by(Id) desc ";
                // @username is bound here too, but this query does not name it.
                param = new SqlParameter[]
                {
                    new SqlParameter("@agentid",id),
                    new SqlParameter("@username",username),
                    new SqlParameter("@begin",begin),
                    new SqlParameter("@end",end),

                };
            }
            return Helper.Read_All_Data(sql, param);
        }
    }
}
