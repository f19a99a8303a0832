/*
 * Wraps DAL.CutProportionDal for reading, adding, updating and deleting cutproportion rows, and
 * maps query results to Model.cutproportion objects. Each call creates a fresh DAL object, so the
 * class holds no state.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.SqlClient;


namespace BLL
{
    public class CutProportionBll
    {


        /// <summary>
        /// wherestr is handed to the DAL as written; values should come in through spm so the
        /// clause only names parameters.
        /// </summary>
        public List<Model.cutproportion> SelectAllWhere(string wherestr, params SqlParameter[] spm)
        {
            DataTable dt = new DAL.CutProportionDal().SelectAllWhere(wherestr, spm);
            return TableToList(dt);
        }

        public bool AddCut(Model.cutproportion ui)
        {
            return new DAL.CutProportionDal().AddCut(ui);
        }

        public bool UpdateCut(Model.cutproportion ui)
        {
            return new DAL.CutProportionDal().UpdateCut(ui);
        }


        public bool DeleteCut(int ui) {
            return new DAL.CutProportionDal().DeleteCut(ui);
        }


        public static List<Model.cutproportion> TableToList(DataTable dt)
        {
            List<Model.cutproportion> _List = new List<Model.cutproportion>();
            // A null table gives null rather than an empty list, so callers of SelectAllWhere must
            // check for null before iterating.
            if (dt == null)
            {
                _List = null;
                return null;
            }
            foreach (DataRow row in dt.Rows)
            {
                Model.cutproportion model = new Model.cutproportion();
                model.id = Convert.ToInt32(row["id"]);
                model.usertype = Convert.ToInt32(row["usertype"]);
                model.fstype = Convert.ToInt32(row["fstype"]);
                model.Is_default = Convert.ToBoolean(row["Is_default"]);
                model.grade = row["grade"].ToString();
                // The rate columns may be empty. DBNull and "" both print as "", which maps to 0;
                // any other text goes through decimal.Parse and throws if it is not a number.
                model.fs_chess = row["fs_chess"].ToString()==""?0:decimal.Parse(row["fs_chess"].ToString());
                model.fs_fish = row["fs_fish"].ToString() == "" ? 0 : decimal.Parse(row["fs_fish"].ToString());
                model.fs_game = row["fs_game"].ToString() == "" ? 0 : decimal.Parse(row["fs_game"].ToString());
                model.fs_live = row["fs_live"].ToString() == "" ? 0 : decimal.Parse(row["fs_live"].ToString()); 
                model.fs_lottery = row["fs_lottery"].ToString() == "" ? 0 : decimal.Parse(row["fs_lottery"].ToString());
                model.fs_sixlottery = row["fs_sixlottery"].ToString() == "" ? 0 : decimal.Parse(row["fs_sixlottery"].ToString());
                model.fs_sport = row["fs_sport"].ToString() == "" ? 0 : decimal.Parse(row["fs_sport"].ToString());
                _List.Add(model);
            }
            return _List;
        }
        

    }
}
