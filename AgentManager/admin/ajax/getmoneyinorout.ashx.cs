/*
 * Writes a grouped bar chart definition of the nine money counters from Chart.GetMoneyInOur for
 * the logged-in user. There is one series for each key digit, 1, 2 and 3, and each series has
 * values for month, week and today. Every series also requests max and min markers and an average
 * line. Unlike getmoneyReport, the dictionary strings are inserted without parsing, so their text
 * appears verbatim in the JavaScript object literal.
 */
namespace AgentManager.admin.ajax
{
    using System.Text;
    using System.Web;
    using System.Web.SessionState;
    using BLL;
    using Model;

    public class getmoneyinorout : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            new usertableBll().agent_session();
            var builder = new StringBuilder();
            var data = new Chart().GetMoneyInOur((context.Session["LoginUser"] as Model.usertableInfo).Id);
            builder.Append("{title: { text: \'下级会员资金存取数据汇总\',subtext: \'刷新时间：" +
                           System.DateTime.Now.ToString("yyyy-MM-dd HH:mm") + "\'},");
            builder.Append("tooltip: {trigger: 'axis'},");
            builder.Append("legend: { data: ['存款', '汇款', '提款'] },");
            builder.Append("toolbox: {show: true, feature: {");
            builder.Append("dataView: { show: true, readOnly: false },");
            builder.Append("magicType: { show: true, type: ['line', 'bar'] },");
            builder.Append("restore: { show: true },");
            builder.Append("saveAsImage: { show: true } } },");
            builder.Append("calculable: true,");
            builder.Append("xAxis: [ { type: 'category',");
            builder.Append("data: ['本月', '本周', '今日']");
            builder.Append(" }], yAxis: [ { type: 'value',axisLabel:{formatter: '{value} 元'}}],");
            builder.Append("series: [ {");
            builder.Append("name: '存款',");
            builder.Append("type: 'bar',");
            // M1, W1 and N1 feed the first series in month, week, today order, lining up with the
            // xAxis categories.
            builder.Append("data: [" + data["M1"] + ", " + data["W1"] + ", " + data["N1"] + "],");
            builder.Append("markPoint: {");
            builder.Append("data: [");
            builder.Append("{ type: 'max', name: '最大值' },");
            builder.Append("{ type: 'min', name: '最小值' }] },");
            // Closes the first series and opens the second. The fragments across Append calls must
            // keep braces and commas balanced, because no serializer checks them.
            builder.Append(
                "markLine: {data: [ { type: 'average', name: '平均值' }] } }," +
                "{" +
                "name: '汇款',");
            builder.Append("type: 'bar',");
            // The digit-2 keys feed the second series in the same order.
            builder.Append("data: [" + data["M2"] + ", " + data["W2"] + ", " + data["N2"] + "],");
            builder.Append("markPoint: {");
            builder.Append("data: [");
            builder.Append(
                "{ type: 'max', name: '最大值' }," +
                "{ type: 'min', name: '最小值' }]}," +
                " markLine: {data: [{ type: 'average', name: '平均值' }]} }," +
                "{");
            builder.Append("name: '提款',");
            builder.Append("type: 'bar',");
            // The digit-3 keys feed the last series.
            builder.Append("data: [" + data["M3"] + ", " + data["W3"] + ", " + data["N3"] + "],");
            builder.Append("markPoint: {");
            builder.Append("data: [");
            builder.Append("{ type: 'max', name: '最大值' },");
            builder.Append("{ type: 'min', name: '最小值' }]},");
            // The last series closes without a trailing comma, then the series array and the outer
            // object close.
            builder.Append(
                " markLine: {data: [{ type: 'average', name: '平均值' }]} }" +
                "]" +
                " }");
            context.Response.Write(builder.ToString());
        }

        public bool IsReusable => false;
    }
}
