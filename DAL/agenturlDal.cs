/*
 * Reads the agenturl rows of one agent; when the agent has none, Helper gives null rather than an
 * empty table.
 */
using Model;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace DAL
{
    public class agenturlDal
    {
        public DataTable GetUrl(int agentid)
        {
            string sql = "select * from agenturl where agentid=@agentid";
            SqlParameter[] param = new SqlParameter[] { new SqlParameter("@agentid", agentid) };
            return Helper.Read_All_Data(sql, param);
        }
    }
}
