<%@ Page Language="C#" MasterPageFile="AdminUI.Master" Inherits="AgentManager.admin.agenttoday" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<h3>今日概况</h3>
<table>
<tr><th>会员总数</th><td id="hyzs"><%= res["hyzs"] %></td><th>在线会员</th><td id="zxhy"><%= res["zxhy"] %></td><th>今日新增会员</th><td id="xzhy"><%= res["xzhy"] %></td></tr>
<tr><th>今日存款</th><td id="zck"><%= res["zck"] %></td><th>今日汇款</th><td id="zhk"><%= res["zhk"] %></td><th>今日提款</th><td id="ztk"><%= res["ztk"] %></td></tr>
<tr><th>今日投注</th><td id="ztz"><%= res["ztz"] %></td><th>今日有效投注</th><td id="zyxtz"><%= res["zyxtz"] %></td><th>今日输赢</th><td id="zsy"><%= res["zsy"] %></td></tr>
<tr><th>下级代理</th><td id="xjdl"><%= res["xjdl"] %></td><th>直属会员</th><td id="zshy"><%= res["zshy"] %></td><th>直属代理</th><td id="zsdl"><%= res["zsdl"] %></td></tr>
</table>
</asp:Content>
