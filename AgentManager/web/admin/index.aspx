<%@ Page Language="C#" MasterPageFile="AdminUI.Master" Inherits="AgentManager.admin.index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script src="/js/echarts.min.js"></script></asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<div id="moneyReport" class="chart"></div>
<div id="moneyInOrOut" class="chart"></div>
<div id="newUser" class="chart"></div>
<script>
// Each handler answers an ECharts option as a script object literal.
function draw(id, url) {
    var x = new XMLHttpRequest();
    x.open('POST', url);
    x.onload = function () { echarts.init(document.getElementById(id)).setOption(eval('(' + x.responseText + ')')); };
    x.send();
}
draw('moneyReport', '/admin/ajax/getmoneyReport.ashx');
draw('moneyInOrOut', '/admin/ajax/getmoneyinorout.ashx');
draw('newUser', '/admin/ajax/getnewuserchart.ashx');
</script>
</asp:Content>
