/*
 * Produces a profit-and-loss bar chart definition for this month, this week and today, based on
 * the logged-in user's Id. It reads nine counters from Chart.GetMoneyInOur, sums the keys ending
 * in 1 and 2 as income and treats the keys ending in 3 as outgoing. The output is a JavaScript
 * object literal with unquoted keys and single-quoted strings in the ECharts option layout. The
 * client must therefore evaluate it as script, because JSON.parse would reject it. Nothing is
 * written when the session holds no user.
 */
namespace AgentManager.admin.ajax
{
    using System.Text;
    using System.Web;
    using System.Web.SessionState;
    using BLL;
    using Model;

    public class getmoneyReport : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            new usertableBll().agent_session();
            if (context.Session["LoginUser"] != null)
            {
                var builder = new StringBuilder();
                // The variables and axis order treat M, W and N as month, week and today. Digits 1
                // and 2 match the deposit and remittance series of getmoneyinorout, and digit 3
                // matches withdrawal.
                var dictionary = new Chart().GetMoneyInOur((context.Session["LoginUser"] as Model.usertableInfo).Id);
                // int.Parse throws on a missing key, on decimal text such as "12.5" and on values
                // beyond int range, so every counter must be a whole number.
                var monthIn = int.Parse(dictionary["M1"]) + int.Parse(dictionary["M2"]);
                var weekIn = int.Parse(dictionary["W1"]) + int.Parse(dictionary["W2"]);
                var dayIn = int.Parse(dictionary["N1"]) + int.Parse(dictionary["N2"]);
                var monthOut = int.Parse(dictionary["M3"]);
                var weekOut = int.Parse(dictionary["W3"]);
                var dayOut = int.Parse(dictionary["N3"]);
                // Example: M1 = 500, M2 = 300 and M3 = 200 give monthIn 800, monthOut 200 and
                // monthProfit 600.
                var monthProfit = monthIn - monthOut;
                var weekProfit = weekIn - weekOut;
                var dayProfit = dayIn - dayOut;
                builder.Append("{title: { text: \'盈亏报表统计\',subtext: \'刷新时间：" +
                               System.DateTime.Now.ToString("yyyy-MM-dd HH:mm") + "\'},");
                builder.Append(" tooltip : {" +
                               "  trigger: 'axis'," +
                               " axisPointer : {    " +
                               "    type : 'shadow' " +
                               "  }" +
                               " }," +
                               "legend: {" +
                               "    data:['利润', '总支出', '总收入']" +
                               "  }," +
                               " grid: {" +
                               " left: '3%'," +
                               "   right: '4%'," +
                               " bottom: '3%'," +
                               "  containLabel: true" +
                               "  }," +
                               " xAxis : [" +
                               "  {" +
                               "     type : 'value'" +
                               " }" +
                               "  ]," +
                               " yAxis : [" +
                               "   {" +
                               "    type : 'category'," +
                               "      axisTick : {show: false}," +
                               "   data : ['本月','本周','今天']" +
                               "  }" +
                               " ]," +
                               " series : [" +
                               "   {" +
                               "    name:'利润'," +
                               "    type:'bar'," +
                               "    label: {" +
                               "  normal: {" +
                               "      show: true," +
                               "     position: 'inside'" +
                               "  }" +
                               "  },");
                // Values follow the order month, week, today, matching the yAxis categories; every
                // series must keep that order.
                builder.Append("  data:[" + monthProfit + ", " + weekProfit + ", " + dayProfit + "]");
                builder.Append("  },");
                // Income and outgoing share the stack named here, so they are drawn along one bar
                // per category.
                builder.Append("  {" +
                               "  name:'总收入'," +
                               " type:'bar'," +
                               "  stack: '总量'," +
                               "  label: {" +
                               "  normal: {" +
                               "        show: true" +
                               "    }" +
                               " },");
                builder.Append(" data:[" + monthIn + ", " + weekIn + ", " + dayIn + "]");
                builder.Append(" }," +
                               "  {" +
                               "   name:'总支出'," +
                               "   type:'bar'," +
                               "  stack: '总量'," +
                               "   label: {" +
                               "  normal: {" +
                               "   show: true," +
                               "  position: 'left'" +
                               "  }" +
                               " },");
                // Outgoing values are negated so their bars extend left of zero while income
                // extends right. A monthOut of 200 is sent as -200.
                builder.Append("  data:[" + -monthOut + ", " + -weekOut + ", " + -dayOut + "]");
                builder.Append(" }" +
                               "]" +
                               "} ");
                context.Response.Write(builder.ToString());
            }
        }

        public bool IsReusable => false;
    }
}
