/*
 * Checks the income, sub-agent and win/loss reports by adding bets and money rows with Db, reading
 * the page HTML, and pulling numbers out of span ids or table cells. Three income paths are
 * covered: a top agent without a grade, a top agent bound to a cutproportion grade, and sub-agents
 * whose rates are set through addagent. Each expected figure can be traced from the rows seeded
 * just above it.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Text.RegularExpressions;
using Model;
using Xunit;

namespace Tests
{
    /// <summary>Income, sub-agent and win/loss reports, on bets, rates and money rows the tests add.</summary>
    public class ReportTests
    {
        /// <summary>
        /// Parses the text of the element with the given id as a decimal; it throws if the id is
        /// absent or the text is not a number.
        /// </summary>
        static decimal Span(string html, string id) => decimal.Parse(Regex.Match(html, "id=\"" + id + "\">([^<]*)<").Groups[1].Value);

        /// <summary>
        /// Finds the first table row whose first cell is the name and returns its remaining cells,
        /// so index 0 is the second column; Singleline lets a row span several lines.
        /// </summary>
        static string[] Cells(string html, string name) =>
            Regex.Matches(Regex.Match(html, "<tr><td>" + name + "</td>(.*?)</tr>", RegexOptions.Singleline).Groups[1].Value, "<td>(.*?)</td>", RegexOptions.Singleline)
                .Cast<Match>().Select(m => m.Groups[1].Value).ToArray();

        /// <summary>
        /// Promotes a member through the parent's session and asserts success, then logs in as that
        /// member with pwd123.
        /// </summary>
        static Site SubAgent(Site parent, string name, string fss)
        {
            Assert.Equal("修改成功！", parent.PostText("/admin/ajax/addagent.ashx", "name", name, "fss", fss));
            return Site.LoggedIn(name, "pwd123");
        }

        [Fact]
        public void A_top_agents_income_comes_from_his_grade_by_valid_bets_or_by_wins()
        {
            var agent = Db.TopAgent();
            var member = Db.Register(Db.Name("m"), agent.Id);
            Db.Bet(member.Username, 1, 1000, -100, 800, DateTime.Now);
            Db.Bet(member.Username, 6, 200, 50, 150, DateTime.Now);
            // Yesterday's 9999 bet falls outside the default range, so only the two bets above
            // count.
            Db.Bet(member.Username, 1, 9999, 9999, 9999, DateTime.Today.AddDays(-1));
            Db.Money(member.Username, 4, 30, 1, DateTime.Now);
            string html = Site.LoggedIn(agent.Username, "pwd123").Text("/admin/agentIncomeReport.aspx");
            // 9.5 equals 1% of 800 + 150, the valid amounts of today's two bets.
            Assert.Equal(9.5m, Span(html, "winsum"));
            // The 30 is today's single type-4 money row.
            Assert.Equal(30m, Span(html, "sumzfs"));
            string grade = Db.Name("g");
            new BLL.CutProportionBll().AddCut(new cutproportion { grade = grade, fs_live = 0.1m, fs_lottery = 0.02m, usertype = 2, fstype = 2 });
            int id = new BLL.CutProportionBll().SelectAllWhere("grade=@g", new SqlParameter("@g", grade)).Single().id;
            // Binding the agent to the grade switches income to the grade's per-game rates applied
            // to wins, as the matched term of -100 × 0.1 shows.
            Db.Exec("update usertable set agentgradeid=@p1 where id=@p0", agent.Id, id);
            html = Site.LoggedIn(agent.Username, "pwd123").Text("/admin/agentIncomeReport.aspx");
            Assert.Equal(-7m, Span(html, "winsum"));
            Assert.Matches("真人\\[-100(\\.0+)?\\]×0\\.10*\\+", html);
        }

        [Fact]
        public void A_sub_agents_income_comes_from_his_own_rates_and_is_unset_without_them()
        {
            var agent = Db.TopAgent();
            var site = Site.LoggedIn(agent.Username, "pwd123");
            var subName = Db.Register(Db.Name("sub"), agent.Id).Username;
            var sub = SubAgent(site, subName, "2,0,0,0,0,0,0,1");
            Db.Bet(Db.Register(Db.Name("m"), Db.Load(subName).Id).Username, 1, 600, 30, 500, DateTime.Now);
            // The grandchild's valid bet is 500, and the sub-agent's 2% first rate gives 10.
            Assert.Equal(10m, Span(sub.Text("/admin/agentIncomeReport.aspx"), "winsum"));
            var bare = Db.Register(Db.Name("sub"), agent.Id, true);
            // A sub-agent with no rate row gets the unset-rates message instead of a figure.
            Assert.Contains("未设置反水比例！", Site.LoggedIn(bare.Username, "pwd123").Text("/admin/agentIncomeReport.aspx"));
        }

        [Fact]
        public void Agentport_gives_each_direct_sub_agent_his_members_and_income()
        {
            var agent = Db.TopAgent();
            var site = Site.LoggedIn(agent.Username, "pwd123");
            var busy = Db.Register(Db.Name("sub"), agent.Id).Username;
            var idle = Db.Register(Db.Name("sub"), agent.Id).Username;
            SubAgent(site, busy, "1,0,0,0,0,0,0,1");
            SubAgent(site, idle, "1,0,0,0,0,0,0,1");
            var member = Db.Register(Db.Name("m"), Db.Load(busy).Id);
            Db.Bet(member.Username, 1, 400, 20, 300, DateTime.Now);
            Db.Money(member.Username, 4, 12, 1, DateTime.Now);
            string html = site.Text("/admin/agentport.aspx");
            // Whitespace is collapsed so the patterns can run across markup: the busy sub-agent
            // lists his member and an income of 3, which is 1% of the 300 valid bet.
            Assert.Matches("下级代理：" + busy + "[^<]*</h4>.*<td>" + member.Username + "</td>.*代理收入：3(\\.0+)?</p>", Regex.Replace(html, "\\s+", " "));
            // The idle sub-agent shows 0 income and a -- placeholder where members would be
            // listed.
            Assert.Matches("下级代理：" + idle + "[^<]*</h4>.*?代理收入：0</p> <p>--</p>", Regex.Replace(html, "\\s+", " "));
            Assert.Equal(12m, Span(html, "sumzfs"));
        }

        [Fact]
        public void Agentvictoryreport_sums_the_money_bets_and_rebates_of_the_dates_only()
        {
            var agent = Db.TopAgent();
            var site = Site.LoggedIn(agent.Username, "pwd123");
            var subName = Db.Register(Db.Name("sub"), agent.Id).Username;
            SubAgent(site, subName, "10,0,0,0,0,0,0,1");
            var member = Db.Register(Db.Name("m"), Db.Load(subName).Id);
            Db.Money(member.Username, 1, 100, 1, DateTime.Now);
            Db.Money(member.Username, 1, 100, 1, DateTime.Now);
            Db.Money(member.Username, 3, 40, 1, DateTime.Now);
            Db.Money(member.Username, 4, 15, 1, DateTime.Now);
            Db.Money(member.Username, 1, 999, 0, DateTime.Now);
            Db.Money(member.Username, 1, 999, 1, DateTime.Today.AddDays(-1));
            Db.Money(subName, 2, 7, 1, DateTime.Now);
            Db.Bet(member.Username, 1, 90, -5, 80, DateTime.Now);
            string html = site.Text("/admin/agentvictoryreport.aspx");
            var row = Cells(html, member.Username);
            // From the fourth column on, the counts 2 and 1 and the sums 200, 40 and 15 come only
            // from today's rows with 1 as the fourth argument; both 999 rows are left out.
            Assert.Equal(new[] { "0", "2", "0", "1", "0", "200", "0", "40", "15", "0" }, row.Skip(3).Take(10));
            Assert.Contains(subName + ",", row[2]);
            // This column holds the valid bet and the win as a comma pair.
            Assert.Equal(new[] { 80m, -5m }, row[13].Split(',').Select(decimal.Parse));
            // The sub-agent's income is 8, which is 10% of the 80 valid bet.
            Assert.Equal(8m, decimal.Parse(Cells(html, subName)[14]));
            Assert.Equal(15m, Span(html, "sumzfs"));
            string yesterday = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd");
            row = Cells(site.Text("/admin/agentvictoryreport.aspx?starttime=" + yesterday + "&endtime=" + yesterday), member.Username);
            // With the range set to yesterday, yesterday's 999 row shows in this column.
            Assert.Equal("999", row[8]);
        }
    }
}
