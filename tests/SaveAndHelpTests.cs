/*
 * Covers the file and help side of the program: the sitemap XML written by SitemapGenerator, gzip
 * compression by Archivator with its progress events, the About text and opening a web page. The
 * browser test puts a small shell script in place through the BROWSER variable and reads back the
 * address the script was given.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Dordetro.Common.Diagnostics;
using Dordetro.SitemapGen.Command;
using Dordetro.SitemapGen.Data;
using Xunit;
using static Dordetro.SitemapGen.Tests.FormPump;

namespace Dordetro.SitemapGen.Tests
{
    public class SaveAndHelpTests
    {
        [Fact]
        public void SitemapHasAnEntryForEveryLink()
        {
            Storage storage = new Storage();
            foreach (string url in new[] { "http://site.example/", "http://site.example/a.html" })
            {
                SitemapItem item = new SitemapItem();
                item.Url = url;
                // A time of day is set here, but the sitemap is expected to carry the date alone.
                item.LastModifcation = new DateTime(2008, 3, 7, 13, 5, 0);
                storage.SitemapItems.Add(item);
            }
            ((SitemapItem)storage.SitemapItems[1]).ChangeFrequency = "daily";
            ((SitemapItem)storage.SitemapItems[1]).Priority = "0.8";
            // GetTempFileName creates the file, and SitemapGenerator needs an existing file, as
            // the next test shows.
            string path = Path.GetTempFileName();

            new SitemapGenerator(path, storage).Save();

            XNamespace ns = "http://www.google.com/schemas/sitemap/0.84";
            XElement urlset = XDocument.Load(path).Root;
            Assert.Equal(ns + "urlset", urlset.Name);
            // The first link keeps the defaults, hourly and 0.5, and the second has the values set
            // above; the url elements come out in list order.
            Assert.Equal(
                new[] { "http://site.example/|2008-03-07|hourly|0.5", "http://site.example/a.html|2008-03-07|daily|0.8" },
                urlset.Elements(ns + "url").Select(u => string.Join("|",
                    new[] { "loc", "lastmod", "changefreq", "priority" }.Select(name => u.Element(ns + name).Value))));
        }

        [Fact]
        public void SitemapIsNotWrittenToAFileThatDoesNotExist()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");

            // The constructor itself throws, before Save is ever called.
            Assert.Throws<LoggedException>(() => new SitemapGenerator(path, new Storage()));
        }

        [Fact]
        public void CompressionGzipsTheFileReportingProgressUpTo100()
        {
            string input = Path.GetTempFileName();
            string output = Path.GetTempFileName();
            byte[] data = new byte[12345];
            // A fixed seed gives the same 12345 bytes on every run.
            new Random(7).NextBytes(data);
            File.WriteAllBytes(input, data);
            int progress = -1;
            bool finished = false;

            Archivator archivator = new Archivator(input, output, true);
            // Keeps the highest percentage reported, and the test needs it to reach exactly 100.
            archivator.ProgressChanged += delegate(System.ComponentModel.ProgressChangedEventArgs e) { progress = Math.Max(progress, e.ProgressPercentage); };
            archivator.CommpressFinished += delegate { finished = true; };
            archivator.Compress();
            // Waits for the finish event, for up to 30 seconds, while window messages keep being
            // handled.
            Assert.True(Until(() => finished));

            MemoryStream unpacked = new MemoryStream();
            using (GZipStream gzip = new GZipStream(File.OpenRead(output), CompressionMode.Decompress))
                gzip.CopyTo(unpacked);
            // Unpacking the output must give back exactly the input bytes.
            Assert.Equal(data, unpacked.ToArray());
            Assert.Equal(100, progress);
        }

        [Fact]
        public void AboutShowsTheProductNameAndVersion()
        {
            using (AboutForm form = new AboutForm())
            {
                string text = Find<RichTextBox>(form, "richTxtAbout").Text;

                Assert.StartsWith("SitemapGen 1.0.4.0", text);
                // No template placeholder may be left unfilled in the text.
                Assert.DoesNotContain("${", text);
            }
        }

        [Fact]
        public void WebPageHandsTheAddressToTheBrowser()
        {
            string opened = Path.GetTempFileName();
            string browser = Path.GetTempFileName();
            // The script writes its first argument into the opened file.
            File.WriteAllText(browser, "#!/bin/sh\necho \"$1\" > " + opened + "\n");
            // GetTempFileName creates the file without execute permission, so chmod makes it
            // runnable before it is used as the browser.
            Process.Start("/bin/chmod", "+x " + browser).WaitForExit();
            Environment.SetEnvironmentVariable("BROWSER", browser);

            Proccessor.Instance.Start(Constants.Command.OpenWebPage, "http://www.example.com/SitemapGenerator");

            // The command does not wait for the browser, so the file is polled for up to 10
            // seconds.
            Assert.True(Until(() => File.ReadAllText(opened).Length > 0, 10));
            Assert.Equal("http://www.example.com/SitemapGenerator", File.ReadAllText(opened).Trim());
        }
    }
}
