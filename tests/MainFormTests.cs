/*
 * Drives MainForm the way a user would. Each test starts from an empty settings folder, so state
 * saved by one test cannot leak into another. MenuItem finds menu entries by their localized
 * captions, read from the program's resources, instead of by fixed text, and Field reads private
 * members through reflection. The tests check the settings file written on first run, that exit
 * saves edits and window size for the next start, how FTP controls and menu items are enabled, and
 * the error marks the upload command sets on FTP fields.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dordetro.Common.Forms;
using Dordetro.SitemapGen.Data;
using Xunit;
using static Dordetro.SitemapGen.Tests.FormPump;

namespace Dordetro.SitemapGen.Tests
{
    public class MainFormTests
    {
        /// <summary>
        /// Gives the program a settings folder of its own, as a new user has.
        /// </summary>
        private static string NewUserSettings()
        {
            // A new folder that no run has used. The test relies on Application.UserAppDataPath
            // following XDG_CONFIG_HOME, as it does under Mono, and the variable stays set for the
            // rest of the test.
            string home = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
            return Path.Combine(Application.UserAppDataPath, "SitemapGen.data");
        }

        private static MenuItem MenuItem(MainForm form, int menu, string key)
        {
            // The caption is looked up by its resource key, so the test keeps working when the
            // text or the language changes.
            string caption = new Globalizator(new HelpProvider(), "Dordetro.SitemapGen.Resource1", typeof(MainForm).Assembly).GetString(key);
            return FormUtils.GetMenuItem(caption, form.Menu.MenuItems[menu]);
        }

        [Fact]
        public void FirstStartWritesTheSettingsWithOneLinkAndShowsTheMainTab()
        {
            string settings = NewUserSettings();
            using (MainForm form = new MainForm())
            {
                form.Show();

                // Loading the file right after Show proves that the first start has already
                // written it.
                Storage storage = Storage.Load(settings);
                Assert.Equal(new[] { "http://google.com" }, storage.SitemapItems.Cast<SitemapItem>().Select(i => i.Url));
                Assert.Equal("http://google.com", Find<TextBox>(form, "txtUrl").Text);
                Assert.Equal(new[] { "&File", "&Crawler", "&Help" }, form.Menu.MenuItems.Cast<MenuItem>().Select(m => m.Text));
                // The Crawler menu is hidden on the first tab and appears once the second tab is
                // selected.
                Assert.False(form.Menu.MenuItems[1].Visible);
                Find<TabControl>(form, "tabControl").SelectedIndex = 1;
                Assert.True(form.Menu.MenuItems[1].Visible);

                // helpProvider is private, so it is read through reflection to check the help text
                // of three fields.
                HelpProvider help = Field<HelpProvider>(form, "helpProvider");
                Assert.StartsWith("How often", help.GetHelpString(Find<ComboBox>(form, "cmbChangeFreq")));
                Assert.StartsWith("The priority", help.GetHelpString(Find<ComboBox>(form, "cmbPriority")));
                Assert.StartsWith("The date", help.GetHelpString(Find<DateTimePicker>(form, "dateTimePickerLastMod")));
            }
        }

        [Fact]
        public void ExitSavesTheEditsAndTheWindowBoundsForTheNextStart()
        {
            NewUserSettings();
            MainForm form = new MainForm();
            EventHandler exit = null;
            // Runs once the message loop is idle, so the form is fully shown by then. It removes
            // itself first, so later idle events do not repeat the edits and the exit.
            exit = delegate
            {
                Application.Idle -= exit;
                form.Size = new System.Drawing.Size(520, 560);
                Find<CheckBox>(form, "checkBoxEnableFtp").Checked = true;
                Find<TextBox>(form, "txtFtpHost").Text = "ftp.example.com";
                MenuItem(form, 0, "menuFileExit").PerformClick();
            };
            Application.Idle += exit;
            // Returns after the Exit item closes the form, and by then the settings have been
            // saved.
            Application.Run(form);

            // A second form reads the same settings folder, because the variable is still set, and
            // must show what was saved.
            using (MainForm again = new MainForm())
            {
                again.Show();
                Assert.Equal(new System.Drawing.Size(520, 560), again.Size);
                Assert.Equal("ftp.example.com", Find<TextBox>(again, "txtFtpHost").Text);
                Assert.True(Find<CheckBox>(again, "checkBoxEnableFtp").Checked);
            }
        }

        [Fact]
        public void UploadByFtpEnablesUploadAndTheFtpFieldsAndDisablesSave()
        {
            NewUserSettings();
            using (MainForm form = new MainForm())
            {
                form.Show();
                CheckBox enableFtp = Find<CheckBox>(form, "checkBoxEnableFtp");

                // Turning FTP on disables local save and enables the upload item and the FTP
                // fields; turning it off does the reverse.
                enableFtp.Checked = true;
                Assert.False(MenuItem(form, 0, "menuFileSave").Enabled);
                Assert.True(MenuItem(form, 0, "menuFileUpload").Enabled);
                Assert.True(Find<GroupBox>(form, "groupBoxFtp").Enabled);

                enableFtp.Checked = false;
                Assert.True(MenuItem(form, 0, "menuFileSave").Enabled);
                Assert.False(MenuItem(form, 0, "menuFileUpload").Enabled);
                Assert.False(Find<GroupBox>(form, "groupBoxFtp").Enabled);
            }
        }

        [Fact]
        public void UploadMarksEachEmptyOrInvalidFtpFieldAndOpensNoUploadWindow()
        {
            NewUserSettings();
            using (MainForm form = new MainForm())
            {
                form.Show();
                Find<CheckBox>(form, "checkBoxEnableFtp").Checked = true;
                Find<TextBox>(form, "txtFtpHost").Text = "localhost";
                Find<TextBox>(form, "txtPassword").Text = "secret";
                Find<TextBox>(form, "txtFtpFilename").Text = "sitemap.xml";

                // Upload checks every FTP field first. The host localhost and the empty user name
                // and directory are marked, the filled password and file name get an empty error,
                // and no FtpForm is opened.
                MenuItem(form, 0, "menuFileUpload").PerformClick();

                Assert.Equal("Invalid Ftp Host", ErrorOf(Find<TextBox>(form, "txtFtpHost")));
                Assert.Equal("Invalid user name", ErrorOf(Find<TextBox>(form, "txtUserName")));
                Assert.Equal("", ErrorOf(Find<TextBox>(form, "txtPassword")));
                Assert.Equal("Invalid upload directory", ErrorOf(Find<TextBox>(form, "txtUploadDirectory")));
                Assert.Equal("", ErrorOf(Find<TextBox>(form, "txtFtpFilename")));
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is FtpForm);

                // The code's own example of a host passes, and its mark goes.
                Find<TextBox>(form, "txtFtpHost").Text = "ftp.example.com/www";
                MenuItem(form, 0, "menuFileUpload").PerformClick();
                // ErrorOf returns an empty string once the mark is gone.
                Assert.Equal("", ErrorOf(Find<TextBox>(form, "txtFtpHost")));
            }
        }
    }
}
