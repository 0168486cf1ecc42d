/*
 * Checks the hot topic list, a single theme's page with its post box, and following and
 * unfollowing themes. Posts use #…# tags that include the test user's unique name, so each test
 * works with themes of its own.
 */
using System.Collections.Generic;
using Xunit;

namespace Microblog.Tests
{
    /// <summary>
    /// Jobs 11 and 12 and the handler's theme operation.
    /// </summary>
    [Collection("site")]
    public class TopicTests
    {
        private readonly Site site;

        public TopicTests(Site site)
        {
            this.site = site;
        }


        [Fact]
        public void TopicPageListsHotTopicsByCountWithNewestPost()
        {
            string name = site.AddUser("traveller");
            Browser browser = new Browser(site);
            browser.Login(name);
            // Zeroing every theme's count keeps themes from earlier tests or seed data from
            // outranking the ones made here.
            site.Sql("UPDATE MbTheme SET TopicNum=0");
            browser.PostOnHome($"#旅行{name}# 第一站");
            browser.PostOnHome($"#旅行{name}# 第二站");
            browser.PostOnHome($"#旅行{name}# 第三站");
            browser.PostOnHome($"#美食{name}# 好吃");
            browser.Get("Topic.aspx");
            int travel = browser.Html.IndexOf($"旅行{name}"), food = browser.Html.IndexOf($"美食{name}");
            // Travel has three posts and food one, so travel must be listed first, shown with its
            // newest post.
            Assert.True(travel >= 0 && food > travel);
            Assert.Contains("第三站", browser.Html);
        }

        [Fact]
        public void ThemePageShowsPostsAndTakesNewOnesIntoTheTopic()
        {
            string name = site.AddUser("themer");
            Browser browser = new Browser(site);
            browser.Login(name);
            browser.PostOnHome($"#专题{name}# 旧的");
            // The tagged post created this theme, and its id is read back to open its page.
            string id = site.Sql($"SELECT id FROM MbTheme WHERE ThemeCon='专题{name}'");
            browser.Get($"ThemeVBlog.aspx?id={id}");
            Assert.Contains("旧的", browser.Html);
            // The postback carries the theme page's hidden fields from the Get above. Afterwards
            // the count is 2 and the new post is listed above the old one.
            browser.Post($"ThemeVBlog.aspx?id={id}", new() { ["txt_Content"] = $"#专题{name}# 新的", ["Button1"] = "发布" });
            Assert.Equal("2", site.Sql($"SELECT TopicNum FROM MbTheme WHERE id={id}"));
            Assert.True(browser.Html.IndexOf("新的") < browser.Html.IndexOf("旧的"));
            browser.Post($"ThemeVBlog.aspx?id={id}", new() { ["txt_Content"] = "", ["Button1"] = "发布" });
            Assert.Contains("alert('请输入发表内容！')", browser.Html);
            Assert.Contains($"g_Theme(0,{id})", browser.Html);
        }

        [Fact]
        public void FollowAndUnfollowATopicKeepTheOthers()
        {
            string name = site.AddUser("fan");
            Browser browser = new Browser(site);
            browser.Login(name);
            Assert.Equal("true", browser.Ajax("oper=theme&type=0&themeid=11"));
            Assert.Equal("true", browser.Ajax("oper=theme&type=0&themeid=12"));
            string followed = site.Sql($"SELECT ThemeId FROM Microb WHERE UserId={site.UserId(name)}");
            // Followed theme ids are kept as one text of comma-wrapped numbers, so removing 11
            // must leave exactly ,12,.
            Assert.Contains(",11,", followed);
            Assert.Contains(",12,", followed);
            Assert.Equal("true", browser.Ajax("oper=theme&type=1&themeid=11"));
            Assert.Equal(",12,", site.Sql($"SELECT ThemeId FROM Microb WHERE UserId={site.UserId(name)}"));
        }
    }
}
