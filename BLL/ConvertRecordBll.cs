/*
 * Passes conversion records between callers and ConvertRecordDal: it adds records, counts them and
 * loads a page of them for an agent id, user name and day range. Day strings gain times before the
 * query so that both end days are included, and each result row becomes a ConvertRecord.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Model;
using DAL;

namespace BLL
{
    /// <summary>
    /// 额度转换 业务层
    /// </summary>
    public class ConvertRecordBll
    {
        /// <summary>
        /// One DAL instance per BLL object, shared by all of that object's calls.
        /// </summary>
        ConvertRecordDal dal = new ConvertRecordDal();


        /// <summary>
        /// 添加记录
        /// </summary>
        /// <param name="ui"></param>
        /// <returns></returns>
        public bool AddRecord(ConvertRecord ui)
        {
            return dal.AddRecord(ui);
        }

        /// <summary>
        /// 查询记录
        /// </summary>
        /// <param name="ui"></param>
        /// <returns></returns>
        public bool SelectRecord(ConvertRecord ui)
        {
            return true;
        }

        /// <summary>
        /// 获取记录行数
        /// </summary>
        /// <param name="id"></param>
        /// <param name="username"></param>
        /// <param name="begin"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public int GetDataCount(int id, string username, string begin, string end)
        {
            // begin and end are expected as date-only text; they become that day at 00:00:00 and
            // 23:59:59, so a range starting and ending on the same day covers the full day.
            begin += " 00:00:00";
            end += " 23:59:59";
            return dal.GetDataCount(id, username, begin, end);
        }

        /// <summary>
        ///  获取所有的记录
        /// </summary>
        /// <param name="id"></param>
        /// <param name="userName"></param>
        /// <param name="begin"></param>
        /// <param name="end"></param>
        /// <param name="pageindex"></param>
        /// <param name="pagesize"></param>
        /// <returns></returns>
        public List<ConvertRecord> GetAllData(int id, string userName, string begin, string end, int pageindex, int pagesize)
        {
            begin += " 00:00:00";
            end += " 23:59:59";
            List<ConvertRecord> convert = new List<ConvertRecord>();
            DataTable dt = dal.GetAllData(id, userName, begin, end, pageindex, pagesize);
            // A null table yields an empty list, never null, so callers can iterate the result
            // directly.
            if (dt == null)
            {
                return convert;
            }
            foreach (DataRow row in dt.Rows)
            {
                ConvertRecord c = new ConvertRecord();
                c.Id = Convert.ToInt32(row["Id"]);
                c.UserName = row["UserName"].ToString();

                c.CreateTime = Convert.ToDateTime(row["CreateTime"]);
                c.ConvertMoney = Convert.ToSingle(row["ConvertMoney"]);
                c.OldMoney = Convert.ToSingle(row["OldMoney"]);
                c.NewMoney = Convert.ToSingle(row["NewMoney"]);
                c.IsComplete = Convert.ToBoolean(row["IsComplete"]);
                // Type and text come from columns spelled CovertType and CovertText; renaming
                // either column breaks this mapping.
                c.ConvertType = row["CovertType"].ToString();
                c.ConvertText = row["CovertText"].ToString();
                convert.Add(c);
            }
            return convert;
        }
    }
}
