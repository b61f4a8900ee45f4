/*
 * Runs the upload window against a real FTP server started from Python's pyftpdlib, then checks
 * both the uploaded file and the window's log. FtpServer is an xUnit class fixture, so one server
 * and one root folder serve every test in FtpFormTests, and the server is killed after the last
 * test. Upload fills a Storage with two links and the FTP settings, shows FtpForm, and handles
 * window messages until the log shows the server's closing reply or an error line. Each test then
 * reads the log and disposes the form.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net.Sockets;
using System.Windows.Forms;
using Dordetro.SitemapGen.Data;
using Xunit;
using static Dordetro.SitemapGen.Tests.FormPump;

namespace Dordetro.SitemapGen.Tests
{
    /// <summary>
    /// A pyftpdlib server on 127.0.0.1:21 with user "tester", password "secret" and a folder "up".
    /// </summary>
    public sealed class FtpServer : IDisposable
    {
        /// <summary>
        /// A new folder under the temp path for each fixture, so files left by earlier runs can
        /// never satisfy the upload test.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private Process _Server;

        public FtpServer()
        {
            Directory.CreateDirectory(Path.Combine(Root, "up"));
            // -w gives the user write access; without it the server would refuse every STOR.
            _Server = Process.Start(new ProcessStartInfo("/usr/bin/python3",
                "-m pyftpdlib -i 127.0.0.1 -p 21 -u tester -P secret -w -d " + Root) { UseShellExecute = false });
            // Polls until a TCP connect succeeds, for up to Until's default of 30 seconds, so no
            // test talks to a server that is still starting.
            Until(delegate
            {
                try { new TcpClient("127.0.0.1", 21).Close(); return true; }
                catch (SocketException) { return false; }
            });
        }

        public void Dispose()
        {
            _Server.Kill();
        }
    }

    public class FtpFormTests : IClassFixture<FtpServer>
    {
        private FtpServer _Server;

        public FtpFormTests(FtpServer server)
        {
            _Server = server;
        }

        private static RichTextBox Upload(string password, bool compress)
        {
            Storage storage = new Storage();
            foreach (string url in new[] { "http://site.example/", "http://site.example/a.html" })
            {
                SitemapItem item = new SitemapItem();
                item.Url = url;
                storage.SitemapItems.Add(item);
            }
            storage.EnableGzip = compress;
            storage.FtpItem.Host = "127.0.0.1";
            storage.FtpItem.LoginName = "tester";
            storage.FtpItem.Password = password;
            storage.FtpItem.Directory = "up";
            storage.FtpItem.FileName = compress ? "sitemap.gz" : "sitemap.xml";

            FtpForm form = new FtpForm(storage);
            form.Show();
            RichTextBox log = Find<RichTextBox>(form, "richTxtOut");
            // 221 is the FTP reply to QUIT, seen at the end of a full session; a line with "Code:
            // " covers an error, so a refused login also ends the wait. The assert fails if
            // neither appears in time.
            Assert.True(Until(() => log.Text.Contains("221 ") || log.Text.Contains("Code: ")));
            return log;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void UploadPutsTheSitemapInTheDirectoryUnderItsFileName(bool compress)
        {
            RichTextBox log = Upload("secret", compress);

            // With compress true this is up/sitemap.gz, and the log must then show "STOR
            // /up/sitemap.gz".
            string path = Path.Combine(_Server.Root, "up", compress ? "sitemap.gz" : "sitemap.xml");
            Stream file = File.OpenRead(path);
            if (compress) file = new GZipStream(file, CompressionMode.Decompress);
            string xml = new StreamReader(file).ReadToEnd();
            file.Close();
            Assert.Contains("<loc>http://site.example/</loc>", xml);
            Assert.Contains("<loc>http://site.example/a.html</loc>", xml);
            Assert.Contains("STOR /up/" + Path.GetFileName(path), log.Text);
            log.FindForm().Dispose();
        }

        [Fact]
        public void WrongPasswordShowsTheServersRefusalInRed()
        {
            RichTextBox log = Upload("wrong", false);

            // 530 is the FTP reply to a refused login; its three digits are selected so their
            // colour can be read.
            int refusal = log.Find("530 ");
            Assert.True(refusal >= 0);
            log.Select(refusal, 3);
            Assert.Equal(System.Drawing.Color.Red.ToArgb(), log.SelectionColor.ToArgb());
            Assert.DoesNotContain("STOR", log.Text);
            log.FindForm().Dispose();
        }
    }
}
