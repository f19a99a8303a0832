/*
 * Writes a line chart definition of registration counts for this month, this week and today, taken
 * from the first row of Chart.GetUserReg for the logged-in user's Id. Missing, null or non-numeric
 * cells count as zero. For small totals the y-axis splitNumber is set to a third of the sum;
 * otherwise the option is left out. Nothing is written when the session holds no user.
 */
namespace AgentManager.admin.ajax
{
    using System.Text;
    using System.Web;
    using System.Web.SessionState;
    using BLL;
    using Model;

    public class getnewuserchart : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            new usertableBll().agent_session();
            if (context.Session["LoginUser"] != null)
            {
                var regTable =
                    new Chart().GetUserReg((context.Session["LoginUser"] as Model.usertableInfo).Id);
                var month = 0;
                var week = 0;
                var day = 0;
                if (regTable != null)
                {
                    // The table must have at least one row. A database NULL comes back as DBNull,
                    // not null, and its ToString is empty, so TryParse fails and the value stays
                    // 0.
                    int.TryParse(regTable.Rows[0]["month"] == null ? "0" : regTable.Rows[0]["month"].ToString(), out month);
                    int.TryParse(regTable.Rows[0]["week"] == null ? "0" : regTable.Rows[0]["week"].ToString(), out week);
                    int.TryParse(regTable.Rows[0]["day"] == null ? "0" : regTable.Rows[0]["day"].ToString(), out day);
                }
                var builder = new StringBuilder();
                builder.Append("{title:{ text: \'下级会员注册统计\',subtext: \'刷新时间：" +
                               System.DateTime.Now.ToString("yyyy-MM-dd HH:mm") + "\'},");
                builder.Append(" tooltip: {trigger: 'axis' },legend:{data: ['注册人数']}," +
                               "toolbox:{show: true,feature:{" +
                               "" +
                               "magicType: { show: true, type: ['line', 'bar'] }," +
                               " restore: { show: true, }," +
                               "saveAsImage: { show: true }}}," +
                               "xAxis: {type: 'category',boundaryGap: false,data: ['本月', '本周', '今天']},");
                // Example: month 9, week 4 and day 2 sum to 15, so splitNumber is 15/3 = 5 by
                // integer division. A sum of 2 gives 0. Any sum above 15 omits the option.
                if ((month + week + day) <= 15)
                {
                    var splitNumber = (month + week + day)/3;
                    builder.Append("yAxis:{type: 'value',axisLabel:{formatter: '{value} 人'},splitNumber:" +
                                   splitNumber + "},");
                }
                else
                    builder.Append("yAxis:{type: 'value',axisLabel:{formatter: '{value} 人'}},");
                builder.Append("series: [{name: '注册人数',type: 'line',");
                // Values follow the month, week, today order of the xAxis categories.
                builder.Append("data: [" + month + ", " + week + ", " + day + "],");
                builder.Append(" markPoint:{" +
                               "data: [" +
                               "{ type: 'max', name: '最大值' }," +
                               "{ type: 'min', name: '最小值' }]}," +
                               "markLine: { data: [{ type: 'average', name: '平均值' }]}}]}");
                context.Response.Write(builder.ToString());
            }
        }

        public bool IsReusable => false;
    }
}
