/*
 * Application-wide constants: file names and defaults for sitemap entries, resource keys for the
 * main-menu texts, format strings, and the ChangeFreq and Command enumerations.
 */
using System;

namespace Dordetro.SitemapGen
{
	public class Constants
	{
		// Constants
		public const string STORAGE_FILENAME = "SitemapGen.data";
        public const string DEFAULT_PRIORITY = "0.5";
        /// <summary>
        /// This is computed from the enum at run time, so it must be static readonly rather than
        /// const; it yields "hourly".
        /// </summary>
        public static readonly string DEFAULT_CHANGE_FREQ = Enum.GetName(typeof(ChangeFreq), ChangeFreq.hourly);
        public const string XML_FILENAME = "sitemap.xml";
        public const string GZ_FILENAME = "sitemap.gz";

        // MainForm constants

        public const string RES_KEY_MENU_FILE = "menuFile";
        public const string RES_KEY_MENU_LINKS = "menuLinks";
        public const string RES_KEY_MENU_HELP = "menuHelp";

        public const string RES_KEY_MENU_FILE_NEW    = "menuFileNew";
        public const string RES_KEY_MENU_FILE_SAVE   = "menuFileSave";
        public const string RES_KEY_MENU_FILE_UPLOAD = "menuFileUpload";
        public const string RES_KEY_MENU_FILE_EXIT   = "menuFileExit";

        public const string RES_KEY_MENU_HELP_ABOUT  = "menuHelpAbout";
        public const string RES_KEY_MENU_HELP_WEB    = "menuHelpWebPage";

        public const string RES_KEY_MENU_LINKS_START = "menuLinksStart";
        public const string RES_KEY_MENU_LINKS_STOP  = "menuLinksStop";
        public const string RES_KEY_MENU_LINKS_ADD   = "menuLinksAdd";
        public const string RES_KEY_MENU_LINKS_EDIT  = "menuLinksEdit";
        public const string RES_KEY_MENU_LINKS_DELETE = "menuLinksDelete";
        public const string RES_KEY_MENU_LINKS_VIEW  = "menuLinksView";
        public const string RES_KEY_MENU_LINKS_CLEAR = "menuLinksClear";

        public const string DATE_TIME_FORMAT = "yyyy-MM-dd";
        /// <summary>
        /// Has four placeholders, matching the four dot-separated parts that
        /// Helpers.GetVersionString splits from the product version.
        /// </summary>
        public const string VERSION_FORMAT   = "{0}.{1}.{2}.{3}";
        public const string HOME_PAGE        = @"http://www.vendor-site.example/SitemapGenerator";

        /// <summary>
        /// The member names are the exact strings offered in the change-frequency list, because
        /// Helpers.GreateChangeFreqValues returns Enum.GetNames; renaming or reordering a member
        /// changes that list.
        /// </summary>
        public enum ChangeFreq {
            always,
            hourly,
            daily,
            weekly,
            monthly,
            yearly,
            never
        }

        /// <summary>
        /// Empty is pinned to 0, so a default-initialized value means no command. The remaining
        /// members number on in declaration order, so inserting one renumbers every member after
        /// it.
        /// </summary>
        public enum Command {
            Empty = 0,
            ShowAbout,
            New,
            Exit,
            Save,
            StartCrawler,
            StopCrawler,
            StartFtpUpload,
            StopFtpUpload,
            AddLink,
            DeleteLink,
            EditLink,
            ViewLink,
            ClearLinks,
            OpenWebPage
        }
    }
}
