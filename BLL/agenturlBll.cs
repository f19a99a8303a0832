/*
 * Loads the URL rows for an agent id and maps each to agenturlInfo. A null table gives null, while
 * an empty table gives an empty list.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;

namespace BLL
{

    public class agenturlBll
    {

        public List<agenturlInfo> GetUrl(int agentid)
        {
            DataTable dt = new agenturlDal().GetUrl(agentid);
            List<agenturlInfo> gl = new List<agenturlInfo>();
            // Without braces, this if governs only the foreach, and the else below pairs with it.
            if (dt != null)
                foreach (DataRow dr in dt.Rows)
                {
                    agenturlInfo agenturlInfo = new agenturlInfo();
                    agenturlInfo.id = Convert.ToInt32(dr["id"]);
                    agenturlInfo.agentid = Convert.ToInt32(dr["agentid"]);
                    agenturlInfo.url = dr["url"].ToString();
                    gl.Add(agenturlInfo);
                }
            else
            {
                gl = null;
            }
            return gl;
        }
    }
}
