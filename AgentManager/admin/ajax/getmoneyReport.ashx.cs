namespace AgentManager.admin.ajax
{
    using System.Collections.Generic;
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
                var dictionary = new Dictionary<string, string>();
                dictionary = new Chart().GetMoneyInOur((context.Session["LoginUser"] as Model.usertableInfo).Id);
                var num = int.Parse(dictionary["M1"]) + int.Parse(dictionary["M2"]);
                var num2 = int.Parse(dictionary["W1"]) + int.Parse(dictionary["W2"]);
                var num3 = int.Parse(dictionary["N1"]) + int.Parse(dictionary["N2"]);
                var num4 = int.Parse(dictionary["M3"]);
                var num5 = int.Parse(dictionary["W3"]);
                var num6 = int.Parse(dictionary["N3"]);
                var num7 = num - num4;
                var num8 = num2 - num5;
                var num9 = num3 - num6;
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
                object[] objArray1 = {"  data:[", num7, ", ", num8, ", ", num9, "]"};
                builder.Append(string.Concat(objArray1));
                builder.Append("  },");
                builder.Append("  {" +
                               "  name:'总收入'," +
                               " type:'bar'," +
                               "  stack: '总量'," +
                               "  label: {" +
                               "  normal: {" +
                               "        show: true" +
                               "    }" +
                               " },");
                object[] objArray2 = {" data:[", num, ", ", num2, ", ", num3, "]"};
                builder.Append(string.Concat(objArray2));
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
                object[] objArray3 = {"  data:[", -num4, ", ", -num5, ", ", -num6, "]"};
                builder.Append(string.Concat(objArray3));
                builder.Append(" }" +
                               "]" +
                               "} ");
                context.Response.Write(builder.ToString());
            }
        }

        public bool IsReusable => false;
    }
}
