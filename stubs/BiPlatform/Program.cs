// Stand-in for the BI game platform, a game's server that can't be had on this machine.
// It keeps players, their game passwords and balances (players.txt) and answers a balance
// request (POST form api_account, username, password) with JSON: retCode 0 and the balance for a
// known player and the right password, another code and retMsg otherwise.
// Run: mono BiPlatform.exe PORT players.txt
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;

namespace BiPlatform
{
    public class Program
    {
        public static void Main(string[] args)
        {
            string account = "";
            var players = new Dictionary<string, string[]>();
            foreach (var line in File.ReadAllLines(args[1]))
            {
                var f = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length == 0 || f[0].StartsWith("#")) continue;
                if (f[0] == "account") account = f[1];
                else players[f[0]] = f;
            }
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("BI platform stand-in listening on 127.0.0.1:" + args[0]);
            while (true)
            {
                var ctx = listener.GetContext();
                string body;
                using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                var form = HttpUtility.ParseQueryString(body);
                string answer;
                string[] player;
                if (form["api_account"] != account)
                    answer = "{\"retCode\":1,\"retMsg\":\"api_account error\"}";
                else if (!players.TryGetValue(form["username"] ?? "", out player) || player[1] != form["password"])
                    answer = "{\"retCode\":2,\"retMsg\":\"用户名或密码错误\"}";
                else
                    answer = "{\"retCode\":0,\"retMsg\":\"ok\",\"balance\":" + decimal.Parse(player[2], CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture) + "}";
                var bytes = Encoding.UTF8.GetBytes(answer);
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }
    }
}
