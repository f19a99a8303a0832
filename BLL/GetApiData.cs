/*
 * Serves bet records and bet statistics from DAL.GetApiData. It counts and pages bet rows, loads
 * per-player sums, reads one settings row, and computes a figure for an agent from its
 * lowercutproportion rate row. Some methods pad day strings to 00:00:00 and 23:59:59; GetAgentfs,
 * SelectfsAll and GetValiWin pass their times through unchanged. Tables are mapped row by row onto
 * model objects, and a null table from the DAL becomes an empty list, "0", "0,0" or "" rather than
 * an error.
 */
using DAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace BLL
{
    public class GetApiData
    {

        public static int GetDataCount(int id, string username, string pfc, string begin, string end)
        {
            // Pads both days so the count covers begin from midnight through the last second of
            // end, the same range GetAllData pads for its pages.
            begin += " 00:00:00";
            end += " 23:59:59";
            return DAL.GetApiData.GetDataCount(id, username, pfc, begin, end);
        }

        /// <summary>
        /// 获取所有的数据
        /// </summary>
        /// <param name="id">代理id</param>
        /// <param name="userName">账号</param>
        /// <param name="pfc">平台</param> 
        /// <param name="begin">开始时间</param> 
        /// <param name="end">结束时间</param> 
        /// <param name="pageindex">页码</param> 
        /// <param name="pagesize">每页显示的记录数</param>
        /// <returns>返回投注记录</returns>
        public static List<Model.GetApiData> GetAllData(int id, string userName, string pfc, string begin, string end, int pageindex, int pagesize)
        {
            begin += " 00:00:00";
            end += " 23:59:59";
            List<Model.GetApiData> gl = new List<Model.GetApiData>();
            DataTable dt = DAL.GetApiData.GetAllData(id, userName, pfc, begin, end, pageindex, pagesize);
            // A null table from the DAL yields an empty list.
            if (dt == null)
            {
                return gl;
            }


            foreach (DataRow dr in dt.Rows)
            {
                Model.GetApiData c = new Model.GetApiData();
                c.Id = Convert.ToInt32(dr["Id"]);
                c.BillNo = dr["BillNo"].ToString();
                c.PlayerName = dr["PlayerName"].ToString();
                c.NetAmount = Convert.ToSingle(dr["NetAmount"]);
                c.BetAmount = Convert.ToSingle(dr["BetAmount"]);
                c.ValidBetAmount = Convert.ToSingle(dr["ValidBetAmount"]);
                c.BetTime = Convert.ToDateTime(dr["BetTime"]);
                c.GameType = dr["GameType"].ToString();
                c.PlatformType = dr["PlatformType"].ToString();
                c.UserName = dr["UserName"].ToString();
                // ReFlag must hold a value Convert.ToBoolean accepts, such as a bit or "True".
                c.ReFlag = Convert.ToBoolean(dr["ReFlag"]);
                c.BetContent = dr["BetContent"].ToString();
                gl.Add(c);
            }
            return gl;
        }


        /// <summary>
        /// begin and end are day strings padded to whole days; id goes to the DAL as its third
        /// argument.
        /// </summary>
        public static List<Model.fsList> GetBetTongji(string begin, string end, int id)
        {
            begin += " 00:00:00";
            end += " 23:59:59";

            DataTable dt = DAL.GetApiData.GetBetTongji(begin, end, id);
            return DTToList(dt);
        }


        /// <summary>
        /// Each sum column goes through ToString before Convert.ToDecimal, so every cell must hold
        /// a number; a DBNull cell becomes "" and throws FormatException. A null table gives an
        /// empty list.
        /// </summary>
        public static List<Model.fsList> DTToList(DataTable dt)
        {
            List<Model.fsList> FsList = new List<Model.fsList>();
            if (dt != null)
            {
                foreach (DataRow row in dt.Rows)
                {
                    Model.fsList m = new Model.fsList();
                    m.username = row["username"].ToString();
                    m.myname = row["myname"].ToString();
                    m.betcount = row["betcount"].ToString();
                    m.zrbetsum = Convert.ToDecimal(row["zrbetsum"].ToString());
                    m.cpbetsum = Convert.ToDecimal(row["cpbetsum"].ToString());
                    m.bybetsum = Convert.ToDecimal(row["bybetsum"].ToString());
                    m.dzbetsum = Convert.ToDecimal(row["dzbetsum"].ToString());
                    m.tybetsum = Convert.ToDecimal(row["tybetsum"].ToString());
                    m.qpbetsum = Convert.ToDecimal(row["qpbetsum"].ToString());
                    m.lhcbetsum = Convert.ToDecimal(row["lhcbetsum"].ToString());

                    m.zrwinsum = Convert.ToDecimal(row["zrwinsum"].ToString());
                    m.cpwinsum = Convert.ToDecimal(row["cpwinsum"].ToString());
                    m.bywinsum = Convert.ToDecimal(row["bywinsum"].ToString());
                    m.dzwinsum = Convert.ToDecimal(row["dzwinsum"].ToString());
                    m.tywinsum = Convert.ToDecimal(row["tywinsum"].ToString());
                    m.qpwinsum = Convert.ToDecimal(row["qpwinsum"].ToString());
                    m.lhcwinsum = Convert.ToDecimal(row["lhcwinsum"].ToString());
                    m.zrvalisum = Convert.ToDecimal(row["zrvalisum"].ToString());
                    m.cpvalisum = Convert.ToDecimal(row["cpvalisum"].ToString());
                    m.byvalisum = Convert.ToDecimal(row["byvalisum"].ToString());
                    m.dzvalisum = Convert.ToDecimal(row["dzvalisum"].ToString());
                    m.tyvalisum = Convert.ToDecimal(row["tyvalisum"].ToString());
                    m.qpvalisum = Convert.ToDecimal(row["qpvalisum"].ToString());
                    m.lhcvalisum = Convert.ToDecimal(row["lhcvalisum"].ToString());
                    // ptgradeid is parsed the same way and must hold an integer.
                    m.ptgradeid = Convert.ToInt32(row["ptgradeid"].ToString());
                    FsList.Add(m);
                }

            }
            return FsList;
        }

        /// <summary>
        /// Returns the named column from the first settings row. It returns "" when the table is
        /// null, has no rows or lacks the column, because any exception is caught.
        /// </summary>
        public static string Get_AppSetting(string keyname)
        {
            try
            {
                DataTable dt = GetModel();
                string value = "";
                if (dt != null)
                {
                    // Only the first row is read; keyname must match a column name of the settings
                    // table.
                    value = dt.Rows[0][keyname].ToString();
                }
                return value;
            }
            catch (Exception)
            {
                return "";
            }
        }

        public static DataTable GetModel()
        {
            return new DAL.GetApiData().GetModel();
        }

        /// <summary>
        /// Returns the computed figure for agent name as text. It returns "0" when the account is
        /// missing or not an agent, when its Agentid differs from id, when no statistics table
        /// comes back, or when the account has no lowercutproportion row.
        /// </summary>
        public string GetAgentfs(int id, string name, string start, string end)
        {
            Model.usertableInfo agent = new DAL.usertableDal().read_userinfo(name);
            string result = "0";
            if (agent != null && agent.Is_agent && agent.Agentid == id)
            {
                // Statistics are loaded for the agent's own Id with an empty user name, over start
                // to end exactly as given.
                DataTable dt = new GetApiData().SelectfsAll(start, end, "", agent.Id);
                if (dt == null)
                {
                    return "0";
                }
                string where = " username = @username";
                SqlParameter[] spm = new SqlParameter[] { new SqlParameter("@username", agent.Username ?? "") };
                List<Model.lowercutproportion> cutList = new lowercutproportionBll().GetAllWhere(where, spm);
                if (cutList == null || cutList.Count == 0)
                {
                    return "0";
                }
                // If several rate rows match the user name, only the first is used.
                Model.lowercutproportion cut = cutList[0];
                decimal zrvalisum = 0;
                decimal dzvalisum = 0;
                decimal byvalisum = 0;
                decimal qpvalisum = 0;
                decimal tyvalisum = 0;
                decimal cpvalisum = 0;
                decimal lhcvalisum = 0;
                decimal zrwinsum = 0;
                decimal dzwinsum = 0;
                decimal bywinsum = 0;
                decimal qpwinsum = 0;
                decimal tywinsum = 0;
                // Sums each category's valid and win totals over all returned rows; every cell
                // must convert to decimal.
                foreach (DataRow row in dt.Rows)
                {
                    zrvalisum += Convert.ToDecimal(row["zrvalisum"]);
                    dzvalisum += Convert.ToDecimal(row["dzvalisum"]);
                    byvalisum += Convert.ToDecimal(row["byvalisum"]);
                    qpvalisum += Convert.ToDecimal(row["qpvalisum"]);
                    cpvalisum += Convert.ToDecimal(row["cpvalisum"]);
                    lhcvalisum += Convert.ToDecimal(row["lhcvalisum"]);
                    tyvalisum += Convert.ToDecimal(row["tyvalisum"]);
                    zrwinsum += Convert.ToDecimal(row["zrwinsum"]);
                    dzwinsum += Convert.ToDecimal(row["dzwinsum"]);
                    bywinsum += Convert.ToDecimal(row["bywinsum"]);
                    qpwinsum += Convert.ToDecimal(row["qpwinsum"]);
                    tywinsum += Convert.ToDecimal(row["tywinsum"]);
                }
                // When fs_type is not 1, the live, game, fish, chess and sport rates multiply win
                // sums, while the lottery and six-lottery rates still multiply valid sums. When
                // fs_type is 1, valid sums are used throughout. Example: fs_type 1, fs_live 0.01
                // and zrvalisum 5000 with everything else 0 gives a value of 50.
                if (cut.fs_type != 1)
                {
                    result = (cut.fs_live * zrwinsum + cut.fs_game * dzwinsum + cut.fs_fish * bywinsum + cut.fs_chess * qpwinsum + cut.fs_sport * tywinsum + cut.fs_lottery * cpvalisum + cut.fs_sixlottery * lhcvalisum).ToString();
                }
                else
                {
                    result = (cut.fs_live * zrvalisum + cut.fs_game * dzvalisum + cut.fs_fish * byvalisum + cut.fs_chess * qpvalisum + cut.fs_sport * tyvalisum + cut.fs_lottery * cpvalisum + cut.fs_sixlottery * lhcvalisum).ToString();
                }
            }
            return result;
        }

        /// <summary>
        /// agentid defaults to 0 when the caller leaves it out.
        /// </summary>
        public DataTable SelectfsAll(string starttime, string endtime, string username, int agentid = 0)
        {
            return new DAL.GetApiData().SelectfsAll(starttime, endtime, username, agentid);
        }

        public string GetValiWin(string username, string starttime, string endtime)
        {
            // Expects a table whose first row has at least two columns; a null table returns
            // "0,0".
            DataTable dt = new DAL.GetApiData().GetValiWin(username, starttime, endtime);
            string result = "0,0";
            if (dt != null)
            {
                // Joins the first two cells with a comma, so cells 1200 and -300 give "1200,-300".
                // A non-null table with no rows throws here.
                result = dt.Rows[0][0].ToString() + "," + dt.Rows[0][1].ToString();
            }
            return result;
        }

    }
}
