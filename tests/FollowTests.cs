/*
 * Exercises following, unfollowing and fan removal through the AJAX handler, using two or three
 * signed-in Browser sessions on the shared Site fixture. Each test checks the handler's answer
 * codes, then the Microb Fans and Attention counters, the UserFriend rows and the lists on
 * Attation.aspx, Fans.aspx and Content.aspx.
 */
using Xunit;

namespace Microblog.Tests
{
    /// <summary>
    /// Jobs 9 and 10 and the handler's friend and DelFans operations.
    /// </summary>
    [Collection("site")]
    public class FollowTests
    {
        private readonly Site site;

        public FollowTests(Site site)
        {
            this.site = site;
        }

        /// <summary>
        /// Gives "Fans|Attention". For example, "1|0" means one fan and following nobody.
        /// </summary>
        private string Counts(string name) => site.Sql($"SELECT Fans || '|' || Attention FROM Microb WHERE UserId={site.UserId(name)}");

        private static string Follow(Browser who, int type, int userid, int uid) => who.Ajax($"oper=friend&type={type}&userid={userid}&grounp=2&uid={uid}");

        [Fact]
        public void FollowListsBothWaysAndCountsNewFansUntilSeen()
        {
            string alice = site.AddUser("alice"), bob = site.AddUser("bob");
            int a = site.UserId(alice), b = site.UserId(bob);
            Browser ab = new Browser(site), bb = new Browser(site);
            ab.Login(alice);
            bb.Login(bob);
            Assert.Equal("0", Follow(ab, 0, b, a));
            // Alice following bob gives bob one fan and alice one followed member.
            Assert.Equal("1|0", Counts(bob));
            Assert.Equal("0|1", Counts(alice));
            Assert.Contains($"<a href=\"Attation.aspx?Type=1\">新粉丝 1</a>", bb.Get("Content.aspx"));
            Assert.Contains(bob, ab.Get($"Attation.aspx?Type=0&uid={a}"));
            site.Sql($"UPDATE UserBase SET Province='<未填>' WHERE UserId={b}");
            // A stored Province containing angle brackets must appear HTML-escaped in the list.
            Assert.Contains("&lt;未填&gt;", ab.Get($"Attation.aspx?Type=0&uid={b}"));
            Assert.Contains(alice, bb.Get($"Attation.aspx?Type=1&uid={b}"));
            Assert.Contains($"<a href=\"Attation.aspx?Type=1\">新粉丝 0</a>", bb.Get("Content.aspx"));
            // The first Attionss argument is 1 where the viewer already follows the listed member
            // and 0 where not.
            Assert.Contains($"Attionss(1,{b},2,{a})", ab.Get("Fans.aspx"));
            site.Sql($"UPDATE Microb SET Fans=999 WHERE UserId={a}");
            Assert.Contains($"Attionss(0,{a},2,{b})", bb.Get("Fans.aspx"));
        }

        [Fact]
        public void FollowAgainSelfAndBlockedAnswerTheirCodes()
        {
            string alice = site.AddUser("alice"), bob = site.AddUser("bob"), carol = site.AddUser("carol");
            int a = site.UserId(alice), b = site.UserId(bob), c = site.UserId(carol);
            Browser ab = new Browser(site), cb = new Browser(site);
            ab.Login(alice);
            cb.Login(carol);
            Assert.Equal("0", Follow(ab, 0, b, a));
            // Following again answers 1, following oneself answers 3, and following someone who
            // blocked you answers 2. None of these change the counters.
            Assert.Equal("1", Follow(ab, 0, b, a));
            Assert.Equal("3", Follow(ab, 0, a, a));
            Assert.Equal("0", Follow(cb, 2, a, c));
            Assert.Equal("2", Follow(ab, 0, c, a));
            Assert.Equal("0|0", Counts(carol));
            Assert.Equal("0|1", Counts(alice));
        }

        [Fact]
        public void UnfollowAndRemoveFanTakeTheRowAndCountersBack()
        {
            string alice = site.AddUser("alice"), bob = site.AddUser("bob");
            int a = site.UserId(alice), b = site.UserId(bob);
            Browser ab = new Browser(site), bb = new Browser(site);
            ab.Login(alice);
            bb.Login(bob);
            Follow(ab, 0, b, a);
            // The request names alice as the actor but comes from bob's session, so it is refused
            // with -1. The same request from alice answers 0 and restores both counters to zero.
            Assert.Equal("-1", Follow(bb, 1, b, a));
            Assert.Equal("0", Follow(ab, 1, b, a));
            Assert.Equal("0|0", Counts(bob));
            Assert.Equal("0|0", Counts(alice));

            Follow(ab, 0, b, a);
            string row = site.Sql($"SELECT ID FROM UserFriend WHERE UserID={a} AND FriendID={b}");
            Assert.Contains($"DelFans('{a}','{b}','{row}')", bb.Get($"Attation.aspx?Type=1&uid={b}"));
            // Only the followed member (bob) may remove a fan. Alice's session gets -1 and bob's
            // gets 0, which deletes the UserFriend row and lowers both counters.
            Assert.Equal("-1", ab.Ajax($"oper=DelFans&friId={row}&friendid={a}&userid={b}"));
            Assert.Equal("0", bb.Ajax($"oper=DelFans&friId={row}&friendid={a}&userid={b}"));
            Assert.Equal("0", site.Sql($"SELECT COUNT(*) FROM UserFriend WHERE ID={row}"));
            Assert.Equal("0|0", Counts(bob));
            Assert.Equal("0|0", Counts(alice));
        }
    }
}
