/*
 * Runs one copy of the site for a test collection. Site copies the source to a new temporary
 * folder, launches it on a free loopback port and runs sqlite3 queries on its database. Browser
 * keeps a cookie jar per simulated user and sends GETs, postbacks and AJAX calls. xUnit builds the
 * single Site before the collection's first test and disposes it after the last, so all tests
 * share one process and database.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Microblog.Tests
{
    /// <summary>
    /// The built site, copied to a temporary folder with an empty database and started with the README's
    /// start command on a free loopback port; stopped when the tests end.
    /// </summary>
    public sealed class Site : IDisposable
    {
        public string Root { get; }
        public string BaseUrl { get; }
        private readonly Process process;
        /// <summary>
        /// Counter for AddUser suffixes. It lives as long as the shared Site, so suffixes keep
        /// rising across all test classes.
        /// </summary>
        private int users;

        public Site()
        {
            string repo = AppContext.BaseDirectory;
            // Walks up from the test binaries' folder until it finds the one holding start.sh.
            while (!File.Exists(Path.Combine(repo, "start.sh")))
            {
                repo = Path.GetDirectoryName(repo);
            }
            Root = Path.Combine(Path.GetTempPath(), "microblog-test-" + Guid.NewGuid().ToString("N"));
            Copy(Path.Combine(repo, "src"), Root);
            foreach (string db in Directory.GetFiles(Path.Combine(Root, "App_Data"), "*.db"))
            {
                File.Delete(db);
            }
            // Binding to port 0 lets the OS pick a free port. The listener is closed straight away
            // so the site can bind that number.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            process = Process.Start(new ProcessStartInfo("bash", $"start.sh {port} {Root}")
            {
                WorkingDirectory = repo,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });
            // The first line the start script prints is taken as the site's URL; cutting
            // Default.aspx off it leaves the base that page paths are appended to.
            BaseUrl = process.StandardOutput.ReadLine().Replace("Default.aspx", "");
            Browser browser = new Browser(this);
            // Polls until the site answers. Failures on tries 0 to 99 sleep 200 ms and retry,
            // about 20 seconds in all, and the filter lets the 101st failure escape so the fixture
            // fails.
            for (int i = 0; ; i++)
            {
                try
                {
                    browser.Get("Default.aspx");
                    break;
                }
                catch (HttpRequestException) when (i < 100)
                {
                    System.Threading.Thread.Sleep(200);
                }
            }
        }

        private static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
            {
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            }
            // obj folders are skipped at every depth.
            foreach (string dir in Directory.GetDirectories(from).Where(d => Path.GetFileName(d) != "obj"))
            {
                Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
            }
        }

        public string Sql(string sql)
        {
            ProcessStartInfo start = new ProcessStartInfo("sqlite3") { RedirectStandardOutput = true, RedirectStandardError = true };
            // Each argument reaches sqlite3 as-is, so the SQL needs no shell quoting and may hold
            // several statements split by semicolons. The 10-second busy timeout makes sqlite3
            // wait while the running site holds a lock.
            foreach (string arg in new[] { "-cmd", ".timeout 10000", Path.Combine(Root, "App_Data", "microblog.db"), sql })
            {
                start.ArgumentList.Add(arg);
            }
            Process p = Process.Start(start);
            string output = p.StandardOutput.ReadToEnd().Trim();
            string error = p.StandardError.ReadToEnd();
            p.WaitForExit();
            // A failing statement fails the calling test with sqlite3's error text. Otherwise the
            // trimmed output is returned, which is empty when no row is selected.
            Assert.True(p.ExitCode == 0, error);
            return output;
        }

        /// <summary>
        /// Adds a user as the README does and returns a name unique in this run.
        /// </summary>
        public string AddUser(string name, string password = "secret", int status = 0, string city = "")
        {
            // For example, the first call with alice in a run gives alice1.
            name = name + (++users);
            // Passwords are stored as the lowercase hex MD5 of their UTF-8 bytes.
            string md5 = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(password))).ToLowerInvariant();
            Sql($"INSERT INTO Users(UserName,UserPwd,Status,RegTime) VALUES('{name}','{md5}',{status},datetime('now'));"
                + $"INSERT INTO UserBase(UserId,County) SELECT UserID,'{city}' FROM Users WHERE UserName='{name}';");
            return name;
        }

        /// <summary>
        /// int.Parse throws when the name has no row, since the query then prints nothing.
        /// </summary>
        public int UserId(string name) => int.Parse(Sql($"SELECT UserID FROM Users WHERE UserName='{name}'"));

        public void Dispose()
        {
            // Signals the launched bash process first. If it has not exited within 10 seconds, the
            // whole process tree is killed, and only then is the temporary copy removed.
            Process.Start("kill", process.Id.ToString()).WaitForExit();
            if (!process.WaitForExit(10000))
            {
                process.Kill(true);
            }
            Directory.Delete(Root, true);
        }
    }

    /// <summary>
    /// Classes marked [Collection("site")] share one Site and, as xUnit does within one collection,
    /// run one test at a time.
    /// </summary>
    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<Site>
    {
    }

    /// <summary>
    /// One browser: cookies, GET, and postback with the page's hidden fields.
    /// </summary>
    public class Browser
    {
        private readonly Site site;
        private readonly HttpClient client;
        public CookieContainer Cookies { get; } = new CookieContainer();
        public string Html { get; private set; }
        public Uri Url { get; private set; }

        public Browser(Site site)
        {
            this.site = site;
            // The handler uses the Cookies jar, so sign-in cookies carry over between calls and
            // tests can add cookies by hand. Redirects are followed by default.
            client = new HttpClient(new HttpClientHandler { CookieContainer = Cookies });
        }

        public string Get(string path)
        {
            HttpResponseMessage response = client.GetAsync(site.BaseUrl + path).Result;
            // After redirects, the final address sits on the response's request message.
            Url = response.RequestMessage.RequestUri;
            Html = response.Content.ReadAsStringAsync().Result;
            Assert.DoesNotContain("Application Exception", Html);
            return Html;
        }

        /// <summary>
        /// Posts the current page's form back with the given fields.
        /// </summary>
        public string Post(string path, Dictionary<string, string> fields)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            // Reads every hidden input from the last page fetched, HTML-decoding the values
            // because the form encoder encodes them again. The fields passed in then override
            // these.
            foreach (Match m in Regex.Matches(Html, "<input[^>]*type=\"hidden\"[^>]*>"))
            {
                string name = Regex.Match(m.Value, "name=\"([^\"]*)\"").Groups[1].Value;
                form[name] = WebUtility.HtmlDecode(Regex.Match(m.Value, "value=\"([^\"]*)\"").Groups[1].Value);
            }
            foreach (KeyValuePair<string, string> field in fields)
            {
                form[field.Key] = field.Value;
            }
            HttpResponseMessage response = client.PostAsync(site.BaseUrl + path, new FormUrlEncodedContent(form)).Result;
            Url = response.RequestMessage.RequestUri;
            Html = response.Content.ReadAsStringAsync().Result;
            Assert.DoesNotContain("Application Exception", Html);
            return Html;
        }

        public string Login(string name, string password = "secret")
        {
            Get("Default.aspx");
            return Post("Default.aspx", new Dictionary<string, string> { ["txtLoginId"] = name, ["txtPwd"] = password, ["ibLogin.x"] = "1", ["ibLogin.y"] = "1" });
        }

        public bool SignedIn => Cookies.GetCookies(new Uri(site.BaseUrl))["MicroLogin"] != null;

        /// <summary>
        /// Posts from the home page's post box.
        /// </summary>
        public void PostOnHome(string text, string video = "", string music = "")
        {
            Get("Content.aspx");
            Post("Content.aspx", new Dictionary<string, string> { ["txt_Content"] = text, ["txtvidio"] = video, ["txtmusic"] = music, ["Button1"] = "发布" });
        }

        /// <summary>
        /// Publishes through the AJAX handler as the shared script does.
        /// </summary>
        public void Say(string text) => Assert.Equal("true", Ajax("oper=dial&type=0&content=" + Uri.EscapeDataString(text)));

        /// <summary>
        /// Calls the AJAX handler as the shared script does and returns its answer.
        /// </summary>
        public string Ajax(string query) => Get("Microblog_DataCommon.aspx?" + query).Trim();
    }
}
