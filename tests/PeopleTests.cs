/*
 * Covers MyMicrob.aspx, Search.aspx, the mention and tag views on info_Letter.aspx, and
 * TongCheng.aspx. Each test signs members in through Browser sessions on the shared Site fixture,
 * sets some columns directly with site.Sql, then checks page HTML and stored values.
 */
using System.Collections.Generic;
using Xunit;

namespace Microblog.Tests
{
    /// <summary>
    /// Jobs 13 to 16: my microblog, search, mentions and tags, same city.
    /// </summary>
    [Collection("site")]
    public class PeopleTests
    {
        private readonly Site site;

        public PeopleTests(Site site)
        {
            this.site = site;
        }

        [Fact]
        public void MyMicrobShowsMineAndFollowedNarrowedByKey()
        {
            string alice = site.AddUser("alice"), bob = site.AddUser("bob");
            Browser a = new Browser(site), b = new Browser(site);
            a.Login(alice);
            b.Login(bob);
            // Alice follows bob, so bob's posts appear on her MyMicrob.aspx.
            a.Ajax($"oper=friend&type=0&userid={site.UserId(bob)}&grounp=2&uid={site.UserId(alice)}");
            a.Say("爱丽丝的第一条微博内容");
            b.Say("鲍勃的第一条微博内容");
            a.Get("MyMicrob.aspx");
            // The newer post, bob's, is listed first.
            Assert.True(a.Html.IndexOf("鲍勃的第一条微博内容") < a.Html.IndexOf("爱丽丝的第一条微博内容"));
            // key narrows the list to posts containing the text.
            a.Get("MyMicrob.aspx?key=" + System.Uri.EscapeDataString("鲍勃"));
            Assert.DoesNotContain("爱丽丝的第一条微博内容", a.Html);
            Assert.Contains("鲍勃的第一条微博内容", a.Html);
            // users=1 leaves alice's own post out.
            a.Get("MyMicrob.aspx?users=1");
            Assert.DoesNotContain("爱丽丝的第一条微博内容", a.Html);
            a.Get("MyMicrob.aspx");
            a.Post("MyMicrob.aspx", new Dictionary<string, string> { ["txt_Content"] = "在我的微博里发表的", ["Button1"] = "发布" });
            Assert.Contains("在我的微博里发表的", a.Html);
            a.Post("MyMicrob.aspx", new Dictionary<string, string> { ["txt_Content"] = "", ["Button1"] = "发布" });
            Assert.Contains("alert('请输入发表内容！')", a.Html);
        }

        [Fact]
        public void SearchFindsPostsUsersAndTagsOrSaysNothing()
        {
            string alice = site.AddUser("alice"), bob = site.AddUser("bobsearch");
            Browser a = new Browser(site), b = new Browser(site);
            a.Login(alice);
            b.Login(bob);
            // The "&" and the member name in the text check that escaping survives search and that
            // results stay specific to this test.
            b.Say($"搜索R&D天气{bob}的内容");
            site.Sql($"UPDATE Microb SET BiaoQian=',登山{bob},' WHERE UserId={site.UserId(bob)}");
            a.Get("Search.aspx?key=" + System.Uri.EscapeDataString($"天气{bob}"));
            Assert.Contains($"搜索R&D天气{bob}的内容", a.Html);
            a.Get("Fans.aspx");
            // The .x and .y fields imitate a click on the image button. The page answers with a
            // location.href script, which the next line follows.
            a.Post("Fans.aspx", new() { ["sear_input"] = $"R&D天气{bob}", ["ibSearch.x"] = "1", ["ibSearch.y"] = "1" });
            a.Get(System.Text.RegularExpressions.Regex.Match(a.Html, "location.href='([^']*)'").Groups[1].Value);
            // The search box is refilled with the key HTML-escaped.
            Assert.Contains($"value=\"R&amp;D天气{bob}\"", a.Html);
            Assert.Contains($"搜索R&D天气{bob}的内容", a.Html);
            // type=1 searches members. Alice does not follow bob, so his Attionss starts with 0.
            a.Get($"Search.aspx?key={bob}&type=1");
            Assert.Contains($"Attionss(0,{site.UserId(bob)},2,{site.UserId(alice)})", a.Html);
            a.Get("Search.aspx?type=2&Types=lab&key=" + System.Uri.EscapeDataString($"登山{bob}"));
            Assert.Contains($"Attionss(0,{site.UserId(bob)},2,{site.UserId(alice)})", a.Html);
            a.Get("Search.aspx?key=nothing-matches-this");
            Assert.Contains("没有找到相关内容", a.Html);
        }

        [Fact]
        public void MentionsAreCountedListedAndMarkedRead()
        {
            string alice = site.AddUser("alice"), bob = site.AddUser("bob");
            // These profile values should appear as "QQ:" and "MSN:" on info_Letter.aspx.
            site.Sql($"UPDATE UserBase SET QQ='10001',MSN='m@msn',BirthDay='1990-01-02' WHERE UserId={site.UserId(alice)}");
            Browser a = new Browser(site), b = new Browser(site);
            a.Login(alice);
            b.Login(bob);
            b.Get("Content.aspx");
            b.Post("Content.aspx", new Dictionary<string, string> { ["txt_Content"] = $"@{alice} 明天见 ", ["Button1"] = "发布" });
            string post = site.Sql($"SELECT max(id) FROM Mbtopic WHERE Inputer='{bob}'");
            // Bob's mention raises alice's "提到我的" count to 1. Opening info_Letter.aspx lists the
            // post with SelectLet and its id, and the count goes back to 0.
            Assert.Contains("提到我的 1<", a.Get("Content.aspx"));
            a.Get("info_Letter.aspx");
            Assert.Contains($"SelectLet('{post}')", a.Html);
            Assert.Contains("QQ:10001", a.Html);
            Assert.Contains("MSN:m@msn", a.Html);
            Assert.Contains("提到我的 0<", a.Get("Content.aspx"));
            // With Type=1, the writer's own view also lists the post.
            Assert.Contains("明天见", b.Get("info_Letter.aspx?Type=1"));
        }

        [Fact]
        public void TagsShowLinkToSearchAndDelete()
        {
            string alice = site.AddUser("alice");
            Browser a = new Browser(site);
            a.Login(alice);
            site.Sql($"UPDATE Microb SET BiaoQian=',旅行,美食,' WHERE UserId={site.UserId(alice)}");
            a.Get("info_Letter.aspx");
            // The tag link carries the tag UTF-8 percent-encoded in lowercase hex.
            Assert.Contains("<a href='Search.aspx?key=%e6%97%85%e8%a1%8c&Types=lab&type=2'>旅行</a>", a.Html);
            Assert.Contains(">美食</a>", a.Html);
            // Deleting a tag answers 0 and leaves ",美食,". Deleting it again answers -2.
            Assert.Equal("0", a.Ajax("oper=delLable&key=" + System.Uri.EscapeDataString("旅行")));
            Assert.Equal(",美食,", site.Sql($"SELECT BiaoQian FROM Microb WHERE UserId={site.UserId(alice)}"));
            Assert.Equal("-2", a.Ajax("oper=delLable&key=" + System.Uri.EscapeDataString("旅行")));
        }

        [Fact]
        public void SameCityShowsOwnOrChosenCityAndTakesPosts()
        {
            // The city argument sets each member's city, and "none" gets none.
            string nc = site.AddUser("nc", city: "南昌"), sh = site.AddUser("sh", city: "上海"), none = site.AddUser("none");
            Browser n = new Browser(site), s = new Browser(site), x = new Browser(site);
            n.Login(nc);
            s.Login(sh);
            x.Login(none);
            n.Get("TongCheng.aspx");
            n.Post("TongCheng.aspx", new Dictionary<string, string> { ["txt_Content"] = $"南昌这边天气很好{nc}", ["Button1"] = "发布" });
            s.Get("TongCheng.aspx");
            s.Post("TongCheng.aspx", new Dictionary<string, string> { ["txt_Content"] = $"上海这边在下雨{sh}", ["Button1"] = "发布" });
            Assert.Contains($"上海这边在下雨{sh}", s.Html);
            s.Post("TongCheng.aspx", new Dictionary<string, string> { ["txt_Content"] = "", ["Button1"] = "发布" });
            Assert.Contains("alert('请输入发表内容！')", s.Html);
            // A member without a city sees 南昌's posts and not 上海's. CityName picks another city,
            // and the page links back to 南昌 with the name percent-encoded.
            x.Get("TongCheng.aspx");
            Assert.Contains($"南昌这边天气很好{nc}", x.Html);
            Assert.DoesNotContain($"上海这边在下雨{sh}", x.Html);
            x.Get("TongCheng.aspx?CityName=" + System.Uri.EscapeDataString("上海"));
            Assert.Contains($"上海这边在下雨{sh}", x.Html);
            Assert.DoesNotContain($"南昌这边天气很好{nc}", x.Html);
            Assert.Contains("tongcheng.aspx?cityname=%e5%8d%97%e6%98%8c", x.Html.ToLowerInvariant());
        }
    }
}
