/*
 * Exercises BLL and DAL calls directly against the database. Most tests build their own agents and
 * members through Db, whose unique names keep one test's rows from matching another's. Date-range
 * queries get Today as both start and end, so rows stamped now or earlier today fall inside while
 * rows from other days fall outside. The last test checks that SQL errors surface as exceptions,
 * of a different type for each of the two helpers.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using BLL;
using Model;
using Xunit;

namespace Tests
{
    /// <summary>The BLL and DAL calls this part offers its callers, against the SQL Server stand-in.</summary>
    public class DatabaseTests
    {
        /// <summary>
        /// Formatted as text because the BLL date filters take strings.
        /// </summary>
        static readonly string Today = DateTime.Now.ToString("yyyy-MM-dd");

        [Fact]
        public void Registration_under_an_agent_sets_the_chain_and_refuses_a_taken_name()
        {
            var agent = Db.TopAgent();
            // The password holds a quote, angle brackets and a backslash; the login check below
            // finds exactly one row, so the password comes back unchanged.
            var sub = Db.Register(Db.Name("sub"), agent.Id, true, "p'w<d>\\1");
            // The agentset is the comma-wrapped chain of ancestor ids, nearest first; TopAgent
            // empties the top agent's own chain, so the sub-agent gets just ",agentId,".
            Assert.Equal("," + agent.Id + ",", sub.agentset);
            Assert.Single(new usertableBll().login_userinfo(sub.Username, "p'w<d>\\1"));
            var member = Db.Register(Db.Name("m"), sub.Id);
            // A member under the sub-agent gets the sub's id in front of the sub's chain, e.g.
            // ",sub,agent,".
            Assert.Equal("," + sub.Id + "," + agent.Id + ",", member.agentset);
            // reg_existx answers false for a taken name and true for a free one.
            Assert.False(new usertableBll().reg_existx(member.Username));
            Assert.True(new usertableBll().reg_existx(Db.Name("free")));
            var again = new usertableInfo { Username = member.Username, Password = "x", Myname = "x", Myphone = "x", Myoutmoneypassword = "x", Regaddress = "x", regwebsite = "x", Agentid = sub.Id };
            // Same username under another record: registration refuses it and returns false.
            Assert.False(Db.Regster(again));
        }

        [Fact]
        public void Money_orders_are_added_found_by_bill_and_confirmed_once()
        {
            var member = Db.Register(Db.Name("m"), Db.TopAgent().Id);
            string bill = Db.Name("bill");
            var bll = new MoneydataBll();
            Assert.True(bll.add_data(new Moneydata { Username = member.Username, Moneynum = 300, Billno = bill }, Moneydata.MoneyType.线上存款));
            // Get_bill counts the orders with this bill number.
            Assert.Equal(1, bll.Get_bill(bill));
            Assert.True(bll.update_bill_status(bill));
            Assert.Equal(1, Status(bill).Single());
            // A confirmed order is not confirmed again; a second order under the same bill is marked 2.
            Assert.False(bll.update_bill_status(bill));
            Assert.True(bll.add_data(new Moneydata { Username = member.Username, Moneynum = 300, Billno = bill }, Moneydata.MoneyType.线上存款));
            Assert.True(bll.update_bill_status(bill));
            // Sorted because Status reads rows in no fixed order.
            Assert.Equal(new[] { 1, 2 }, Status(bill).OrderBy(s => s));
        }

        /// <summary>
        /// One moneystatus per order with the bill, as ints.
        /// </summary>
        static int[] Status(string bill) =>
            DAL.Helper.Read_All_Data("select moneystatus from moneydata where billno=@b", new SqlParameter("@b", bill)).Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[0])).ToArray();

        [Fact]
        public void Balances_go_up_and_down()
        {
            var agent = Db.TopAgent();
            var bll = new usertableBll();
            // A new agent starts at 0; then 0 + 100 - 30 = 70.
            Assert.Equal(0, usertableBll.read_money(agent.Id));
            Assert.True(bll.update_user_money(agent.Id, 100, usertableInfo.Money_Jia_Jian.Jia));
            Assert.True(bll.update_user_money(agent.Id, 30, usertableInfo.Money_Jia_Jian.Jian));
            Assert.Equal(70, usertableBll.read_money(agent.Id));
            // agent_balance moves apart from the money balance: 500 - 200 = 300, while money stays
            // 70.
            Assert.True(bll.updateAgentBalance(agent.Id, 500, usertableInfo.Money_Jia_Jian.Jia));
            Assert.True(bll.updateAgentBalance(agent.Id, 200, usertableInfo.Money_Jia_Jian.Jian));
            Assert.Equal(300, bll.login_userinfo(agent.Username, "pwd123")[0].agent_balance);
            // Id -1 matches no row, so the update reports false.
            Assert.False(bll.update_user_money(-1, 5, usertableInfo.Money_Jia_Jian.Jia));
        }

        [Fact]
        public void Transfer_records_are_added_and_read_back_for_the_agents_members()
        {
            var agent = Db.TopAgent();
            var member = Db.Register(Db.Name("m"), agent.Id);
            var rec = new ConvertRecord { UserName = member.Username, CreateTime = DateTime.Now, ConvertType = "主账户->BI", ConvertMoney = 50.5f, OldMoney = 100, NewMoney = 49.5f, ConvertText = "成功", IsComplete = true };
            var bll = new ConvertRecordBll();
            Assert.True(bll.AddRecord(rec));
            // The record is under the member's name yet counted for the agent, as one of the
            // agent's members.
            Assert.Equal(1, bll.GetDataCount(agent.Id, "", Today, Today));
            var back = bll.GetAllData(agent.Id, "", Today, Today, 1, 20).Single();
            Assert.Equal(("主账户->BI", "成功", true, 50.5f), (back.ConvertType, back.ConvertText, back.IsComplete, back.ConvertMoney));
            // No match gives an empty list here, unlike SelectAllWhere below, which gives null.
            Assert.Empty(bll.GetAllData(agent.Id, member.Username, "2000-01-01", "2000-01-02", 1, 20));
        }

        [Fact]
        public void Rate_grades_are_added_updated_selected_and_deleted_with_one_default_a_type()
        {
            var bll = new CutProportionBll();
            string grade = Db.Name("g");
            // Both grades are defaults for usertype 1; the assertions show the second add clears
            // the first one's default, leaving one default per usertype.
            Assert.True(bll.AddCut(new cutproportion { grade = grade, fs_live = 0.012m, usertype = 1, fstype = 1, Is_default = true }));
            Assert.True(bll.AddCut(new cutproportion { grade = grade + "b", fs_live = 0.02m, usertype = 1, fstype = 2, Is_default = true }));
            var first = bll.SelectAllWhere("grade=@g", new SqlParameter("@g", grade)).Single();
            Assert.Equal((0.012m, false), (first.fs_live, first.Is_default));
            Assert.Single(bll.SelectAllWhere("usertype=1 and is_default=1"));
            first.fs_game = 0.005m;
            Assert.True(bll.UpdateCut(first));
            // SelectAllWhere takes a raw where clause, with optional parameters.
            Assert.Equal(0.005m, bll.SelectAllWhere("id=" + first.id).Single().fs_game);
            Assert.True(bll.DeleteCut(first.id));
            // The row is already gone, so the second delete returns false.
            Assert.False(bll.DeleteCut(first.id));
            Assert.Null(bll.SelectAllWhere("id=" + first.id));
        }

        [Fact]
        public void Bet_data_is_counted_paged_and_summed_for_one_member_and_for_all()
        {
            var member = Db.Register(Db.Name("m"), Db.TopAgent().Id);
            // Three bets today at 01:00, 02:00 and 03:00 with amounts 10, 11, 12, each win -1 and
            // valid 9; the one two days back falls outside the range.
            for (int i = 0; i < 3; i++) Db.Bet(member.Username, 2, 10 + i, -1, 9, DateTime.Today.AddHours(1 + i));
            Db.Bet(member.Username, 2, 99, 99, 99, DateTime.Today.AddDays(-2));
            Assert.Equal(3, DAL.GetApiData.GetAdminDataCount(member.Username, "", DateTime.Today, DateTime.Today.AddDays(1)));
            // Page 2 of size 2 over three rows holds the one left, the 12 bet.
            var page2 = DAL.GetApiData.GetAdminAPIData(member.Username, "BI", DateTime.Today, DateTime.Today.AddDays(1), 2, 2);
            Assert.Equal(12m, Convert.ToDecimal(page2.Rows.Cast<DataRow>().Single()["BetAmount"]));
            Assert.Equal(member.Myname, DAL.GetApiData.GetusernameT(member.Username));
            // An unknown username gives an empty string.
            Assert.Equal("", DAL.GetApiData.GetusernameT(Db.Name("nobody")));
            var one = BLL.GetApiData.DTToList(new BLL.GetApiData().SelectfsAll(Today, Today, member.Username)).Single();
            // Game 2 lands in the dz sums: bets 10+11+12 = 33, wins 3 × -1 = -3, valid 3 × 9 = 27;
            // betcount comes back as the string "3".
            Assert.Equal(("3", 33m, -3m, 27m), (one.betcount, one.dzbetsum, one.dzwinsum, one.dzvalisum));
            // An empty username returns every member with bets in range.
            var all = BLL.GetApiData.DTToList(new BLL.GetApiData().SelectfsAll(Today, Today, ""));
            Assert.Equal(33m, all.Single(r => r.username == member.Username).dzbetsum);
            // A chosen platform filters both the count and the page of an agent's members' bets.
            var agent = Db.TopAgent();
            var player = Db.Register(Db.Name("m"), agent.Id).Username;
            Db.Bet(player, 2, 1, 0, 1, DateTime.Now);
            // Bet returns the bill number, used to retag just one of the player's two bets as AG,
            // so the AG filter finds one.
            Db.Exec("update getapidata set PlatformType='AG' where BillNo=@p0", Db.Bet(player, 2, 1, 0, 1, DateTime.Now));
            Assert.Equal(1, BLL.GetApiData.GetDataCount(agent.Id, "", "AG", Today, Today));
            Assert.Equal("AG", BLL.GetApiData.GetAllData(agent.Id, player, "AG", Today, Today, 1, 20).Single().PlatformType);
        }

        [Fact]
        public void Bet_statistics_sum_each_category_for_the_members_under_an_agent_and_no_one_else()
        {
            var agent = Db.TopAgent();
            var sub = Db.Register(Db.Name("sub"), agent.Id, true);
            var direct = Db.Register(Db.Name("m"), agent.Id);
            var deep = Db.Register(Db.Name("m"), sub.Id);
            var other = Db.Register(Db.Name("m"), Db.TopAgent().Id);
            // Games 1 to 7 go to the zr, dz, by, ty, qp, cp and lhc sums in that order, e.g. game
            // 3 adds bet 300, win 3, valid 30 to the by sums.
            for (short game = 1; game <= 7; game++) Db.Bet(direct.Username, game, 100 * game, game, 10 * game, DateTime.Now);
            Db.Bet(deep.Username, 1, 50, -5, 40, DateTime.Now);
            // Yesterday's bet is outside the range, and the bet of the member under another top
            // agent is outside the chain.
            Db.Bet(deep.Username, 1, 1000, 1000, 1000, DateTime.Today.AddDays(-1));
            Db.Bet(other.Username, 1, 7, 7, 7, DateTime.Now);
            var rows = BLL.GetApiData.GetBetTongji(Today, Today, agent.Id);
            // Members under the sub-agent count for the top agent too; neither the sub-agent nor
            // the outside member has a row.
            Assert.Equal(new[] { deep.Username, direct.Username }.OrderBy(n => n), rows.Select(r => r.username).OrderBy(n => n));
            var d = rows.Single(r => r.username == direct.Username);
            Assert.Equal(new[] { 100m, 200m, 300m, 400m, 500m, 600m, 700m }, new[] { d.zrbetsum, d.dzbetsum, d.bybetsum, d.tybetsum, d.qpbetsum, d.cpbetsum, d.lhcbetsum });
            Assert.Equal(new[] { 1m, 2m, 3m, 4m, 5m, 6m, 7m }, new[] { d.zrwinsum, d.dzwinsum, d.bywinsum, d.tywinsum, d.qpwinsum, d.cpwinsum, d.lhcwinsum });
            Assert.Equal(new[] { 10m, 20m, 30m, 40m, 50m, 60m, 70m }, new[] { d.zrvalisum, d.dzvalisum, d.byvalisum, d.tyvalisum, d.qpvalisum, d.cpvalisum, d.lhcvalisum });
            var e = rows.Single(r => r.username == deep.Username);
            // Categories with no bets sum to 0, not null.
            Assert.Equal(("1", 50m, -5m, 40m, 0m), (e.betcount, e.zrbetsum, e.zrwinsum, e.zrvalisum, e.dzbetsum));
            // From the sub-agent, only its own member appears.
            Assert.Single(BLL.GetApiData.GetBetTongji(Today, Today, sub.Id));
        }

        [Fact]
        public void Member_lists_page_by_twenty_newest_first()
        {
            var agent = Db.TopAgent();
            // Registered in this order, so the list's last entry is the newest.
            var names = Enumerable.Range(0, 21).Select(i => Db.Register(Db.Name("m"), agent.Id).Username).ToList();
            var bll = new usertableBll();
            Assert.Equal(21, bll.lower_count(agent.Id.ToString(), ""));
            var page1 = bll.lower_userinfo(agent.Id.ToString(), "", 1, 20);
            // Newest first: page 1 is the last 20 registered, reversed.
            Assert.Equal(Enumerable.Reverse(names).Take(20), page1.Select(u => u.Username));
            // Page 2 holds only the first member registered.
            Assert.Equal(names[0], bll.lower_userinfo(agent.Id.ToString(), "", 2, 20).Single().Username);
            // A username narrows the list to that member.
            Assert.Equal(names[5], bll.lower_userinfo(agent.Id.ToString(), names[5], 1, 20).Single().Username);
            // lower_Alluserinfo returns every member at once, without paging.
            Assert.Equal(21, bll.lower_Alluserinfo(agent.Id.ToString()).Count);
        }

        [Fact]
        public void Online_members_are_counted_by_province()
        {
            var member = Db.Register(Db.Name("m"), Db.TopAgent().Id);
            var other = Db.Register(Db.Name("m"), Db.TopAgent().Id);
            Db.Exec("update usertable set online=2, loginaddress=@p1 where id=@p0", member.Id, "云南省昆明市");
            Db.Exec("update usertable set online=2, loginaddress=@p1 where id=@p0", other.Id, "云南省大理市");
            // Both addresses start with the same province text and are counted under that one key.
            var row = new Chart().GetUserOnline().Rows.Cast<DataRow>().Single(r => r["loginaddress"].ToString() == "云南");
            // At least 2, since other online rows may share the province.
            Assert.True(Convert.ToInt32(row["count"]) >= 2);
        }

        [Fact]
        public void Settings_logs_agent_removal_and_free_queries()
        {
            Assert.Equal("www.agent.test", BLL.GetApiData.Get_AppSetting("web_url"));
            // A missing key gives an empty string.
            Assert.Equal("", BLL.GetApiData.Get_AppSetting("no_such_key"));
            string text = Db.Name("log");
            Assert.True(BLL.Log.add_log(text, MODEL.Log.LogType.后台登陆退出));
            var log = DAL.Helper.GetDataTable("select types, updatetime from log where logcontent='" + text + "'", 30);
            // The log type is stored as its number, 7 for this one, with a DateTime stamp.
            Assert.Equal(7, Convert.ToInt32(log.Rows[0]["types"]));
            Assert.IsType<DateTime>(log.Rows[0]["updatetime"]);
            var sub = Db.Register(Db.Name("sub"), Db.TopAgent().Id, true);
            // agent_session is true while the sub-agent is an agent and false once
            // updata_delete_agent removes it.
            Assert.True(new DAL.usertableDal().agent_session(sub.Username));
            Assert.True(new usertableBll().updata_delete_agent(sub.Username));
            Assert.False(new DAL.usertableDal().agent_session(sub.Username));
        }

        [Fact]
        public void Bad_sql_reaches_the_caller_as_an_error()
        {
            // Read_All_Data lets the SqlException through as is.
            Assert.Throws<SqlException>(() => DAL.Helper.Read_All_Data("select nosuchcolumn from usertable"));
            // Assert.Throws needs the exact type, so GetDataTable raises a plain Exception, not a
            // SqlException.
            Assert.Throws<Exception>(() => DAL.Helper.GetDataTable("select * from nosuchtable", 30));
        }
    }
}
