/*
 * Exercises three shared helpers: the URL check of the sitemap control through ControlValidator,
 * variable filling in TemplateParser, and menu lookup by caption.
 */
using System.Windows.Forms;
using Dordetro.Common.Forms;
using Dordetro.Common.Text;
using Xunit;
using static Dordetro.SitemapGen.Tests.FormPump;

namespace Dordetro.SitemapGen.Tests
{
    public class CommonTests
    {
        [Fact]
        public void UrlCheckMarksAnInvalidUrlAndClearsTheMarkOnceCorrected()
        {
            using (UserControlSitemap sitemap = new UserControlSitemap())
            {
                sitemap.TextUrl.Text = "google";
                // The text "google" fails the control's URL check, so validation returns false and
                // the text box is marked with the message.
                Assert.False(sitemap.ValidateControlData());
                Assert.Equal("Invalid Url", ErrorOf(sitemap.TextUrl));

                sitemap.TextUrl.Text = "http://google.com";
                Assert.True(sitemap.ValidateControlData());
                // A passed check sets the control's error back to the empty string, so the mark is
                // cleared.
                Assert.Equal("", ErrorOf(sitemap.TextUrl));
            }
        }

        [Fact]
        public void TemplateFillsItsVariablesAndLeavesUnknownOnesAsWritten()
        {
            TemplateParser parser = new TemplateParser();
            parser.SetTemplate("${productname} ${productversion} by ${author}");
            parser.SetVariable("productname", "SitemapGen");
            parser.SetVariable("productversion", "1.0.4.0");

            // Only the variables that were set are replaced; author was never set, so ${author}
            // stays as written.
            Assert.Equal("SitemapGen 1.0.4.0 by ${author}", parser.Parse());
        }

        [Fact]
        public void MenuItemIsFoundByItsWholeCaption()
        {
            MenuItem file = new MenuItem("&File");
            MenuItem upload = file.MenuItems.Add("&Upload");
            file.MenuItems.Add("E&xit");

            Assert.Same(upload, FormUtils.GetMenuItem("&Upload", file));
            // GetMenuItem compares the whole caption with ==, so the ampersand that marks the
            // mnemonic counts, and "Upload" matches nothing.
            Assert.Null(FormUtils.GetMenuItem("Upload", file));
        }
    }
}
