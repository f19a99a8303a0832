/*
 * Drives the agent back office through Site sessions against data seeded with Db, checking that
 * each page or ajax handler shows or changes only the logged-in agent's own downline. Each test
 * creates fresh top agents and members, logs in, then reads HTML or handler text and compares it
 * with rows it has just added. A member of a second top agent must be refused with the
 * wrong-subordinate alert and must show no rows. Rates are posted as a comma list of percentages
 * plus a type, and are read back as the type followed by fractions.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Model;
using Xunit;

namespace Tests
{
    /// <summary>The member list, sub-agents and their rates, and the five record pages.</summary>
    public class MemberPagesTests
    {
        /// <summary>
        /// Today's date in the yyyy-MM-dd form that the record pages take as starttime and endtime.
        /// </summary>
        static readonly string Today = DateTime.Now.ToString("yyyy-MM-dd");

        /// <summary>
        /// Pulls the value of each data-n attribute in page order; the asserts compare it with
        /// usernames, one per listed member row.
        /// </summary>
        static string[] Rows(string html) => Regex.Matches(html, "data-n=\"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();

        [Fact]
        public void Lowerlist_lists_pages_and_searches_the_agents_members_and_shows_his_own_rates()
        {
            var agent = Db.TopAgent();
            // Registers 21 members, one more than the 20 rows a page shows, so page 1 holds the
            // newest 20 (hence the Reverse) and page 2 holds only names[0], the first registered.
            var names = Enumerable.Range(0, 21).Select(i => Db.Register(Db.Name("m"), agent.Id).Username).ToList();
            // Db.TopAgent() is called again, so this member hangs under a different top agent and
            // lies outside the logged-in agent's downline.
            var stranger = Db.Register(Db.Name("m"), Db.TopAgent().Id);
            var site = Site.LoggedIn(agent.Username, "pwd123");
            string page1 = site.Text("/admin/lowerlist.aspx");
            Assert.Contains("共 21 条 第 1/2 页", page1);
            Assert.Equal(Enumerable.Reverse(names).Take(20), Rows(page1));
            Assert.Contains("流水，真人 1.00%，电子 1.00%", page1);
            Assert.Equal(new[] { names[0] }, Rows(site.Text("/admin/lowerlist.aspx?page=2")));
            // A username search returns just that one member.
            Assert.Equal(new[] { names[7] }, Rows(site.Text("/admin/lowerlist.aspx?username=" + names[7])));
            string refused = site.Text("/admin/lowerlist.aspx?username=" + stranger.Username);
            Assert.Contains("alert('请选择您正确的下级会员')", refused);
            Assert.Empty(Rows(refused));
        }

        [Fact]
        public void Addagent_makes_a_member_a_sub_agent_with_his_rates_and_refuses_a_bad_type_or_no_right()
        {
            var agent = Db.TopAgent();
            var member = Db.Register(Db.Name("m"), agent.Id);
            var site = Site.LoggedIn(agent.Username, "pwd123");
            // fss is seven percentages followed by the rate type: type 3 is refused and type 1
            // succeeds, while an empty fss gets the generic network-error answer.
            Assert.Equal("修改失败！,添加代理返点比例失败！", site.PostText("/admin/ajax/addagent.ashx", "name", member.Username, "fss", "1,2,3,4,5,6,7,3"));
            Assert.Equal("网络错误。请刷新重试！", site.PostText("/admin/ajax/addagent.ashx", "name", member.Username, "fss", ""));
            Assert.Equal("修改成功！", site.PostText("/admin/ajax/addagent.ashx", "name", member.Username, "fss", "1,2,3,4,5,6,7,1"));
            Assert.True(Db.Load(member.Username).Is_agent);
            var theirs = Db.Register(Db.Name("m"), Db.TopAgent().Id);
            // A member of another top agent cannot be promoted, and the refusal leaves Is_agent
            // false.
            Assert.Equal("请选择您正确的下级会员", site.PostText("/admin/ajax/addagent.ashx", "name", theirs.Username, "fss", "1,1,1,1,1,1,1,1"));
            Assert.False(Db.Load(theirs.Username).Is_agent);
            // The parent's list page now shows the stored type and all seven rates as percentages,
            // with 1 printed as 1.00%.
            Assert.Contains("反水类型：流水,真人:1.00%,电子:2.00%,捕鱼:3.00%,体育:4.00%,棋牌:5.00%,彩票:6.00%,六合彩:7.00%", site.Text("/admin/lowerlist.aspx"));
            var sub = Site.LoggedIn(member.Username, "pwd123");
            // The new sub-agent sees his own rates on the add page.
            Assert.Contains("流水，真人 1.00%，电子 2.00%，捕鱼 3.00%", sub.Text("/admin/loweradd.aspx"));
            var grandchild = Db.Register(Db.Name("m"), member.Id);
            // A sub-agent made this way may not promote his own members; the handler answers with
            // the no-permission message.
            Assert.Equal("您暂无添加下级代理的权限！", sub.PostText("/admin/ajax/addagent.ashx", "name", grandchild.Username, "fss", "1,1,1,1,1,1,1,1"));
        }

        [Fact]
        public void A_sub_agents_rates_are_read_and_changed()
        {
            var agent = Db.TopAgent();
            var member = Db.Register(Db.Name("m"), agent.Id);
            var site = Site.LoggedIn(agent.Username, "pwd123");
            // getagentfs answers -1 for a member who has no rates yet, and 0 for an empty
            // username.
            Assert.Equal("-1", site.PostText("/admin/ajax/getagentfs.ashx", "username", member.Username));
            Assert.Equal("0", site.PostText("/admin/ajax/getagentfs.ashx", "username", ""));
            // deleteagent, which changes existing rates, takes seven percentages with no type and
            // fails while no rate row exists.
            Assert.Equal("修改失败，添加代理返点比例失败！", site.PostText("/admin/ajax/deleteagent.ashx", "name", member.Username, "fss", "1,1,1,1,1,1,1"));
            site.PostText("/admin/ajax/addagent.ashx", "name", member.Username, "fss", "1,2,3,4,5,6,7,2");
            // The answer is the type followed by seven fractions: 1 comes back as .01, so each
            // stored rate is the posted percentage divided by 100.
            Assert.Equal(new[] { 2m, .01m, .02m, .03m, .04m, .05m, .06m, .07m }, Rates(site, member.Username));
            Assert.Equal("修改成功！", site.PostText("/admin/ajax/deleteagent.ashx", "name", member.Username, "fss", "0.5,1,1,1,1,1,1.5"));
            // 0.5 and 1.5 become .005 and .015, and the type 2 set by addagent is kept.
            Assert.Equal(new[] { 2m, .005m, .01m, .01m, .01m, .01m, .01m, .015m }, Rates(site, member.Username));
            // Another agent's sub-agent is neither read nor changed.
            var theirs = Db.Register(Db.Name("sub"), Db.TopAgent().Id, true);
            // The rate row is written straight through the BLL, so the final read can show that
            // the refused change left it at .01.
            Assert.True(new BLL.lowercutproportionBll().AddCut(new lowercutproportion { fs_live = .01m, fs_type = 1, username = theirs.Username }));
            Assert.Equal("请选择您正确的下级会员", site.PostText("/admin/ajax/getagentfs.ashx", "username", theirs.Username));
            Assert.Equal("请选择您正确的下级会员", site.PostText("/admin/ajax/deleteagent.ashx", "name", theirs.Username, "fss", "9,9,9,9,9,9,9"));
            Assert.Equal(.01m, new BLL.lowercutproportionBll().GetAllWhere("username=@u", new System.Data.SqlClient.SqlParameter("@u", theirs.Username)).Single().fs_live);
        }

        /// <summary>
        /// Splits the handler's comma answer into decimals; a refusal message would fail to parse,
        /// so this is used only for sub-agents the session may read.
        /// </summary>
        static decimal[] Rates(Site site, string name) =>
            site.PostText("/admin/ajax/getagentfs.ashx", "username", name).Split(',').Select(decimal.Parse).ToArray();

        [Fact]
        public void Each_record_page_shows_the_agents_rows_of_its_kind_inside_the_dates()
        {
            var agent = Db.TopAgent();
            // The member hangs under a sub-agent, so the pages must reach two levels below the
            // logged-in agent.
            var member = Db.Register(Db.Name("m"), Db.Register(Db.Name("sub"), agent.Id, true).Id);
            var stranger = Db.Register(Db.Name("m"), Db.TopAgent().Id);
            // Adds money rows of types 1 to 4 with amounts 10, 20, 30 and 40, keyed by type; each
            // Db.Money call returns the string the test later looks for in the HTML.
            var mine = new[] { 1, 2, 3, 4 }.ToDictionary(t => t, t => Db.Money(member.Username, (short)t, 10 * t, 1, DateTime.Now));
            // Ten days old, so it falls outside today's range.
            string old = Db.Money(member.Username, 1, 5, 1, DateTime.Today.AddDays(-10));
            string theirs = Db.Money(stranger.Username, 1, 5, 1, DateTime.Now);
            string bet = Db.Bet(member.Username, 1, 10, 1, 10, DateTime.Now);
            string theirBet = Db.Bet(stranger.Username, 1, 10, 1, 10, DateTime.Now);
            new BLL.ConvertRecordBll().AddRecord(new ConvertRecord { UserName = member.Username, CreateTime = DateTime.Now, ConvertType = "转入" + member.Username, ConvertText = "ok" });
            new BLL.ConvertRecordBll().AddRecord(new ConvertRecord { UserName = stranger.Username, CreateTime = DateTime.Now, ConvertType = "转入" + stranger.Username, ConvertText = "ok" });
            var site = Site.LoggedIn(agent.Username, "pwd123");
            string range = "?starttime=" + Today + "&endtime=" + Today;
            // Each page is paired with the money types it must show: credit 1 and 2, show 3, fs 4.
            foreach (var (page, kinds) in new[] { ("lowercreditdata", new[] { 1, 2 }), ("lowershowdata", new[] { 3 }), ("lowerfsdata", new[] { 4 }) })
            {
                string html = site.Text("/admin/" + page + ".aspx" + range);
                // Comparing the two bools checks both directions: a listed type must appear and an
                // unlisted one must not.
                foreach (var t in mine.Keys) Assert.True(kinds.Contains(t) == html.Contains(mine[t]), page + " type " + t);
                Assert.DoesNotContain(theirs, html);
                Assert.DoesNotContain(old, html);
            }
            // Moving starttime back ten days, with a username filter, brings the old row back.
            Assert.Contains(old, site.Text("/admin/lowercreditdata.aspx?starttime=" + DateTime.Today.AddDays(-10).ToString("yyyy-MM-dd") + "&endtime=" + Today + "&username=" + member.Username));
            string bets = site.Text("/admin/lowerbetdata.aspx" + range);
            Assert.Contains(bet, bets);
            Assert.DoesNotContain(theirBet, bets);
            string transfers = site.Text("/admin/lowerrecodedata.aspx" + range);
            Assert.Contains("转入" + member.Username, transfers);
            Assert.DoesNotContain("转入" + stranger.Username, transfers);
            // Every record page refuses a username filter outside the downline with the same
            // alert.
            foreach (var page in new[] { "lowercreditdata", "lowershowdata", "lowerfsdata", "lowerbetdata", "lowerrecodedata" })
                Assert.Contains("alert('请选择您正确的下级会员')", site.Text("/admin/" + page + ".aspx" + range + "&username=" + stranger.Username));
        }
    }
}
