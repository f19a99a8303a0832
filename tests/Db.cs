using System;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Web.Hosting;
using BLL;
using Model;
using Xunit;

namespace Tests
{
    /// <summary>
    /// What the tests share on the database: new members and agents made through the BLL as the
    /// site would, and the bet and money rows a test needs on given dates.
    /// </summary>
    public static class Db
    {
        // Helper reads its connection string once; with a request context set it would look for a web config.
        static Db() => System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(DAL.Helper).TypeHandle);

        public static string Name(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 10);

        public static usertableInfo Register(string name, int agentid, bool isAgent = false, string pwd = "pwd123")
        {
            var m = new usertableInfo
            {
                Username = name, Password = pwd, Myname = "名" + name, Myphone = "138", Myoutmoneypassword = "1234",
                Regaddress = "广东省广州市", regwebsite = "www.agent.test", Agentid = agentid, Is_agent = isAgent
            };
            Assert.True(Regster(m));
            return Load(name);
        }

        /// <summary>usertableBll.regster inside a request, whose client address it reads.</summary>
        public static bool Regster(usertableInfo m)
        {
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("/", Path.GetTempPath(), "x.aspx", "", new StringWriter()));
            try { return new usertableBll().regster(m); }
            finally { HttpContext.Current = null; }
        }

        /// <summary>A top agent (no parent, no agentset) with the right to add sub-agents.</summary>
        public static usertableInfo TopAgent(string pwd = "pwd123")
        {
            var agent = Register(Name("ag"), 0, true, pwd);
            Exec("update usertable set addagent=1, agentset='' where id=@p0", agent.Id);
            return Load(agent.Username);
        }

        public static usertableInfo Load(string name) => new usertableBll().read_userinfo_where("username='" + name + "'")[0];

        public static void Exec(string sql, params object[] values)
        {
            var ps = new SqlParameter[values.Length];
            for (int i = 0; i < values.Length; i++) ps[i] = new SqlParameter("@p" + i, values[i]);
            DAL.Helper.Execute_Data(sql, ps);
        }

        public static string Bet(string user, short game, decimal bet, decimal win, decimal valid, DateTime time)
        {
            string bill = Name("b");
            Exec("insert into getapidata(BillNo,PlayerName,NetAmount,BetTime,GameType,BetAmount,ValidBetAmount,PlatformType,UserName,Game,BetContent) values(@p0,@p1,@p2,@p3,'slot',@p4,@p5,'BI',@p1,@p6,'')",
                bill, user, win, time, bet, valid, game);
            return bill;
        }

        public static string Money(string user, short type, int amount, short status, DateTime time)
        {
            string bill = Name("m");
            Exec("insert into moneydata(username,moneynum,moneytype,billno,moneystatus,inputtime,beizhu) values(@p0,@p1,@p2,@p3,@p4,@p5,'')",
                user, amount, type, bill, status, time);
            return bill;
        }
    }
}
