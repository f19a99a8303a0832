/*
 * Checks, through a logged-in top agent's session, that the balance endpoint passes on the
 * platform's reply for a player: the full reply for good credentials, retCode 2 for a wrong
 * password, a retCode -1 error for an empty name, and that the member list links to it.
 */
using Xunit;

namespace Tests
{
    public class BiPlatformTests
    {
        [Fact]
        public void Getbimoney_hands_on_the_platforms_answer_for_a_player()
        {
            var site = Site.LoggedIn(Db.TopAgent().Username, "pwd123");
            Assert.Equal("{\"retCode\":0,\"retMsg\":\"ok\",\"balance\":1500.50}", site.PostText("/admin/ajax/getbimoney.ashx", "name", "player1", "pwd", "pass123"));
            Assert.Contains("\"retCode\":2", site.PostText("/admin/ajax/getbimoney.ashx", "name", "player1", "pwd", "wrong"));
            Assert.Equal("{\"retCode\":-1,\"retMsg\":\"信息错误\"}", site.PostText("/admin/ajax/getbimoney.ashx", "name", "", "pwd", "pass123"));
            Assert.Contains("/admin/ajax/getbimoney.ashx", site.Text("/admin/lowerlist.aspx"));
        }
    }
}
