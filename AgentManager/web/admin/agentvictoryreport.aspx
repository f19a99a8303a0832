<%@ Page Language="C#" MasterPageFile="AdminUI.Master" Inherits="AgentManager.admin.agentvictoryreport" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<h3>输赢报表</h3>
<form method="get">
开始：<input name="starttime" value="<%: start %>" />
结束：<input name="endtime" value="<%: end %>" />
<input type="submit" value="查询" />
</form>
<table>
<tr><th>用户名</th><th>姓名</th><th>类型</th><th>所属代理</th><th>红包次数</th><th>存款次数</th><th>汇款次数</th><th>提款次数</th><th>红包</th><th>存款</th><th>汇款</th><th>提款</th><th>返水</th><th>优惠</th><th>有效投注,输赢</th><th>代理返点</th></tr>
<% if (dataTable != null) foreach (System.Data.DataRow r in dataTable.Rows) { var name = r["username"].ToString(); %><tr><td><%= name %></td><td><%= r["myname"] %></td><td><%= Convert.ToBoolean(r["is_agent"]) ? "代理" : "会员" %></td><td><%= GetAgentName(name) %></td>
<td><%= r["hbcs"] %></td><td><%= r["ckcs"] %></td><td><%= r["hkcs"] %></td><td><%= r["tkcs"] %></td><td><%= r["zhb"] %></td><td><%= r["zck"] %></td><td><%= r["zhk"] %></td><td><%= r["ztk"] %></td><td><%= r["zfs"] %></td><td><%= r["zyh"] %></td>
<td><%= GetValiWin(name) %></td><td><%= GetAgentzfs(name) %></td></tr>
<% } %></table>
<h4>直属下级代理</h4>
<table>
<tr><th>用户名</th><th>姓名</th><th>返水</th></tr>
<% foreach (var u in uli) { %><tr><td><%= u.Username %></td><td><%= u.Myname %></td><td><%= GetZFS1(u.Username) %></td></tr>
<% } %></table>
<p>返水合计：<span id="sumzfs"><%= SumZFS %></span></p>
</asp:Content>
