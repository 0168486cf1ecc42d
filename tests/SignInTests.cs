/*
 * Signs in through the Default.aspx postback and checks the outcome by cookie, final URL, page
 * text and database rows. It covers good, wrong, unknown, empty, locked and disabled logins, and
 * cookies that no longer match. LandingTests then checks Default.aspx as seen signed out, signed
 * in, and through its topic search.
 */
using System.Linq;
using Xunit;

namespace Microblog.Tests
{
    /// <summary>
    /// Job 1: signing in on Default.aspx.
    /// </summary>
    [Collection("site")]
    public class SignInTests
    {
        private readonly Site site;

        public SignInTests(Site site)
        {
            this.site = site;
        }

        [Fact]
        public void RightPasswordSignsInCreatesProfileAndGoesHome()
        {
            string name = site.AddUser("alice");
            Browser browser = new Browser(site);
            browser.Login(name);
            Assert.True(browser.SignedIn);
            Assert.EndsWith("/t/Content.aspx", browser.Url.AbsolutePath);
            Assert.Contains(name, browser.Html);
            // Signing in creates exactly one Microb profile row for the user.
            Assert.Equal("1", site.Sql($"SELECT COUNT(*) FROM Microb WHERE UserId={site.UserId(name)}"));
        }

        [Theory]
        [InlineData("wrong")]
        [InlineData("unknown")]
        [InlineData("empty")]
        public void BadCredentialsAreRefusedWithAMessage(string kind)
        {
            string name = site.AddUser("bob");
            Browser browser = new Browser(site);
            if (kind == "wrong") browser.Login(name, "not-it");
            // AddUser always appends a number to names, so this name cannot belong to any user.
            // The user added above goes unused here and in the empty case.
            if (kind == "unknown") browser.Login("nobody-here");
            if (kind == "empty") browser.Login("", "");
            Assert.Contains("用户名或密码错误", browser.Html);
            Assert.False(browser.SignedIn);
        }

        [Fact]
        public void LockedAccountIsRefused()
        {
            string name = site.AddUser("locked", status: 1);
            Browser browser = new Browser(site);
            browser.Login(name);
            Assert.Contains("被锁定", browser.Html);
            Assert.False(browser.SignedIn);
        }

        [Fact]
        public void DisabledProfileGetsAnAlertAndStays()
        {
            string name = site.AddUser("disabled");
            // Inserting the profile with Start 0 before signing in sets up the disabled case.
            site.Sql($"INSERT INTO Microb(UserId,Start) VALUES({site.UserId(name)},0)");
            Browser browser = new Browser(site);
            browser.Login(name);
            Assert.Contains("您的帐户已禁用", browser.Html);
            Assert.EndsWith("/t/Default.aspx", browser.Url.AbsolutePath);
        }

        [Fact]
        public void ForgedOrStaleCookieSignsNobodyIn()
        {
            string name = site.AddUser("stale");
            Browser browser = new Browser(site);
            browser.Login(name);
            site.Sql($"UPDATE Users SET UserPwd='changed' WHERE UserName='{name}'");
            // After the stored password changes, the cookie issued at sign-in is checked again by
            // the handler's login query, which must answer 1 just as it does for a forged cookie.
            Assert.Equal("1", browser.Ajax("menu=login"));

            Browser forger = new Browser(site);
            // A hand-made MicroLogin cookie with a real user id but a made-up LoginKey, scoped to
            // the site's host and path /.
            forger.Cookies.Add(new System.Uri(site.BaseUrl), new System.Net.Cookie("MicroLogin", $"UserID={site.UserId(name)}&LoginKey=x", "/"));
            Assert.Equal("1", forger.Ajax("menu=login"));
        }
    }

    /// <summary>
    /// Job 2: the landing page.
    /// </summary>
    [Collection("site")]
    public class LandingTests
    {
        private readonly Site site;

        public LandingTests(Site site)
        {
            this.site = site;
        }

        [Fact]
        public void SignedOutShowsTimelineTopicsPeopleAndPager()
        {
            string name = site.AddUser("poster");
            int id = site.UserId(name);
            // One theme, sixteen posts stamped with the current time, and a fresh MicrobTime for
            // the poster, all sent as one sqlite3 call.
            site.Sql($"INSERT INTO MbTheme(ThemeCon,TopicNum,Recommon) VALUES('landing-topic',3,0);"
                + string.Concat(Enumerable.Range(1, 16).Select(i => $"INSERT INTO Mbtopic(Content,Inputer,MbID,CreateTime) VALUES('landing post {i}','{name}',{id},datetime('now'));"))
                + $"UPDATE Users SET MicrobTime=datetime('now') WHERE UserID={id};");
            Browser browser = new Browser(site);
            browser.Get("Default.aspx");
            Assert.Contains("landing post 16", browser.Html);
            Assert.Contains("landing-topic", browser.Html);
            Assert.Contains(name, browser.Html);
            // Sixteen posts need more than one page, so a link to page 2 must appear, and post 16
            // must not repeat there.
            Assert.Contains("Default.aspx?CurrPage=2", browser.Html);
            browser.Get("Default.aspx?CurrPage=2");
            Assert.DoesNotContain("landing post 16", browser.Html);
        }

        [Fact]
        public void SignedInGoesOnToHomeWithoutMakingAProfileForNobody()
        {
            string name = site.AddUser("visitor");
            Browser browser = new Browser(site);
            browser.Login(name);
            browser.Get("Default.aspx");
            Assert.EndsWith("/t/Content.aspx", browser.Url.AbsolutePath);
            // Visiting Default.aspx while signed in must not add a Microb row for user id 0.
            Assert.Equal("0", site.Sql("SELECT COUNT(*) FROM Microb WHERE UserId=0"));
        }

        [Fact]
        public void TopicSearchListsMatchingPosts()
        {
            string name = site.AddUser("searcher");
            site.Sql($"INSERT INTO Mbtopic(Content,Inputer,MbID,CreateTime) VALUES('needle-in-landing','{name}',{site.UserId(name)},datetime('now'))");
            Browser browser = new Browser(site);
            browser.Get("Default.aspx");
            // Post reuses the hidden fields of the Get above. The .x and .y keys are how an image
            // button click is submitted.
            browser.Post("Default.aspx", new() { ["sear_input"] = "needle-in", ["ibSearch.x"] = "1", ["ibSearch.y"] = "1" });
            Assert.Contains("needle-in-landing", browser.Html);
        }
    }
}
