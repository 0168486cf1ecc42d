/*
 * Drives one post's pages with two signed-in browsers on the shared site. Posts, forwards,
 * comments, replies and deletes go through the AJAX handler, their ids are read back from the
 * database, and the rendered HTML is then checked. Each test adds its own users, so names and post
 * ids do not clash with those of other tests on the same database.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Microblog.Tests
{
    /// <summary>
    /// Jobs 6 to 8: one post with its forwards, its comments, and the comments received and sent.
    /// </summary>
    [Collection("site")]
    public class PostPageTests
    {
        private readonly Site site;

        public PostPageTests(Site site)
        {
            this.site = site;
        }

        /// <summary>
        /// Returns the new post's id as text: the largest Mbtopic id whose Inputer is this name.
        /// That is the post just made, because AddUser gives each user a name no other user in the
        /// run has.
        /// </summary>
        private string Publish(Browser who, string name, string text)
        {
            who.Say(text);
            return site.Sql($"SELECT max(id) FROM Mbtopic WHERE Inputer='{name}'");
        }

        [Fact]
        public void ShowMicrobShowsThePostItsForwardCountAndForwards()
        {
            string alice = site.AddUser("alice"), bob = site.AddUser("bob");
            Browser a = new Browser(site), b = new Browser(site);
            a.Login(alice);
            b.Login(bob);
            string post = Publish(b, bob, "可转发的原文");
            a.Ajax($"oper=dial&type=1&id={post}&content=第一次转发");
            a.Ajax($"oper=dial&type=1&id={post}&content=第二次转发");
            a.Get($"ShowMicrob.aspx?id={post}");
            Assert.Contains("可转发的原文", a.Html);
            Assert.Contains("转发(2)", a.Html);
            Assert.Contains("第一次转发", a.Html);
            Assert.Contains("第二次转发", a.Html);
            Assert.Contains($"g_Dile('{site.UserId(bob)}','0','{post}')", a.Html);
        }

        [Fact]
        public void CommentPagePagesSevenAndOnlyTheWriterMayDelete()
        {
            string alice = site.AddUser("alice"), bob = site.AddUser("bob");
            Browser a = new Browser(site), b = new Browser(site);
            a.Login(alice);
            b.Login(bob);
            string post = Publish(b, bob, "请多评论");
            for (int i = 1; i <= 8; i++)
            {
                // Odd numbers come from bob and even ones from alice, so the newest comment, 第8条,
                // is alice's and bob's last is 第7条. Every add must answer true.
                Assert.Equal("true", (i % 2 == 0 ? a : b).Ajax($"oper=Common&id={post}&content=第{i}条"));
            }
            a.Get($"Comment.aspx?id={post}");
            // There are eight comments with seven to a page. The pattern matches one digit, so 第1条
            // to 第8条 each count once: seven on page one and the single remaining one on page two.
            Assert.Equal(7, Regex.Matches(a.Html, "第\\d条").Count);
            Assert.Contains("第8条", a.Html);
            Assert.Contains(bob, a.Html);
            string mine = site.Sql($"SELECT max(ID) FROM MbComment WHERE UserId={site.UserId(alice)}");
            string bobs = site.Sql($"SELECT max(ID) FROM MbComment WHERE UserId={site.UserId(bob)}");
            // The delete link appears for the signed-in viewer's own comment but not for bob's.
            Assert.Contains($"Delping({mine})", a.Html);
            Assert.DoesNotContain($"Delping({bobs})", a.Html);
            Assert.Contains($"Comment.aspx?CurrPage=2&id={post}", a.Html);
            a.Get($"Comment.aspx?id={post}&CurrPage=2");
            Assert.Single(Regex.Matches(a.Html, "第\\d条"));

            Assert.Equal("true", a.Ajax($"oper=huifu&id={bobs}&con=" + System.Uri.EscapeDataString("回复 1<2")));
            // The reply is stored as a child of bob's comment, addressed to bob with Type 1, and
            // its < is saved HTML-encoded.
            Assert.Equal($"{site.UserId(bob)}|1|回复 1&lt;2", site.Sql($"SELECT ToUSerid || '|' || Type || '|' || Content FROM MbComment WHERE ParentID={bobs}"));
            Assert.Equal("false", b.Ajax($"oper=delping&id={mine}"));
            Assert.Equal("true", a.Ajax($"oper=delping&id={mine}"));
            Assert.Equal("0", site.Sql($"SELECT COUNT(*) FROM MbComment WHERE ID={mine}"));
        }

        [Fact]
        public void PinglunListsReceivedAndSentAndMarksThemRead()
        {
            string alice = site.AddUser("alice"), bob = site.AddUser("bob");
            Browser a = new Browser(site), b = new Browser(site);
            a.Login(alice);
            b.Login(bob);
            string post = Publish(b, bob, "等评论");
            a.Ajax($"oper=Common&id={post}&content=" + System.Uri.EscapeDataString("收到的那条 1<2"));
            b.Ajax($"oper=Common&id={post}&content=自己发的那条");
            // The digit is followed by < so that the unread count is matched exactly. Opening
            // pinglun.aspx then resets it to 0.
            Assert.Contains("新评论 1<", b.Get("Content.aspx"));
            b.Get("pinglun.aspx");
            Assert.Contains("收到的那条 1&lt;2", b.Html);
            Assert.DoesNotContain("自己发的那条", b.Html);
            Assert.Contains("新评论 0<", b.Get("Content.aspx"));
            Assert.Contains("自己发的那条", b.Get("pinglun.aspx?Type=1"));
        }
    }
}
