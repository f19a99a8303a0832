/*
 * Builds dashboard figures for one agent from the user and money tables: money sums over a month,
 * week and day window, online counts by region, and registration counts. Each method builds
 * parameterized SQL and passes it to Helper.Read_All_Data, which opens its own connection and
 * returns null when no rows come back. The agent scope used throughout is agentid equal to the id,
 * or agentset holding the id between commas, so ',3,17,' matches 17 but not 7.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace DAL
{
    public class Chart
    {
        /// <summary>
        /// Runs three grouped sums over moneydata (types 1, 2 and 3, status 1), one each for the
        /// month, week and day windows. It returns nine keys, M, W or N followed by the type, each
        /// holding the sum as text, or "0" when no row came back for that type.
        /// </summary>
        public Dictionary<string, string> GetMoneyInOur(System.DateTime monthstart, System.DateTime monthend, System.DateTime weekstart, System.DateTime weekend, System.DateTime daystart, System.DateTime dayend, int agentid)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();

            //当月你收进来的充值，扣款，汇款
            string sql = "select moneytype,sum(moneynum) as moneynum from moneydata where  username in(select username from usertable where (agentid=@agentid or agentset like '%,'+ convert(nvarchar(50),@agentid) +',%' )) and  moneytype in (1,2,3) and moneystatus = 1 and inputtime BETWEEN convert(varchar(20),@monthstart,120) AND convert(varchar(20),@monthend,120) group by moneytype;";
            // Month and week bounds are turned into text in style 120 before BETWEEN compares
            // them, which keeps seconds and drops fractions; both ends are included.
            var param = new SqlParameter[]
            {
                new SqlParameter("@monthstart", monthstart),
                new SqlParameter("@monthend", monthend),
                new SqlParameter("@agentid", agentid),
            };
            DataTable dt1 = Helper.Read_All_Data(sql, param);
            //当周你首充，非首充，扣款的
            sql = "select moneytype,sum(moneynum) as moneynum from moneydata where  username in(select username from usertable where (agentid=@agentid or agentset like '%,'+ convert(nvarchar(50),@agentid) +',%' )) and  moneytype in (1,2,3) and moneystatus = 1and inputtime BETWEEN convert(varchar(20),@weekstart,120) AND convert(varchar(20),@weekend,120) group by moneytype;";
            param = new SqlParameter[]
           {
                new SqlParameter("@weekstart", weekstart),
                new SqlParameter("@weekend", weekend),
                new SqlParameter("@agentid", agentid),
            };
            DataTable dt2 = Helper.Read_All_Data(sql, param);
            //当天你首充，非首充，扣款的
            sql = "select moneytype,sum(moneynum) as moneynum from moneydata where   username in(select username from usertable where (agentid=@agentid or agentset like '%,'+ convert(nvarchar(50),@agentid) +',%' )) and  moneytype in (1,2,3) and moneystatus = 1 and inputtime >=@daystart and inputtime<=@dayend group by moneytype;";
            // The day query compares inputtime with the raw bounds, so fractions of a second count
            // there.
            param = new SqlParameter[]
            {
                new SqlParameter("@daystart", daystart),
                new SqlParameter("@dayend", dayend),
                new SqlParameter("@agentid", agentid),
            };
            DataTable dt3 = Helper.Read_All_Data(sql, param);
            // All nine keys start at "0", so a type with no rows in a window, or a window whose
            // table is null, still reads as zero.
            dic.Add("M1", "0");
            dic.Add("M2", "0");
            dic.Add("M3", "0");
            dic.Add("W1", "0");
            dic.Add("W2", "0");
            dic.Add("W3", "0");
            dic.Add("N1", "0");
            dic.Add("N2", "0");
            dic.Add("N3", "0");

            // dt1 is null when the month query found nothing, since Helper turns empty results
            // into null.
            if (dt1 != null)
            {
                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    // Each row's moneytype picks the key, and the query limits it to 1, 2 or 3,
                    // the keys added above; for example, a month row with moneytype 2 and moneynum
                    // 150.00 sets M2 to "150.00".
                    if (dic["M" + dt1.Rows[i]["moneytype"].ToString()] != null)
                    {
                        dic["M" + dt1.Rows[i]["moneytype"].ToString()] = dt1.Rows[i]["moneynum"] == null ? "0" : dt1.Rows[i]["moneynum"].ToString();
                    }
                }
            }
            // dt2 and dt3 fill the W and N keys in the same way.
            if (dt2 != null)
            {
                for (int i = 0; i < dt2.Rows.Count; i++)
                {
                    if (dic["W" + dt2.Rows[i]["moneytype"].ToString()] != null)
                    {
                        dic["W" + dt2.Rows[i]["moneytype"].ToString()] = dt2.Rows[i]["moneynum"] == null ? "0" : dt2.Rows[i]["moneynum"].ToString();
                    }
                }
            }
            if (dt3 != null)
            {
                for (int i = 0; i < dt3.Rows.Count; i++)
                {
                    if (dic["N" + dt3.Rows[i]["moneytype"].ToString()] != null)
                    {
                        dic["N" + dt3.Rows[i]["moneytype"].ToString()] = dt3.Rows[i]["moneynum"] == null ? "0" : dt3.Rows[i]["moneynum"].ToString();
                    }
                }
            }

            return dic;
        }
        public DataTable GetUserOnline()
        {
            // Keeps the text before the first '省' in loginaddress as the region and counts users
            // whose online value is 2 or more, one row a region.
            string sql = "select replace(left(loginaddress,charindex('省',loginaddress,1)),'省','') as loginaddress,COUNT(loginaddress) as count from usertable where online >=2 group by replace(left(loginaddress,charindex('省',loginaddress,1)),'省','')";
            // A user whose loginaddress has no '省' gets charindex 0, so left gives an empty string
            // and such users are counted under an empty region.
            return Helper.Read_All_Data(sql);
        }
        /// <summary>
        /// Returns one row with three counts, month, week and day, of users registered in each
        /// window. Month and week count the whole agent scope, agentid or agentset, while the day
        /// count takes only users whose agentid equals the id.
        /// </summary>
        public DataTable GetUserReg(System.DateTime monthstart, System.DateTime monthend, System.DateTime weekstart, System.DateTime weekend, System.DateTime daystart, System.DateTime dayend, int agentid)
        {
            string sql = "select (select COUNT(*) from usertable where (agentid=@agentid or agentset like '%,'+ convert(nvarchar(50),@agentid) +',%' ) and regdatetime BETWEEN convert(varchar(20),@monthstart,120) AND convert(varchar(20),@monthend,120) ) as month,(select COUNT(*) from usertable where  (agentid=@agentid or agentset like '%,'+ convert(nvarchar(50),@agentid) +',%' ) and regdatetime BETWEEN convert(varchar(20),@weekstart,120) AND convert(varchar(20),@weekend,120))  as week,(select COUNT(*) from usertable where agentid=@agentid and  regdatetime BETWEEN convert(varchar(20),@daystart,120) AND convert(varchar(20),@dayend,120))  as day";
            var param = new SqlParameter[]{
                new SqlParameter("@monthstart", monthstart),
                new SqlParameter("@monthend", monthend),
                new SqlParameter("@weekstart", weekstart),
                new SqlParameter("@weekend", weekend),
           new SqlParameter("@daystart", daystart),
           new SqlParameter("@agentid", agentid),
            new SqlParameter("@dayend", dayend)
            };
            // The select has no FROM and always yields one row, so Helper never turns this result
            // into null.
            return Helper.Read_All_Data(sql, param);
        }
    }
}
