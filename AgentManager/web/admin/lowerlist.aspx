<%@ Page Language="C#" MasterPageFile="AdminUI.Master" Inherits="AgentManager.admin.lowerlist" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<h3>下级会员</h3>
<!-- #include file="myrates.inc" -->
<form method="get">
用户名：<input name="username" value="<%: username %>" />
<input type="hidden" name="page" value="1" />
<input type="submit" value="查询" />
</form>
<table>
<tr><th>用户名</th><th>姓名</th><th>类型</th><th>上级ID</th><th>代理层级</th><th>注册时间</th><th>余额</th><th>代理余额</th><th>平台余额</th><th>返水比例</th></tr>
<% foreach (var u in li) { %><tr data-n="<%: u.Username %>"><td><%= u.Username %></td><td><%= u.Myname %></td><td><%= u.Is_agent ? "代理" : "会员" %></td><td><%= u.Agentid %></td><td><%= u.agentset %></td><td><%= u.Regdatetime.ToString("yyyy-MM-dd HH:mm:ss") %></td><td><%= u.Mymoney %></td><td><%= u.agent_balance %></td>
<td><button type="button" data-p="<%: u.gamepassword %>" onclick="bal(this)">查询</button> <span></span></td>
<td><% if (u.Is_agent) { %><%= Getagentfs(u.Username) %><br />
真人<input size="3" />电子<input size="3" />捕鱼<input size="3" />体育<input size="3" />棋牌<input size="3" />彩票<input size="3" />六合彩<input size="3" />%
<button type="button" onclick="readfs(this)">读取</button><button type="button" onclick="setfs(this)">修改</button><% } %></td></tr>
<% } %></table>
<!-- #include file="pager.inc" -->
<script>
function post(url, body, done) {
    var x = new XMLHttpRequest();
    x.open('POST', url);
    x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
    x.onload = function () { done(x.responseText); };
    x.send(body);
}
function who(b) { return encodeURIComponent(b.closest('tr').getAttribute('data-n')); }
function bal(b) {
    post('/admin/ajax/getbimoney.ashx', 'name=' + who(b) + '&pwd=' + encodeURIComponent(b.getAttribute('data-p')),
        function (t) { b.nextElementSibling.textContent = t; });
}
// getagentfs.ashx answers "fs_type,live,game,fish,sport,chess,lottery,sixlottery" as fractions, or -1.
function readfs(b) {
    var f = b.parentNode.getElementsByTagName('input');
    post('/admin/ajax/getagentfs.ashx', 'username=' + who(b), function (t) {
        var a = t.split(',');
        if (a.length == 8) for (var i = 0; i < 7; i++) f[i].value = Math.round(a[i + 1] * 10000) / 100;
        alert(t);
    });
}
function setfs(b) {
    var f = b.parentNode.getElementsByTagName('input'), v = [];
    for (var i = 0; i < 7; i++) v.push(f[i].value);
    post('/admin/ajax/deleteagent.ashx', 'name=' + who(b) + '&fss=' + encodeURIComponent(v.join(',')), function (t) { alert(t); });
}
</script>
</asp:Content>
