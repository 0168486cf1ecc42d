/*
 * Covers posting from the home page and t_post.aspx, and the AJAX handler's forward, delete,
 * comment, favourite and sign-in check. Each test signs in through a Browser, acts, then checks
 * both the returned HTML and the database rows through site.Sql.
 */
using System.Collections.Generic;
using Xunit;

namespace Microblog.Tests
{
    /// <summary>
    /// Jobs 3 to 5: the home page, the quick post page and the AJAX handler.
    /// </summary>
    [Collection("site")]
    public class HomeTests
    {
        private readonly Site site;

        public HomeTests(Site site)
        {
            this.site = site;
        }


        /// <summary>
        /// Gives the highest Mbtopic id posted by that member, which the tests treat as the newest
        /// post.
        /// </summary>
        private string LastPost(string name) => site.Sql($"SELECT max(id) FROM Mbtopic WHERE Inputer='{name}'");

        [Fact]
        public void PostMakesOrCountsTopicLinksMentionAndShowsFirst()
        {
            string alice = site.AddUser("alice"), bob = site.AddUser("bob");
            Browser browser = new Browser(site);
            browser.Login(alice);
            // The "#...#" part names a topic. The first post creates an MbTheme row with TopicNum
            // 1, and the same topic again raises it to 2. "@bob" is stored as a link to bob's
            // info_MyWeibo.aspx.
            browser.PostOnHome($"#晴天{alice}# 今天真好 @{bob} 你好");
            Assert.Equal("1", site.Sql($"SELECT TopicNum FROM MbTheme WHERE ThemeCon='晴天{alice}'"));
            browser.PostOnHome($"#晴天{alice}# 又一条");
            Assert.Equal("2", site.Sql($"SELECT TopicNum FROM MbTheme WHERE ThemeCon='晴天{alice}'"));
            Assert.Contains($"info_MyWeibo.aspx?uid={site.UserId(bob)}>@{bob}</a>", site.Sql($"SELECT Content FROM Mbtopic WHERE Inputer='{alice}' ORDER BY id LIMIT 1"));
            // The newer post appears above the older one, and the post counter reads 2.
            Assert.True(browser.Html.IndexOf("又一条") < browser.Html.IndexOf("今天真好"));
            Assert.Contains("MyMicrob.aspx\">微博 2</a>", browser.Html);
            Assert.Contains("今天真好", new Browser(site).Get("Default.aspx"));
        }

        [Fact]
        public void VideoShowsAsVideoMusicAsLinkAndEmptyPostIsRefused()
        {
            string name = site.AddUser("media");
            Browser browser = new Browser(site);
            browser.Login(name);
            // The second and third arguments are a video and a music URL. The video is embedded
            // and the music shows as a link.
            browser.PostOnHome("带视频", "http://example.com/v.swf", "http://example.com/m.mp3");
            Assert.Contains("<EMBED class=embedCL", browser.Html);
            Assert.Contains("src=http://example.com/v.swf", browser.Html);
            Assert.Contains("<a target=\"_blank\" href=\"http://example.com/m.mp3\">", browser.Html);
            // A whitespace-only post gets the empty-content alert, and the count stays at one
            // stored post.
            browser.PostOnHome("   ");
            Assert.Contains("alert('请输入发表内容！')", browser.Html);
            Assert.Equal("1", site.Sql($"SELECT COUNT(*) FROM Mbtopic WHERE Inputer='{name}'"));
        }

        [Fact]
        public void ForwardLinkKeepsQuotesOutOfItsScript()
        {
            string name = site.AddUser("quote");
            Browser browser = new Browser(site);
            browser.Login(name);
            browser.PostOnHome("it's \"quoted\"");
            // In the forward link's onclick, the quote characters of the text appear as &amp;apos;
            // and &amp;quot;, which keeps the attribute's double quote and the script's single
            // quotes intact. The post id, '' and '1' follow the text.
            Assert.Matches($"onclick=\"addCon\\('[^\"]*it&amp;apos;s &amp;quot;quoted&amp;quot;[^\"]*','{LastPost(name)}','','1'\\)\"", browser.Html);
        }

        [Fact]
        public void QuickPostNeedsSignInAndText()
        {
            string name = site.AddUser("quick");
            Browser guest = new Browser(site);
            guest.Get("t_post.aspx");
            guest.Post("t_post.aspx", new() { ["txt_Content"] = "guest text", ["Button1"] = "发布" });
            Assert.Contains("alert('请先登录！')", guest.Html);

            Browser browser = new Browser(site);
            browser.Login(name);
            browser.Get("t_post.aspx");
            browser.Post("t_post.aspx", new() { ["txt_Content"] = $"#快{name}# 快速发布", ["Button1"] = "发布" });
            Assert.Contains("success()", browser.Html);
            // The quick post attaches to its topic through ParentID.
            Assert.Equal("1", site.Sql($"SELECT COUNT(*) FROM Mbtopic t JOIN MbTheme m ON m.id=t.ParentID WHERE t.Inputer='{name}' AND m.ThemeCon='快{name}'"));
            browser.Post("t_post.aspx", new() { ["txt_Content"] = "", ["Button1"] = "发布" });
            Assert.Contains("alert('请输入发表内容！')", browser.Html);
            Assert.Equal("0", site.Sql("SELECT COUNT(*) FROM Mbtopic WHERE Content='guest text'"));
        }

        [Fact]
        public void ForwardForwardAgainAndDeleteKeepTheCounts()
        {
            string alice = site.AddUser("alice"), bob = site.AddUser("bob");
            Browser b = new Browser(site);
            b.Login(bob);
            b.PostOnHome("bob 的原创");
            string original = LastPost(bob);
            Browser a = new Browser(site);
            a.Login(alice);
            // type 1 forwards. Forwarding a forward passes forid with the original, which raises
            // Sendto on both posts: 2 on the original and 1 on the forward.
            Assert.Equal("true", a.Ajax($"oper=dial&type=1&id={original}&content=转了"));
            string forward = LastPost(alice);
            Assert.Equal("1", site.Sql($"SELECT Sendto FROM Mbtopic WHERE id={original}"));
            Assert.Equal("true", a.Ajax($"oper=dial&type=1&id={forward}&forid={original}&content=再转"));
            string again = LastPost(alice);
            Assert.Equal("2|1", site.Sql($"SELECT (SELECT Sendto FROM Mbtopic WHERE id={original}) || '|' || (SELECT Sendto FROM Mbtopic WHERE id={forward})"));
            // Only the writer can delete. Bob's session gets "False", and alice's deletion takes
            // one forward away from each count, giving 1|0.
            Assert.Equal("False", b.Ajax($"oper=del&id={again}"));
            Assert.Equal("True", a.Ajax($"oper=del&id={again}"));
            Assert.Equal("1|0", site.Sql($"SELECT (SELECT Sendto FROM Mbtopic WHERE id={original}) || '|' || (SELECT Sendto FROM Mbtopic WHERE id={forward})"));

            a.Get("Content.aspx");
            // Alice's home shows a delete link for her own forward but not for bob's original.
            Assert.Contains($"g_del('{forward}')", a.Html);
            Assert.DoesNotContain($"g_del('{original}')", a.Html);
        }

        [Fact]
        public void CommentCountsAndShowsUnreadOnTheWritersHome()
        {
            string alice = site.AddUser("alice"), bob = site.AddUser("bob");
            Browser b = new Browser(site);
            b.Login(bob);
            b.PostOnHome("请评论");
            string post = LastPost(bob);
            Browser a = new Browser(site);
            a.Login(alice);
            // The comment text is URL-escaped here. It is stored, raises the post's Comment count
            // to 1, and shows HTML-escaped.
            Assert.Equal("true", a.Ajax($"oper=Common&id={post}&content=" + System.Uri.EscapeDataString("好 1<2")));
            Assert.Equal("1", site.Sql($"SELECT Comment FROM Mbtopic WHERE id={post}"));
            Assert.Contains("好 1&lt;2", b.Get($"Comment.aspx?id={post}"));
            b.Get("Content.aspx");
            // The writer's home shows a pinglun.aspx link with 1 unread comment.
            Assert.Matches("pinglun.aspx[^<]*>[^<]*1<", b.Html);
        }

        [Fact]
        public void FavouriteUnfavouriteAndSignInCheck()
        {
            string name = site.AddUser("fav");
            Browser browser = new Browser(site);
            // menu=login answers 1 when signed out and 0 when signed in.
            Assert.Equal("1", browser.Ajax("menu=login"));
            browser.Login(name);
            Assert.Equal("0", browser.Ajax("menu=login"));
            browser.PostOnHome("收藏我");
            string post = LastPost(name);
            Assert.Equal("true", browser.Ajax($"oper=fav&id={post}"));
            Assert.Equal("true", browser.Ajax($"oper=Delfav&id={post}"));
            // A second unfavourite answers false because the favourite is already gone.
            Assert.Equal("false", browser.Ajax($"oper=Delfav&id={post}"));
        }
    }
}
