/*
 * Main window of a sitemap generator: it loads a settings storage object from a file, binds its
 * first sitemap entry, FTP details and window geometry to the controls, and saves it again when
 * the window closes. Menus are built in code from localized strings. Each item carries a TagItem
 * holding a command and a parameter, and every item routes through menuItem_Click. That handler
 * fills in the parameter, runs any validation, and hands the command to the Proccessor singleton's
 * Start or Stop method. The crawler form is embedded in the second tab, and menu and tab enabling
 * is switched while a crawl runs. _storage and _crawlerForm exist only after MainForm_Load, so
 * handlers that use them depend on Load having run.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using DevExpress.XtraGrid.Views.Base;
using Dordetro.Common.Forms;
using Dordetro.Common.Diagnostics;
using Dordetro.Common.Misc;
using Dordetro.Common.Data;
using Dordetro.SitemapGen.Data;
using Dordetro.SitemapGen;
using Dordetro.SitemapGen.Command;

namespace Dordetro.SitemapGen
{
	public class MainForm : Form
	{
		private MainMenu mainMenu;
		private MenuItem menuItemHelp;
		private MenuItem menuItemFile;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
        private TabControl tabControl;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private Panel panelMain;
        private GroupBox groupBoxFtp;
        private TextBox txtUploadDirectory;
        private Label label8;
        private TextBox txtPassword;
        private Label label7;
        private TextBox txtUserName;
        private Label label6;
        private TextBox txtFtpHost;
        private Label label5;
        private MenuItem menuItemLinks;
        private Label label9;
        private TextBox txtFtpFilename;

        /// <summary>
        /// Created in MainForm_Load once storage exists and stays null before that, so anything
        /// that touches it must run after Load.
        /// </summary>
        private CrawlerForm _crawlerForm;
        /// <summary>
        /// Per-user settings file path. It is read in MainForm_Load, written there on first run,
        /// and rewritten on every close.
        /// </summary>
        private string _StorageFileName = Path.Combine(Application.UserAppDataPath, Constants.STORAGE_FILENAME);
        private LogWrapper _Log = new LogWrapper(typeof(MainForm));
        /// <summary>
        /// Shared validator that records error marks against individual controls.
        /// </summary>
        private ControlValidator _validator = ControlValidator.Instance;
        /// <summary>
        /// Null until MainForm_Load. SetBindings, the menu handler and MainForm_Closing all
        /// dereference it.
        /// </summary>
        private Dordetro.SitemapGen.Data.Storage _storage = null;

        /// <summary>
        /// Source of localized menu texts and help strings. Because menus are later found by their
        /// text, the same keys must give the same strings each time.
        /// </summary>
        private Globalizator _globalizator;
        private ImageList imageList;
        private CheckBox checkBoxCompress;
        private CheckBox checkBoxEnableFtp;
        private UserControlSitemap userControlSitemap;
        private System.Windows.Forms.HelpProvider helpProvider;

		public MainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // Built after InitializeComponent because it needs the helpProvider that the designer
            // code creates.
            _globalizator = new Globalizator(helpProvider, "Dordetro.SitemapGen.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
            InitMenus();
            // Must follow InitMenus, because it finds the Save and Upload items by their localized
            // text. No storage is bound yet, so it applies the unchecked FTP state until the
            // binding sets the checkbox.
            ReloadFtpSettings();
            InitHelpProvider();
            // Title is the product name followed by the version string.
            this.Text = String.Format("{0} {1}", Application.ProductName, Helpers.GetVersionString());  
            // The form opens on the first tab, so the Crawler menu starts hidden.
            SetMenuVisibility();
		}

        private void InitHelpProvider()
        {
            // Ties each sitemap field to a help key, so the help button shows localized text for
            // it.
            _globalizator.SetHelpString(this.userControlSitemap.ComboChangeFrequency, "changefreq");
            _globalizator.SetHelpString(this.userControlSitemap.ComboPriority, "priority");
            _globalizator.SetHelpString(this.userControlSitemap.DateTimePickerLastModification, "lastmod");
        }

        private void InitCrawlerForm()
        {
            // A Form can only be parented to another control once TopLevel is false, so this must
            // come before assigning Parent.
            _crawlerForm.TopLevel = false;
            _crawlerForm.Parent = tabPage2;
            _crawlerForm.Dock = DockStyle.Fill;
            _crawlerForm.Visible = true;
        }

        private void InitMenus()
        {
            // Top-level menu captions come from resources. The designer texts are only
            // placeholders and are replaced here.
            string controlName = "";
            controlName = _globalizator.GetString(Constants.RES_KEY_MENU_LINKS);
            menuItemLinks.Text = controlName;
            controlName = _globalizator.GetString(Constants.RES_KEY_MENU_FILE);

            menuItemFile.Text = controlName;
            controlName = _globalizator.GetString(Constants.RES_KEY_MENU_HELP);
            menuItemHelp.Text = controlName;

            // Each item gets a fresh TagItem. Its parameter is often null here and is filled in by
            // menuItem_Click at click time.
            TagItem tag = null;
            TagedMenuItem menuItem = null;

            #region Help menu
            tag = new TagItem(Constants.Command.OpenWebPage, "http://www.sitemap-tool.example/SitemapGenerator");
            controlName = _globalizator.GetString(Constants.RES_KEY_MENU_HELP_WEB);
            menuItem = new TagedMenuItem(tag, controlName);
            menuItem.Click += new System.EventHandler(this.menuItem_Click);
            this.menuItemHelp.MenuItems.Add(menuItem);
            // The About command receives this form as its parameter.
            tag = new TagItem(Constants.Command.ShowAbout, this);
            controlName = _globalizator.GetString(Constants.RES_KEY_MENU_HELP_ABOUT);
            menuItem = new TagedMenuItem(tag, controlName);
            menuItem.Click += new System.EventHandler(this.menuItem_Click);
            this.menuItemHelp.MenuItems.Add(menuItem);
            #endregion
            #region File menu
            // Save and Upload start with null parameters; the click handler replaces them with
            // _storage.
            tag = new TagItem(Constants.Command.Save, null);
            controlName = _globalizator.GetString(Constants.RES_KEY_MENU_FILE_SAVE);
            menuItem = new TagedMenuItem(tag, controlName);
            menuItem.Click += new System.EventHandler(this.menuItem_Click);
            this.menuItemFile.MenuItems.Add(menuItem);
            tag = new TagItem(Constants.Command.StartFtpUpload, null);
            controlName = _globalizator.GetString(Constants.RES_KEY_MENU_FILE_UPLOAD);
            menuItem = new TagedMenuItem(tag, controlName);
            menuItem.Click += new System.EventHandler(this.menuItem_Click);
            this.menuItemFile.MenuItems.Add(menuItem);
            tag = new TagItem(Constants.Command.Exit, null);
            controlName = _globalizator.GetString(Constants.RES_KEY_MENU_FILE_EXIT);
            menuItem = new TagedMenuItem(tag, controlName);
            menuItem.Click += new System.EventHandler(this.menuItem_Click);
            this.menuItemFile.MenuItems.Add(menuItem);
            #endregion
            #region Crawler menu
            // Added first, so Start sits at the top of the Crawler menu above Stop.
            InitStartCrawlerMenuItem();
            tag = new TagItem(Constants.Command.StopCrawler, null);
            controlName = _globalizator.GetString(Constants.RES_KEY_MENU_LINKS_STOP);
            menuItem = new TagedMenuItem(tag, controlName);
            menuItem.Click += new System.EventHandler(this.menuItem_Click);
            this.menuItemLinks.MenuItems.Add(menuItem);
            // Stop stays disabled until OnStartCrawler enables it.
            menuItem.Enabled = false;
            tag = new TagItem(Constants.Command.ClearLinks, null);
            controlName = _globalizator.GetString(Constants.RES_KEY_MENU_LINKS_CLEAR);
            menuItem = new TagedMenuItem(tag, controlName);
            menuItem.Click += new System.EventHandler(this.menuItem_Click);
            this.menuItemLinks.MenuItems.Add(menuItem);
            tag = new TagItem(Constants.Command.ViewLink, null);
            controlName = _globalizator.GetString(Constants.RES_KEY_MENU_LINKS_VIEW);
            menuItem = new TagedMenuItem(tag, controlName);
            menuItem.Click += new System.EventHandler(this.menuItem_Click);
            this.menuItemLinks.MenuItems.Add(menuItem);
            tag = new TagItem(Constants.Command.AddLink, null);
            controlName = _globalizator.GetString(Constants.RES_KEY_MENU_LINKS_ADD);
            menuItem = new TagedMenuItem(tag, controlName);
            menuItem.Click += new System.EventHandler(this.menuItem_Click);
            this.menuItemLinks.MenuItems.Add(menuItem);
            tag = new TagItem(Constants.Command.EditLink, null);
            controlName = _globalizator.GetString(Constants.RES_KEY_MENU_LINKS_EDIT);
            menuItem = new TagedMenuItem(tag, controlName);
            menuItem.Click += new System.EventHandler(this.menuItem_Click);
            this.menuItemLinks.MenuItems.Add(menuItem);
            tag = new TagItem(Constants.Command.DeleteLink, null);
            controlName = _globalizator.GetString(Constants.RES_KEY_MENU_LINKS_DELETE);
            menuItem = new TagedMenuItem(tag, controlName);
            menuItem.Click += new System.EventHandler(this.menuItem_Click);
            this.menuItemLinks.MenuItems.Add(menuItem);
            #endregion
        }

        private void InitStartCrawlerMenuItem()
        {
            TagItem tag = null;
            TagedMenuItem menuItem = null;

            tag = new TagItem(Constants.Command.StartCrawler, null);
            string controlName = _globalizator.GetString(Constants.RES_KEY_MENU_LINKS_START);
            menuItem = new TagedMenuItem(tag, controlName);
            menuItem.Click += new System.EventHandler(this.menuItem_Click);
            this.menuItemLinks.MenuItems.Add(menuItem);
        }
        /// <summary>
        /// Save validation is delegated entirely to the sitemap user control.
        /// </summary>
        private bool ValidateOnSave()
        {
            return userControlSitemap.ValidateControlData();
        }

        /// <summary>
        /// Each check uses &amp;= so all of them run and every invalid field gets marked, rather
        /// than stopping at the first failure.
        /// </summary>
        private bool ValidateOnUpload()
        {
            bool retVal = true;
            _validator.ClearErrors(this.txtFtpHost);
            // Requires one or more labels of word characters or hyphens, each ending with a dot,
            // optionally followed by a path that starts with a slash.
            string ftpHostRE = "([\\w-]+\\.)+(/[\\w- ./]*)?"; 
            retVal &= _validator.IsValidByRegExp(this.txtFtpHost, ftpHostRE, "Invalid Ftp Host");
            retVal &= _validator.IsNotEmptyString(this.txtUserName, "Invalid user name");
            retVal &= _validator.IsNotEmptyString(this.txtPassword, "Invalid password");
            retVal &= _validator.IsNotEmptyString(this.txtUploadDirectory, "Invalid upload directory");
            retVal &= _validator.IsNotEmptyString(this.txtFtpFilename, "Invalid file name");
            return retVal;
        }

        private void SetMenuVisibility() 
        {
            // The Crawler menu is visible only while the Links tab is selected.
            if (tabControl.SelectedTab == tabPage2)
                menuItemLinks.Visible = true;
            else
                menuItemLinks.Visible = false;
        }

        private void SetBindings()
        {
            // Binds to the first sitemap item only, so SitemapItems must hold at least one entry
            // or the index throws.
            userControlSitemap.TextUrl.DataBindings.Add("Text", _storage.SitemapItems[0], "Url");
            userControlSitemap.ComboPriority.DataBindings.Add("SelectedItem", _storage.SitemapItems[0], "Priority");
            userControlSitemap.ComboChangeFrequency.DataBindings.Add("SelectedItem", _storage.SitemapItems[0], "ChangeFrequency");
            userControlSitemap.DateTimePickerLastModification.DataBindings.Add("Value", _storage.SitemapItems[0], "LastModifcation");

            // Binding Checked can raise CheckedChanged, which reruns ReloadFtpSettings against the
            // loaded value.
            this.checkBoxEnableFtp.DataBindings.Add("Checked", _storage, "EnableFtp");
            this.checkBoxCompress.DataBindings.Add("Checked", _storage, "EnableGzip");

            this.txtFtpHost.DataBindings.Add("Text", _storage.FtpItem, "Host");
            this.txtUserName.DataBindings.Add("Text", _storage.FtpItem, "LoginName");
            this.txtPassword.DataBindings.Add("Text", _storage.FtpItem, "Password");
            this.txtUploadDirectory.DataBindings.Add("Text", _storage.FtpItem, "Directory");
            this.txtFtpFilename.DataBindings.Add("Text", _storage.FtpItem, "FileName");

            // Restores the geometry that MainForm_Closing stored.
            this.Location = new Point(_storage.FormX, _storage.FormY);
            this.Width = _storage.FormWidth;
            this.Height = _storage.FormHeight;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.menuItemFile = new System.Windows.Forms.MenuItem();
            this.menuItemLinks = new System.Windows.Forms.MenuItem();
            this.menuItemHelp = new System.Windows.Forms.MenuItem();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.panelMain = new System.Windows.Forms.Panel();
            this.userControlSitemap = new Dordetro.SitemapGen.UserControlSitemap();
            this.checkBoxEnableFtp = new System.Windows.Forms.CheckBox();
            this.checkBoxCompress = new System.Windows.Forms.CheckBox();
            this.groupBoxFtp = new System.Windows.Forms.GroupBox();
            this.txtFtpFilename = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtUploadDirectory = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtFtpHost = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.tabControl.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.groupBoxFtp.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemFile,
            this.menuItemLinks,
            this.menuItemHelp});
            // 
            // menuItemFile
            // 
            this.menuItemFile.Index = 0;
            this.menuItemFile.Text = "File";
            // 
            // menuItemLinks
            // 
            this.menuItemLinks.Index = 1;
            this.menuItemLinks.Text = "Crawler";
            // 
            // menuItemHelp
            // 
            this.menuItemHelp.Index = 2;
            this.menuItemHelp.Text = "Help";
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPage1);
            this.tabControl.Controls.Add(this.tabPage2);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.HotTrack = true;
            this.tabControl.ImageList = this.imageList;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(432, 449);
            this.tabControl.TabIndex = 2;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.panelMain);
            this.tabPage1.ImageIndex = 1;
            this.tabPage1.Location = new System.Drawing.Point(4, 23);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(424, 422);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Main";
            // 
            // panelMain
            // 
            this.panelMain.AutoScroll = true;
            this.panelMain.Controls.Add(this.userControlSitemap);
            this.panelMain.Controls.Add(this.checkBoxEnableFtp);
            this.panelMain.Controls.Add(this.checkBoxCompress);
            this.panelMain.Controls.Add(this.groupBoxFtp);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(424, 422);
            this.panelMain.TabIndex = 3;
            // 
            // userControlSitemap
            // 
            this.userControlSitemap.Dock = System.Windows.Forms.DockStyle.Top;
            this.userControlSitemap.Location = new System.Drawing.Point(0, 0);
            this.userControlSitemap.Name = "userControlSitemap";
            this.userControlSitemap.Size = new System.Drawing.Size(424, 136);
            this.userControlSitemap.TabIndex = 0;
            this.userControlSitemap.ComboChangeFrequency.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.userControlSitemap.ComboChangeFrequency.Location = new System.Drawing.Point(136, 48);
            this.userControlSitemap.ComboChangeFrequency.Name = "cmbChangeFreq";
            this.userControlSitemap.ComboChangeFrequency.Size = new System.Drawing.Size(121, 21);
            this.userControlSitemap.ComboChangeFrequency.TabIndex = 13;
            this.userControlSitemap.ComboPriority.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.userControlSitemap.ComboPriority.Location = new System.Drawing.Point(136, 112);
            this.userControlSitemap.ComboPriority.Name = "cmbPriority";
            this.userControlSitemap.ComboPriority.Size = new System.Drawing.Size(121, 21);
            this.userControlSitemap.ComboPriority.TabIndex = 15;
            this.userControlSitemap.Controls.Add(this.userControlSitemap.ComboPriority);
            this.userControlSitemap.Controls.Add(this.userControlSitemap.ComboChangeFrequency);
            this.userControlSitemap.Controls.Add(this.userControlSitemap.DateTimePickerLastModification);
            this.userControlSitemap.Controls.Add(this.userControlSitemap.TextUrl);
            this.userControlSitemap.DateTimePickerLastModification.Location = new System.Drawing.Point(136, 80);
            this.userControlSitemap.DateTimePickerLastModification.Name = "dateTimePickerLastMod";
            this.userControlSitemap.DateTimePickerLastModification.Size = new System.Drawing.Size(240, 20);
            this.userControlSitemap.DateTimePickerLastModification.TabIndex = 11;
            this.userControlSitemap.TextUrl.Location = new System.Drawing.Point(136, 16);
            this.userControlSitemap.TextUrl.MaxLength = 2048;
            this.userControlSitemap.TextUrl.Name = "txtUrl";
            this.userControlSitemap.TextUrl.Size = new System.Drawing.Size(240, 20);
            this.userControlSitemap.TextUrl.TabIndex = 9;
            // 
            // checkBoxEnableFtp
            // 
            this.checkBoxEnableFtp.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxEnableFtp.Location = new System.Drawing.Point(16, 176);
            this.checkBoxEnableFtp.Name = "checkBoxEnableFtp";
            this.checkBoxEnableFtp.Size = new System.Drawing.Size(136, 24);
            this.checkBoxEnableFtp.TabIndex = 2;
            this.checkBoxEnableFtp.Text = "Upload by FTP";
            this.checkBoxEnableFtp.CheckedChanged += new System.EventHandler(this.checkBoxEnableFtp_CheckedChanged);
            // 
            // checkBoxCompress
            // 
            this.checkBoxCompress.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxCompress.Location = new System.Drawing.Point(16, 144);
            this.checkBoxCompress.Name = "checkBoxCompress";
            this.checkBoxCompress.Size = new System.Drawing.Size(136, 24);
            this.checkBoxCompress.TabIndex = 1;
            this.checkBoxCompress.Text = "Compress";
            this.checkBoxCompress.CheckedChanged += new System.EventHandler(this.checkBoxCompress_CheckedChanged);
            // 
            // groupBoxFtp
            // 
            this.groupBoxFtp.Controls.Add(this.txtFtpFilename);
            this.groupBoxFtp.Controls.Add(this.label9);
            this.groupBoxFtp.Controls.Add(this.txtUploadDirectory);
            this.groupBoxFtp.Controls.Add(this.label8);
            this.groupBoxFtp.Controls.Add(this.txtPassword);
            this.groupBoxFtp.Controls.Add(this.label7);
            this.groupBoxFtp.Controls.Add(this.txtUserName);
            this.groupBoxFtp.Controls.Add(this.label6);
            this.groupBoxFtp.Controls.Add(this.txtFtpHost);
            this.groupBoxFtp.Controls.Add(this.label5);
            this.groupBoxFtp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupBoxFtp.Location = new System.Drawing.Point(8, 208);
            this.groupBoxFtp.Name = "groupBoxFtp";
            this.groupBoxFtp.Size = new System.Drawing.Size(400, 208);
            this.groupBoxFtp.TabIndex = 8;
            this.groupBoxFtp.TabStop = false;
            this.groupBoxFtp.Text = "Ftp";
            // 
            // txtFtpFilename
            // 
            this.txtFtpFilename.Location = new System.Drawing.Point(128, 168);
            this.txtFtpFilename.MaxLength = 50;
            this.txtFtpFilename.Name = "txtFtpFilename";
            this.txtFtpFilename.Size = new System.Drawing.Size(240, 20);
            this.txtFtpFilename.TabIndex = 4;
            this.txtFtpFilename.Text = "";
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(16, 168);
            this.label9.Name = "label9";
            this.label9.TabIndex = 10;
            this.label9.Text = "File Name:";
            // 
            // txtUploadDirectory
            // 
            this.txtUploadDirectory.Location = new System.Drawing.Point(128, 134);
            this.txtUploadDirectory.MaxLength = 250;
            this.txtUploadDirectory.Name = "txtUploadDirectory";
            this.txtUploadDirectory.Size = new System.Drawing.Size(240, 20);
            this.txtUploadDirectory.TabIndex = 3;
            this.txtUploadDirectory.Text = "";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(16, 134);
            this.label8.Name = "label8";
            this.label8.TabIndex = 8;
            this.label8.Text = "Directory:";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(128, 100);
            this.txtPassword.MaxLength = 50;
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(240, 20);
            this.txtPassword.TabIndex = 2;
            this.txtPassword.Text = "";
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(16, 100);
            this.label7.Name = "label7";
            this.label7.TabIndex = 6;
            this.label7.Text = "Password:";
            // 
            // txtUserName
            // 
            this.txtUserName.Location = new System.Drawing.Point(128, 66);
            this.txtUserName.MaxLength = 50;
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(240, 20);
            this.txtUserName.TabIndex = 1;
            this.txtUserName.Text = "";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(16, 66);
            this.label6.Name = "label6";
            this.label6.TabIndex = 4;
            this.label6.Text = "Username:";
            // 
            // txtFtpHost
            // 
            this.txtFtpHost.Location = new System.Drawing.Point(128, 32);
            this.txtFtpHost.MaxLength = 250;
            this.txtFtpHost.Name = "txtFtpHost";
            this.txtFtpHost.Size = new System.Drawing.Size(240, 20);
            this.txtFtpHost.TabIndex = 0;
            this.txtFtpHost.Text = "";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(16, 32);
            this.label5.Name = "label5";
            this.label5.TabIndex = 2;
            this.label5.Text = "Host:";
            // 
            // tabPage2
            // 
            this.tabPage2.ImageIndex = 0;
            this.tabPage2.Location = new System.Drawing.Point(4, 23);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(424, 422);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Links";
            // 
            // imageList
            // 
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // MainForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(432, 449);
            this.Controls.Add(this.tabControl);
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Menu = this.mainMenu;
            this.Name = "MainForm";
            this.Text = "Form1";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.tabControl.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.panelMain.ResumeLayout(false);
            this.groupBoxFtp.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main() 
        {
            // Runs the message loop on this form; construction builds the menus, and Load then
            // attaches the storage.
            Application.Run(new MainForm());
        }

        /// <summary>
        /// With FTP checked, the FTP group and Upload are enabled and Save is disabled; unchecked
        /// reverses all three. Items are located by localized caption, so captions must match what
        /// InitMenus assigned.
        /// </summary>
        private void ReloadFtpSettings()
        {
            string controlName = _globalizator.GetString(Constants.RES_KEY_MENU_FILE_SAVE);
            MenuItem saveMenuItem = FormUtils.GetMenuItem(controlName, menuItemFile);
            controlName = _globalizator.GetString(Constants.RES_KEY_MENU_FILE_UPLOAD);
            MenuItem uploadMenuItem = FormUtils.GetMenuItem(controlName, menuItemFile);
            if (checkBoxEnableFtp.Checked)
            {
                groupBoxFtp.Enabled = true;
                saveMenuItem.Enabled = false;
                uploadMenuItem.Enabled = true;
            }
            else
            {
                groupBoxFtp.Enabled = false;
                saveMenuItem.Enabled = true;
                uploadMenuItem.Enabled = false;
            }
        }

        private void OnStartCrawler()
        {
            // The Stop item is identified by its localized caption. Every other Crawler item is
            // disabled.
            string menuTipName = _globalizator.GetString(Constants.RES_KEY_MENU_LINKS_STOP);

            foreach (MenuItem menuItem in this.menuItemLinks.MenuItems)
                if (menuItem.Text == menuTipName)
                    menuItem.Enabled = true;
                else
                    menuItem.Enabled = false;

            // The File menu and the Main tab are locked so storage settings cannot be edited or
            // saved during a crawl.
            menuItemFile.Enabled = false;
            tabPage1.Enabled = false;
        }

        /// <summary>
        /// Exact inverse of OnStartCrawler. It is also passed to the StartCrawler command as a
        /// callback, so it can restore the menus when the crawl ends.
        /// </summary>
        private void OnStopCrawler()
        {
            string menuTipName = _globalizator.GetString(Constants.RES_KEY_MENU_LINKS_STOP);

            foreach (MenuItem menuItem in this.menuItemLinks.MenuItems)
                if (menuItem.Text == menuTipName)
                    menuItem.Enabled = false;
                else
                    menuItem.Enabled = true;

            menuItemFile.Enabled = true;
            tabPage1.Enabled = true;
        }

        private string[] GetSelectedUrls()
        {
            // Maps selected grid row handles to their SitemapItem URLs. For example, selected rows
            // {2, 5} give a two-element array of those rows' URLs; a null selection gives an empty
            // array.
            int[] selectedRows = _crawlerForm.GridView.GetSelectedRows();
            string[] urls = (selectedRows!= null)? new string[selectedRows.Length] : new string[0];
            if (selectedRows != null)
                for (int i=0; i<selectedRows.Length; i++)
                {
                    SitemapItem item = (SitemapItem)_crawlerForm.GridView.GetRow(selectedRows[i]);
                    urls[i] = item.Url;
                }
            return urls;
        }

        /*
         * Event handlers
         */
        private void menuItem_Click(object sender, System.EventArgs e)
        {
            // Moving focus and ending the current edit push pending typed values into the bound
            // storage before any command reads it.
            this.tabPage1.Focus();
            DataUtils.EndCurrentEdit(this.tabPage1.Controls);

            TagedMenuItem menu = sender as TagedMenuItem;
            if (menu != null)
            {
                TagItem tag = menu.Tag as TagItem;
                if (tag != null)
                {
                    bool retVal = true;
                    // Each click overwrites the tag's parameter with current objects, so commands
                    // always receive the live storage and crawler form.
                    switch (tag.Command)
                    {
                        case Constants.Command.Save:
                            // Only Save and StartFtpUpload can set retVal to false and cancel the
                            // dispatch.
                            retVal = ValidateOnSave();
                            tag.Parameter = _storage;
                            break;
                        case Constants.Command.StopCrawler:
                            // Menus are restored at once, before the Stop command is dispatched.
                            OnStopCrawler();
                            break;
                        case Constants.Command.StartCrawler:
                            // Menus are locked before dispatch. The parameter array is storage,
                            // crawler form and the stop callback, in that order.
                            OnStartCrawler();
                            tag.Parameter = new object[]{_storage, 
                                                            _crawlerForm, 
                                                            new Helpers.ActionHandler(OnStopCrawler)};
                            break;
                        case Constants.Command.StopFtpUpload:
                            // Sends the tag's existing parameter unchanged.
                            break;
                        case Constants.Command.StartFtpUpload:
                            retVal = ValidateOnUpload();
                            tag.Parameter = _storage;
                            break;
                        case Constants.Command.ClearLinks:
                            // Clearing receives the storage and the crawler form so both data and
                            // grid can be affected.
                            tag.Parameter = new object[] { _storage, _crawlerForm };
                            break;
                        case Constants.Command.AddLink:
                        case Constants.Command.DeleteLink:
                        case Constants.Command.EditLink:
                        case Constants.Command.ViewLink:
                            // Link commands get the selected URLs, which may be an empty array
                            // when nothing is selected.
                            string[] selectedUrls = GetSelectedUrls();
                            tag.Parameter = new object[] { _storage,
                                                                    selectedUrls, 
                                                                    _crawlerForm };
                            break;
                    }
                    if (!retVal)
                        return;
                    // Routing depends on the enum member name. StopCrawler starts with "Stop" and
                    // goes to Stop, while Save, ClearLinks or StartCrawler go to Start, so
                    // renaming a member changes its route.
                    string command = System.Enum.GetName(typeof(Constants.Command), tag.Command);
                    if (command.StartsWith("Stop"))
                        Dordetro.SitemapGen.Command.Proccessor.Instance.Stop(tag.Command, tag.Parameter);
                    else
                        Dordetro.SitemapGen.Command.Proccessor.Instance.Start(tag.Command, tag.Parameter);
                }
                else
                    throw new LoggedException(typeof(MainForm), "Tag property doesn't exists");
            }
            else
                throw new LoggedException(typeof(MainForm), "Can't proccess non TagedMenuItem");
        }

        private void MainForm_Load(object sender, System.EventArgs e)
        {
            // On first run, a storage with one sitemap item is created and written, which gives
            // SetBindings its required first entry.
            if (!File.Exists(_StorageFileName))
            {
                _storage = new Data.Storage();
                SitemapItem item = new SitemapItem();
                item.Url = "http://google.com";
                _storage.SitemapItems.Add(item);
                Data.Storage.Save(_StorageFileName, _storage);
            }
            // Always reloads from the file, so both first-run and later starts use the object that
            // Load returns.
            _storage = Data.Storage.Load(_StorageFileName);

            SetBindings();

            // The crawler form needs the loaded storage, so it is created after Load and then
            // embedded in the Links tab.
            _crawlerForm = new CrawlerForm(_storage);
            InitCrawlerForm();
        }

        private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Records the current position and size and writes the whole storage, including any
            // bound edits, on every close.
            _storage.FormX = this.Location.X;
            _storage.FormY = this.Location.Y;
            _storage.FormWidth = this.Width;
            _storage.FormHeight = this.Height;
            Data.Storage.Save(_StorageFileName, _storage);
        }

        private void tabControl_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            SetMenuVisibility();
            // Refreshes the crawler grid whenever the tab changes.
            _crawlerForm.SafeRefreshData();
        }

        private void checkBoxEnableFtp_CheckedChanged(object sender, System.EventArgs e)
        {
            // Also fires when data binding sets the checkbox, which keeps the menu and group state
            // in step with the loaded storage.
            ReloadFtpSettings();
        }

        private void checkBoxCompress_CheckedChanged(object sender, System.EventArgs e)
        {
        }
    }
}
