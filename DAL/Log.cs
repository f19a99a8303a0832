/*
 * Writes one log row holding the text and the numeric value of its LogType, and returns true when
 * the insert affected a row.
 */
using MODEL;
using System.Data.SqlClient;

namespace DAL
{
    public class Log
    {
        public static bool add_log(string str, MODEL.Log.LogType t)
        {
            var param = new SqlParameter[]{
                new SqlParameter("@logcontent",str),
                new SqlParameter("@types",(int)t),
            };
            return Helper.Execute_Data("insert into log(logcontent,types) values(@logcontent,@types)", param);
        }
    }
}
