/*
 * Static helpers that build the choice lists for sitemap priority and change frequency, and format
 * the product version.
 */
using System;
using System.Windows.Forms;

namespace Dordetro.SitemapGen
{
	/// <summary>
	/// Summary description for Helpers.
	/// </summary>
	public class Helpers
	{
		public Helpers()
		{
		}
		public delegate void ActionHandler();

        /// <summary>
        /// Gives eleven values from "0.0" to "1.0" in steps of 0.1.
        /// </summary>
        private const int PRIORITIES_COUNT = 11;

        public static string[] CreatePrioritiesValues() 
        {
            string[] values = new string[PRIORITIES_COUNT];

            // With i from 0 to 10 this gives "0.0", "0.1" … "1.0". The "0.0" format hides
            // floating-point error such as 0.1 * 3 = 0.30000000000000004. The decimal separator
            // follows the current culture.
            for (int i = 0; i < PRIORITIES_COUNT; i++)
                values[i] = string.Format("{0:0.0}", (0.1 * i));

            return values;
        }

        public static string[] GreateChangeFreqValues()
        {
            return Enum.GetNames(typeof(Constants.ChangeFreq));
        }

        public static string GetVersionString()
        {
            string version = Application.ProductVersion;

            // 1.0.4.0
            string[] values = version.Split('.');
            // A version that does not have exactly four parts is returned unchanged.
            if (values.Length == 4)
                version = string.Format(Constants.VERSION_FORMAT, values[0], values[1], values[2], values[3]);

            return version;
        }
	}
}
