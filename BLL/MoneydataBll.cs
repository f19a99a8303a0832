/*
 * Handles money records through DAL.MoneydataDal: inserting records with a type, updating bill
 * status by bill number, counting and paging records for a day range, reporting per agent, and
 * reading single totals. Day strings are padded to whole-day bounds before the DAL sees them, and
 * table rows are mapped onto Model.Moneydata.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;

namespace BLL
{
   public  class MoneydataBll
    {
        public bool add_data(Moneydata m, Model.Moneydata.MoneyType t)
        {
                // The enum t overwrites any Moneytype already set on m, so the caller picks the
                // type here and not on the object.
                m.Moneytype = Convert.ToInt16(t);
                return new DAL.MoneydataDal().add_data(m);
        }
        public bool update_bill_status(string  billno)
        {
            return new DAL.MoneydataDal().update_bill_status(billno);
        }
        //获取数量
        public static int GetRreditCount(int id, string username, string begin, string end,string type)
        {
            // Pads both days so the count and GetRreditdata page over the same whole-day range.
            begin += " 00:00:00";
            end += " 23:59:59";
            return DAL.MoneydataDal.GetRreditCount(id, username, begin, end,type);
        }

        public static List<Moneydata> GetRreditdata(int id, string username, string begin, string end, int pageindex, int pagesize,string type)
        {
            begin += " 00:00:00";
            end += " 23:59:59";
            return DatatabletoList(DAL.MoneydataDal.GetRreditdata(id,username, begin, end,pageindex,pagesize,type));
        }

        /// <summary>
        /// 转化成list
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static List<Moneydata> DatatabletoList(DataTable dt)
        {
            // A null table gives null rather than an empty list, so callers of GetRreditdata must
            // check for null.
            List<Model.Moneydata> _List = new List<Model.Moneydata>();

            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    Model.Moneydata m = new Model.Moneydata();
                    m.Id = Convert.ToInt32(dr["id"]);
                    m.Username = dr["username"].ToString();
                    m.Moneynum = Convert.ToInt32(dr["moneynum"]);
                    m.Beizhu = dr["beizhu"].ToString();
                    m.Billno = dr["billno"].ToString();
                    // moneytype and moneystatus are parsed from text as Int16 and must hold whole
                    // numbers in that range.
                    m.Moneytype = Int16.Parse(dr["moneytype"].ToString());
                    m.Moneystatus = Int16.Parse(dr["moneystatus"].ToString());
                    m.Inputtime = Convert.ToDateTime(dr["Inputtime"]);
                    _List.Add(m);
                }
            }
            else
            {
                _List = null;
            }
            return _List;
        }

        public DataTable UserAgentReadMoneyReport(int agentid, string starttime, string endtime)
        {
            return new DAL.MoneydataDal().UserAgentReadMoneyReport(agentid, starttime, endtime);
        }
        public string GetZFS(string username, string start, string end)
        {

            start += " 00:00:00";
            end += " 23:59:59";
            DataTable dt=new DAL.MoneydataDal().GetZFS(username, start, end);
            if (dt != null)
            {

                // Returns the first cell of the first row as text. The result is "0" only when the
                // table is null; a non-null table with no rows throws.
                return dt.Rows[0][0].ToString();
            }
            else
                return "0";
        }
        public string GetZFS1(string username, string start, string end)
        {

            start += " 00:00:00";
            end += " 23:59:59";
            // Same shape as GetZFS, backed by the DAL's GetZFS1 query.
            DataTable dt = new DAL.MoneydataDal().GetZFS1(username, start, end);
            if (dt != null)
            {

                return dt.Rows[0][0].ToString();
            }
            else
                return "0";
        }

        public int Get_bill(string billno)
        {
            return new DAL.MoneydataDal().Get_bill(billno);
        }
    }
}
