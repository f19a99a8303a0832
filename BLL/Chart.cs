/*
 * Turns the current local time into three ranges (the current calendar month, the current
 * Monday-to-Sunday week and today) and passes them with an agent id to DAL.Chart for money and
 * registration figures. Both range-building methods repeat the same arithmetic, so a change to one
 * should be mirrored in the other.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;

namespace BLL
{
    public class Chart
    {
        public Dictionary<string, string> GetMoneyInOur(int agentid)
        {
            DateTime dateTime = System.DateTime.Now;
            //周
            int weekday = Convert.ToInt32(dateTime.DayOfWeek.ToString("d"));//星期天是0  -6   所以要减去1

            // Steps back to Monday. On a Wednesday (3) this adds -2 days. On a Sunday (0) it adds
            // +1 and lands on the next Monday, which the check below corrects.
            DateTime starttime = dateTime.AddDays(1 - weekday);

            // This is true only on Sunday; stepping back 6 days gives the Monday that starts the
            // week ending today.
            if (starttime > dateTime)
            {
                starttime = dateTime.AddDays(-6);
            }
            //本周结束
            DateTime endtime = starttime.AddDays(6);
            //月
            DateTime starttime1 = dateTime.AddDays(1 - dateTime.Day);
            // The first day of next month minus one day is the last day of this month, so February
            // ends on its 28th or 29th.
            DateTime endtime1 = starttime1.AddMonths(1).AddDays(-1);

            // Each bound is formatted as a date and re-parsed with 00:00:00 or 23:59:59 so that
            // every range covers whole days. The arguments go month, week, today, then agentid.
            return new DAL.Chart().GetMoneyInOur(System.DateTime.Parse(starttime1.ToString("yyyy-MM-dd") + " 00:00:00"), System.DateTime.Parse(endtime1.ToString("yyyy-MM-dd") + " 23:59:59"),System.DateTime.Parse(starttime.ToString("yyyy-MM-dd") + " 00:00:00"), System.DateTime.Parse(endtime.ToString("yyyy-MM-dd") + " 23:59:59"), System.DateTime.Parse(dateTime.ToString("yyyy-MM-dd") + " 00:00:00"), System.DateTime.Parse(dateTime.ToString("yyyy-MM-dd") + " 23:59:59"), agentid);
        }

        public DataTable GetUserOnline()
        {
            return new DAL.Chart().GetUserOnline();
        }

        public DataTable GetUserReg(int agentid)
        {
            DateTime dateTime = System.DateTime.Now;
            //周
            int weekday = Convert.ToInt32(dateTime.DayOfWeek.ToString("d"));//星期天是0  -6   所以要减去1

            DateTime starttime = dateTime.AddDays(1 - weekday);

            if (starttime > dateTime)
            {
                starttime = dateTime.AddDays(-6);
            }
            //本周结束
            DateTime endtime = starttime.AddDays(6);
            //月
            DateTime starttime1 = dateTime.AddDays(1 - dateTime.Day);
            DateTime endtime1 = starttime1.AddMonths(1).AddDays(-1);

            return new DAL.Chart().GetUserReg(System.DateTime.Parse(starttime1.ToString("yyyy-MM-dd") + " 00:00:00"), System.DateTime.Parse(endtime1.ToString("yyyy-MM-dd") + " 23:59:59"),System.DateTime.Parse(starttime.ToString("yyyy-MM-dd") + " 00:00:00"), System.DateTime.Parse(endtime.ToString("yyyy-MM-dd") + " 23:59:59"), System.DateTime.Parse(dateTime.ToString("yyyy-MM-dd") + " 00:00:00"), System.DateTime.Parse(dateTime.ToString("yyyy-MM-dd") + " 23:59:59"), agentid);
        }
    }
}
