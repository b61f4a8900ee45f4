/*
 * Tests the crawler and the link list commands. Two tests serve pages from a local HttpListener on
 * a free port and run a crawl, either directly through Crawler or through the StartCrawler command
 * with a CrawlerForm. The other tests change a Storage built by NewStorage: through the ClearLinks
 * command, through EditForm with a URL typed and OK clicked, or by removing from the list. Results
 * are read back as URLs in storage order, so each link's position is checked as well as its
 * presence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Dordetro.SitemapGen.Command;
using Dordetro.SitemapGen.Data;
using Xunit;
using static Dordetro.SitemapGen.Tests.FormPump;

namespace Dordetro.SitemapGen.Tests
{
    public class LinksTests
    {
        /// <summary>
        /// Every link in the edit tests starts with this, and the clear test expects it to be the
        /// one link left.
        /// </summary>
        private const string BASE_URL = "http://site.example/";

        private static Storage NewStorage(params string[] urls)
        {
            Storage storage = new Storage();
            foreach (string url in urls)
            {
                SitemapItem item = new SitemapItem();
                item.Url = url;
                storage.SitemapItems.Add(item);
            }
            return storage;
        }

        private static IEnumerable<string> Urls(Storage storage)
        {
            return storage.SitemapItems.Cast<SitemapItem>().Select(i => i.Url);
        }

        private static int FreePort()
        {
            // Port 0 lets the system choose an unused port; the probe is stopped at once so
            // HttpListener can bind that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Serves the pages on 127.0.0.1 and localhost.
        /// </summary>
        private static HttpListener ServeSite(int port, Dictionary<string, string> pages, DateTime lastModified)
        {
            HttpListener server = new HttpListener();
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Prefixes.Add("http://localhost:" + port + "/");
            server.Start();
            // Each request is answered on this thread. Once the using block stops the listener,
            // GetContext throws and the thread returns.
            new Thread(delegate()
            {
                while (server.IsListening)
                {
                    HttpListenerContext context;
                    try { context = server.GetContext(); }
                    catch (Exception) { return; }
                    string path = context.Request.Url.AbsolutePath;
                    // A known path gets 200 and its text; an unknown one gets 404 with an empty
                    // body.
                    byte[] body = Encoding.UTF8.GetBytes(pages.ContainsKey(path) ? pages[path] : "");
                    context.Response.StatusCode = pages.ContainsKey(path) ? 200 : 404;
                    // .txt files are sent as text/plain, so the crawl test can check that files
                    // which are not HTML are left out.
                    context.Response.ContentType = path.EndsWith(".txt") ? "text/plain" : "text/html; charset=utf-8";
                    // Every response carries the same Last-Modified in RFC 1123 form ("R"), and
                    // the crawl test expects it back as each page's date.
                    context.Response.Headers.Add("Last-Modified", lastModified.ToString("R"));
                    // HEAD requests get the headers only.
                    if (context.Request.HttpMethod != "HEAD")
                        context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            }).Start();
            return server;
        }

        [Fact]
        public void CrawlFindsTheSitesHtmlPagesWithTheirDatesButNoOtherFilesOrSites()
        {
            int port = FreePort();
            string site = "http://127.0.0.1:" + port;
            // index.html links to a page, a text file, an FTP address and, in upper-case markup, a
            // page on this same server reached under the host name localhost; a.html links back to
            // index and on to sub/c.html.
            Dictionary<string, string> pages = new Dictionary<string, string>
            {
                { "/index.html", "<a href=\"a.html\">a</a> <a href='notes.txt'>notes</a> <a href='ftp://127.0.0.1/notes.txt'>ftp</a> <A HREF=\"http://localhost:" + port + "/off.html\">off</A>" },
                { "/a.html", "<a href=\"index.html\">home</a>\n<a href=\"sub/c.html\">c</a>" },
                { "/sub/c.html", "<p>c</p>" },
                { "/notes.txt", "notes" },
                { "/off.html", "<p>off</p>" },
            };
            DateTime lastModified = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);

            using (ServeSite(port, pages, lastModified))
            {
                Crawler.Crawler crawler = new Crawler.Crawler(site + "/index.html", true);
                List<Crawler.PageRetrivedEventArgs> found = new List<Crawler.PageRetrivedEventArgs>();
                ManualResetEvent finished = new ManualResetEvent(false);
                crawler.PageRetrived += delegate(object sender, Crawler.PageRetrivedEventArgs args) { found.Add(args); };
                crawler.CrawlFinishedEvent += delegate { finished.Set(); };
                crawler.Start();
                // WaitOne(0) only checks the event, so Until keeps handling window messages while
                // the crawl runs.
                Assert.True(Until(() => finished.WaitOne(0)));

                // Only the three HTML pages on the crawled host count: the text file, the FTP link
                // and off.html under localhost are all left out, although the server answers them.
                // Events may arrive in any order, hence the sort.
                Assert.Equal(new[] { site + "/a.html", site + "/index.html", site + "/sub/c.html" }, found.Select(p => p.PageAddress).OrderBy(u => u));
                // LastModified is turned to UTC before the comparison, so the check holds in any
                // time zone.
                Assert.All(found, p => Assert.Equal(lastModified, p.LastModified.ToUniversalTime()));
            }
        }

        [Fact]
        public void CrawlerCommandAddsNewPagesOnTheGridsThreadWhileItReadsTheList()
        {
            Dictionary<string, string> pages = new Dictionary<string, string>
            {
                { "/index.html", "<a href=\"a.html\">a</a>" },
                { "/a.html", "<p>a</p>" },
            };
            int port = FreePort();
            string site = "http://127.0.0.1:" + port;
            Storage storage = NewStorage(site + "/index.html");
            bool finished = false;

            using (ServeSite(port, pages, DateTime.UtcNow))
            using (CrawlerForm form = new CrawlerForm(storage))
            {
                form.Show();
                // The handler passed in the arguments sets finished once the command reports that
                // it is done.
                Proccessor.Instance.Start(Constants.Command.StartCrawler,
                    new object[] { storage, form, new Helpers.ActionHandler(delegate { finished = true; }) });
                // The crawl goes on while the list is read here, as the grid reads it.
                foreach (SitemapItem item in storage.SitemapItems)
                    Thread.Sleep(2000);

                Assert.True(Until(() => finished));
                Form info = null;
                // The command also opens a window titled Info. It is closed with Invoke, which
                // runs Close on the thread that owns the window.
                Assert.True(Until(() => (info = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Info")) != null));
                info.Invoke(new MethodInvoker(info.Close));
                // The page found by the crawl is appended after the starting link, and the
                // starting link is not added a second time.
                Assert.Equal(new[] { site + "/index.html", site + "/a.html" }, Urls(storage));
            }
        }

        [Fact]
        public void ClearKeepsOnlyTheBaseUrl()
        {
            Storage storage = NewStorage(BASE_URL, BASE_URL + "a.html", BASE_URL + "b.html");
            using (CrawlerForm form = new CrawlerForm(storage))
            {
                // Of the three links, only the first one, the base URL, is expected to stay.
                Proccessor.Instance.Start(Constants.Command.ClearLinks, new object[] { storage, form });

                Assert.Equal(new[] { BASE_URL }, Urls(storage));
            }
        }

        private static EditForm ShowEditForm(Constants.Command command, Storage storage, string url, params string[] selected)
        {
            // selected holds the URLs picked in the grid; for EditLink it is the link being
            // changed.
            EditForm form = new EditForm(command, storage, selected);
            form.Show();
            Find<TextBox>(form, "txtUrl").Text = url;
            // PerformClick runs the OK handler at once, so any validation error is already set
            // when the form is returned.
            Find<Button>(form, "butOK").PerformClick();
            return form;
        }

        [Fact]
        public void AddTakesANewValidUrlOnly()
        {
            Storage storage = NewStorage(BASE_URL, BASE_URL + "a.html");

            // A URL that is already in the list is refused, with the error shown on the text box.
            using (EditForm form = ShowEditForm(Constants.Command.AddLink, storage, BASE_URL + "a.html"))
                Assert.Equal("This url already exists", ErrorOf(Find<TextBox>(form, "txtUrl")));
            // A URL without a scheme is refused as invalid.
            using (EditForm form = ShowEditForm(Constants.Command.AddLink, storage, "site.example/b.html"))
                Assert.Equal("Invalid Url", ErrorOf(Find<TextBox>(form, "txtUrl")));
            Assert.Equal(new[] { BASE_URL, BASE_URL + "a.html" }, Urls(storage));

            // A new valid URL closes the form, so it is hidden by the time it returns, and the URL
            // is appended at the end of the list.
            using (EditForm form = ShowEditForm(Constants.Command.AddLink, storage, BASE_URL + "b.html"))
                Assert.False(form.Visible);
            Assert.Equal(new[] { BASE_URL, BASE_URL + "a.html", BASE_URL + "b.html" }, Urls(storage));
        }

        [Fact]
        public void EditReplacesTheLinkInPlaceUnlessItsNewUrlExists()
        {
            Storage storage = NewStorage(BASE_URL, BASE_URL + "a.html", BASE_URL + "b.html");

            // Changing a.html to the base URL, which another link already has, is refused and the
            // list stays as it was.
            using (EditForm form = ShowEditForm(Constants.Command.EditLink, storage, BASE_URL, BASE_URL + "a.html"))
                Assert.Equal("This url already exists", ErrorOf(Find<TextBox>(form, "txtUrl")));
            Assert.Equal(new[] { BASE_URL, BASE_URL + "a.html", BASE_URL + "b.html" }, Urls(storage));

            // With a free URL the link is replaced where it stood: the middle one of three becomes
            // c.html.
            using (EditForm form = ShowEditForm(Constants.Command.EditLink, storage, BASE_URL + "c.html", BASE_URL + "a.html"))
                Assert.False(form.Visible);
            Assert.Equal(new[] { BASE_URL, BASE_URL + "c.html", BASE_URL + "b.html" }, Urls(storage));
        }

        [Fact]
        public void DeleteRemovesTheLinksWithTheSelectedUrls()
        {
            Storage storage = NewStorage(BASE_URL, BASE_URL + "a.html", BASE_URL + "b.html");
            SitemapItem selected = new SitemapItem();
            selected.Url = BASE_URL + "a.html";

            // The removed object is a new item, so the test expects the list to match stored items
            // by their Url rather than by reference.
            storage.SitemapItems.Remove(selected);

            Assert.Equal(new[] { BASE_URL, BASE_URL + "b.html" }, Urls(storage));
        }
    }
}
