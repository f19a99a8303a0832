<%@ Page Language="C#" MasterPageFile="AdminUI.Master" Inherits="AgentManager.admin.loweradd" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<h3>添加下级代理</h3>
<!-- #include file="myrates.inc" -->
<form id="addform" onsubmit="add(); return false;">
<p>会员账号：<input name="name" required /></p>
<p>返水比例(%)：真人<input name="live" size="3" value="0" />电子<input name="game" size="3" value="0" />捕鱼<input name="fish" size="3" value="0" />体育<input name="sport" size="3" value="0" />棋牌<input name="chess" size="3" value="0" />彩票<input name="lottery" size="3" value="0" />六合彩<input name="sixlottery" size="3" value="0" /></p>
<p>返水类型：<select name="type"><option value="1">流水</option><option value="2">盈利</option></select></p>
<p><input type="submit" value="添加" /></p>
</form>
<script>
function add() {
    var f = document.getElementById('addform'), v = [];
    ['live', 'game', 'fish', 'sport', 'chess', 'lottery', 'sixlottery', 'type'].forEach(function (k) { v.push(f.elements[k].value); });
    var x = new XMLHttpRequest();
    x.open('POST', '/admin/ajax/addagent.ashx');
    x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
    x.onload = function () { alert(x.responseText); };
    x.send('name=' + encodeURIComponent(f.elements['name'].value) + '&fss=' + encodeURIComponent(v.join(',')));
}
</script>
</asp:Content>
