/*
 * Wraps DAL.lowercutproportionDal to query, add, update and delete lowercutproportion rows by user
 * name, and maps result tables to Model.lowercutproportion. GetAgentfs in GetApiData reads these
 * rows through GetAllWhere to get an agent's rates.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Web;

namespace BLL
{
    public class  lowercutproportionBll
    {
        public List<Model.lowercutproportion> GetAllWhere(string where,params SqlParameter[] spm)
        {
            DataTable dt = new DAL.lowercutproportionDal().GetAllWhere(where, spm);
            return TableToList(dt);
        }
        public bool AddCut(Model.lowercutproportion ui)
        {
            return new DAL.lowercutproportionDal().AddCut(ui);
        }
        public bool UpCut(Model.lowercutproportion ui)
        {
            return new DAL.lowercutproportionDal().UpCut(ui);
        }
        public bool DelCut(string username)
        {
            return new DAL.lowercutproportionDal().DelCut(username);
        }
        //转换成list
        public List<Model.lowercutproportion> TableToList(System.Data.DataTable dt)
        {
            List<Model.lowercutproportion> _List = new List<Model.lowercutproportion>();
            // A null table gives null rather than an empty list; GetAgentfs checks for both cases.
            if (dt != null)
            {
                foreach (System.Data.DataRow row in dt.Rows)
                {
                    Model.lowercutproportion model = new Model.lowercutproportion();
                    model.id = Convert.ToInt32(row["id"]);
                    model.fs_type = Convert.ToInt32(row["fs_type"]);
                    model.is_open = Convert.ToBoolean(row["is_open"]);
                    // The rate columns must hold values, because Convert.ToDecimal on DBNull
                    // throws InvalidCastException. CutProportionBll, by contrast, maps empty
                    // values to 0.
                    model.fs_live = Convert.ToDecimal(row["fs_live"]);
                    model.fs_game = Convert.ToDecimal(row["fs_game"]);
                    model.fs_fish = Convert.ToDecimal(row["fs_fish"]);
                    model.fs_sport = Convert.ToDecimal(row["fs_sport"]);
                    model.fs_chess = Convert.ToDecimal(row["fs_chess"]);
                    model.fs_lottery = Convert.ToDecimal(row["fs_lottery"]);
                    model.fs_sixlottery = Convert.ToDecimal(row["fs_sixlottery"]);
                    model.username = row["username"].ToString();
                    _List.Add(model);
                }
            }
            else
            {
                _List = null;
            }
            return _List;
        }
    }   
}
