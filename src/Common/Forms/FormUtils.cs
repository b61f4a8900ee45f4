using System.ComponentModel;
using System.Windows.Forms;

namespace Dordetro.Common.Forms
{
    public class FormUtils
    {
        /// <summary>
        /// True while a designer hosts the controls.
        /// </summary>
        public static bool DesignMode
        {
            get { return LicenseManager.UsageMode == LicenseUsageMode.Designtime; }
        }

        /// <summary>
        /// The child of parent whose caption is text, or null.
        /// </summary>
        public static MenuItem GetMenuItem(string text, MenuItem parent)
        {
            foreach (MenuItem item in parent.MenuItems)
                if (item.Text == text)
                    return item;
            return null;
        }
    }
}
