/*
 * Covers the login gate, the admin menu, the home and today pages, the chart handlers, the date
 * helper and the password change, each through fresh Site sessions. Pages and Handlers list the
 * admin pages and ajax handlers that the guard and menu checks walk over. Figures are read by
 * element id with Cell and compared with the money rows, bets and members the test has just added.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>Log in and out, the guard, the menu, home, today's figures, the charts, dates, password.</summary>
    public class SiteTests
    {
        /// <summary>
        /// The menu test requires a link to each entry, and the guard test requires a redirect from
        /// each.
        /// </summary>
        static readonly string[] Pages = { "index.aspx", "index1.aspx", "home.aspx", "agenttoday.aspx", "lowerlist.aspx", "loweradd.aspx", "lowercreditdata.aspx", "lowershowdata.aspx", "lowerfsdata.aspx", "lowerbetdata.aspx", "lowerrecodedata.aspx", "agentIncomeReport.aspx", "agentport.aspx", "agentvictoryreport.aspx", "updatepwd.aspx" };
        static readonly string[] Handlers = { "addagent", "deleteagent", "getTime", "getagentfs", "getbimoney", "getmoneyReport", "getmoneyinorout", "getnewuserchart" };

        /// <summary>
        /// Returns the raw text of the element with that id, or an empty string when the id is
        /// absent, so a missing id fails as a value mismatch.
        /// </summary>
        static string Cell(string html, string id) => Regex.Match(html, "id=\"" + id + "\">([^<]*)<").Groups[1].Value;

        [Fact]
        public void Login_lets_agents_in_and_tells_a_wrong_password_or_a_member()
        {
            var agent = Db.TopAgent();
            var member = Db.Register(Db.Name("m"), agent.Id);
            var site = Site.LoggedIn(agent.Username, "pwd123");
            Assert.Contains(agent.Myname, site.Text("/admin/index1.aspx"));
            // A logged-in session that asks for the login page is sent straight to the admin
            // index.
            Assert.Equal("/admin/index1.aspx", site.Get("/login.aspx").Headers.Location.OriginalString);
            // A wrong password and a non-agent with the right password get the same alert.
            foreach (var who in new[] { (agent.Username, "wrong"), (member.Username, "pwd123") })
            {
                var page = new Site().PostText("/login.aspx", "username", who.Item1, "password", who.Item2);
                Assert.Contains("alert('用户名或密码错误，或该账号不是代理')", page);
            }
        }

        [Fact]
        public void Every_admin_page_and_handler_sends_a_visitor_to_the_login_page_and_log_out_ends_the_session()
        {
            var visitor = new Site();
            foreach (var path in Array.ConvertAll(Pages, p => "/admin/" + p))
                Assert.Equal("/login.aspx", visitor.Get(path).Headers.Location?.OriginalString);
            foreach (var h in Handlers)
                Assert.Equal("/login.aspx", visitor.Post("/admin/ajax/" + h + ".ashx").Headers.Location?.OriginalString);
            var agent = Db.TopAgent();
            var site = Site.LoggedIn(agent.Username, "pwd123");
            Assert.Equal("/login.aspx", site.Get("/admin/out.aspx").Headers.Location.OriginalString);
            // After logout the same cookie jar gets a 302 from an admin page, so the session has
            // ended on the server.
            Assert.Equal(HttpStatusCode.Found, site.Get("/admin/home.aspx").StatusCode);
        }

        [Fact]
        public void The_menu_pages_show_the_agents_name_and_link_every_page()
        {
            var agent = Db.TopAgent();
            var site = Site.LoggedIn(agent.Username, "pwd123");
            foreach (var path in new[] { "/admin/index1.aspx", "/admin/index.aspx" })
            {
                string html = site.Text(path);
                Assert.Contains(agent.Myname, html);
                foreach (var p in Pages) Assert.Contains("href=\"/admin/" + p + "\"", html);
            }
            // Each page must also load with status 200, which Text asserts.
            foreach (var p in Pages) site.Text("/admin/" + p);
        }

        [Fact]
        public void Home_shows_the_seeded_agents_registration_links_and_balance()
        {
            // Uses the seeded account agent with password 123456, whose bound domain and balance
            // of 10000 are fixed data; a fresh top agent has no domain.
            string html = Site.LoggedIn("agent", "123456").Text("/admin/home.aspx");
            Assert.Contains("PC端注册链接：http://www.agent.test/Index/Register?i=1", html);
            Assert.Contains("移动端注册链接：http://www.agent.test/m/reg?i=1", html);
            Assert.Equal("10000", Cell(html, "balance"));
            var bare = Db.TopAgent();
            Assert.Contains("PC端注册链接：未绑定域名", Site.LoggedIn(bare.Username, "pwd123").Text("/admin/home.aspx"));
        }

        [Fact]
        public void Agenttoday_shows_todays_figures_of_the_agents_members()
        {
            var agent = Db.TopAgent();
            var sub = Db.Register(Db.Name("sub"), agent.Id, true);
            var member = Db.Register(Db.Name("m"), sub.Id);
            var old = Db.Register(Db.Name("m"), agent.Id);
            // Backdating the registration keeps this member out of xzhy, so xzhy counts 2 of the 3
            // members in hyzs.
            Db.Exec("update usertable set regdatetime=@p1, online=2 where id=@p0", old.Id, DateTime.Today.AddDays(-3));
            Db.Money(member.Username, 1, 300, 1, DateTime.Now);
            Db.Money(member.Username, 2, 200, 1, DateTime.Now);
            Db.Money(member.Username, 3, 50, 1, DateTime.Now);
            Db.Money(member.Username, 1, 999, 0, DateTime.Now);
            Db.Money(member.Username, 1, 999, 1, DateTime.Today.AddDays(-1));
            Db.Bet(member.Username, 1, 100, -20, 90, DateTime.Now);
            string html = Site.LoggedIn(agent.Username, "pwd123").Text("/admin/agenttoday.aspx");
            // zck 300, zhk 200 and ztk 50 come from today's type 1, 2 and 3 rows, and neither 999
            // row counts; ztz, zyxtz and zsy are the bet's amount 100, valid 90 and win -20.
            var expected = new[] { ("hyzs", 3), ("zxhy", 1), ("xzhy", 2), ("zck", 300), ("zhk", 200), ("ztk", 50), ("ztz", 100), ("zyxtz", 90), ("zsy", -20), ("xjdl", 1), ("zshy", 2), ("zsdl", 1) };
            // The values are compared as strings, so the page must print whole numbers with no
            // decimals.
            foreach (var (id, value) in expected) Assert.True(value.ToString() == Cell(html, id), id + " is " + Cell(html, id));
        }

        [Fact]
        public void The_chart_handlers_give_the_series_of_the_agents_money_and_new_members()
        {
            var agent = Db.TopAgent();
            var member = Db.Register(Db.Name("m"), agent.Id);
            Db.Register(Db.Name("m"), agent.Id);
            Db.Money(member.Username, 1, 100, 1, DateTime.Now);
            Db.Money(member.Username, 2, 50, 1, DateTime.Now);
            Db.Money(member.Username, 3, 30, 1, DateTime.Now);
            var site = Site.LoggedIn(agent.Username, "pwd123");
            string report = site.PostText("/admin/ajax/getmoneyReport.ashx");
            // 120 matches 100 + 50 - 30, 150 matches 100 + 50, and -30 is the withdrawal taken as
            // negative.
            Assert.Contains("data:[120, 120, 120]", report);
            Assert.Contains("data:[150, 150, 150]", report);
            Assert.Contains("data:[-30, -30, -30]", report);
            string inout = site.PostText("/admin/ajax/getmoneyinorout.ashx");
            Assert.Contains("name: '存款',type: 'bar',data: [100, 100, 100]", inout);
            Assert.Contains("name: '提款',type: 'bar',data: [30, 30, 30]", inout);
            // The 2 counts the two members registered above.
            Assert.Contains("data: [2, 2, 2]", site.PostText("/admin/ajax/getnewuserchart.ashx"));
            string index = site.Text("/admin/index.aspx");
            Assert.Contains("/js/echarts.min.js", index);
            Assert.Contains("echarts.init", index);
            // The chart script itself must be served as well.
            Assert.True(site.Get("/js/echarts.min.js").IsSuccessStatusCode);
        }

        [Fact]
        public void GetTime_answers_today_and_the_start_of_each_range()
        {
            var site = Site.LoggedIn(Db.TopAgent().Username, "pwd123");
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            // Types 1, 2 and 3 go back 3, 7 and 30 days, while any other type, here 9, gives today
            // twice.
            foreach (var (type, days) in new[] { ("1", -3), ("2", -7), ("3", -30), ("9", 0) })
                Assert.Equal(today + "," + DateTime.Now.AddDays(days).ToString("yyyy-MM-dd"), site.PostText("/admin/ajax/getTime.ashx", "type", type));
        }

        [Fact]
        public void Updatepwd_changes_the_password_only_with_the_right_old_one()
        {
            // The password passed to TopAgent is the one this account logs in with.
            var agent = Db.TopAgent("old123");
            var site = Site.LoggedIn(agent.Username, "old123");
            Assert.Contains("alert('原密码错误')", site.PostText("/admin/updatepwd.aspx", "oldpwd", "nope", "newpwd", "new456"));
            Assert.Contains("alert('密码修改成功')", site.PostText("/admin/updatepwd.aspx", "oldpwd", "old123", "newpwd", "new456"));
            // Pages still load after the change, so the session survives it.
            site.Text("/admin/loweradd.aspx");
            site.Text("/admin/lowerlist.aspx");
            // The old password now fails at login, and the new one succeeds.
            Assert.Contains("alert(", new Site().PostText("/login.aspx", "username", agent.Username, "password", "old123"));
            Site.LoggedIn(agent.Username, "new456");
        }
    }
}
