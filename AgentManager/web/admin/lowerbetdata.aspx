<%@ Page Language="C#" MasterPageFile="AdminUI.Master" Inherits="AgentManager.admin.lowerbetdata" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<h3>投注记录</h3>
<!-- #include file="recordform.inc" -->
<table>
<tr><th>注单号</th><th>用户名</th><th>玩家</th><th>游戏类型</th><th>平台</th><th>投注额</th><th>有效投注</th><th>输赢</th><th>投注时间</th><th>内容</th></tr>
<% if (li1 != null) foreach (var b in li1) { %><tr><td><%= b.BillNo %></td><td><%= b.UserName %></td><td><%= b.PlayerName %></td><td><%= b.GameType %></td><td><%= b.PlatformType %></td><td><%= b.BetAmount %></td><td><%= b.ValidBetAmount %></td><td><%= b.NetAmount %></td><td><%= b.BetTime.ToString("yyyy-MM-dd HH:mm:ss") %></td><td><%= b.BetContent %></td></tr>
<% } %></table>
<!-- #include file="pager.inc" -->
</asp:Content>
