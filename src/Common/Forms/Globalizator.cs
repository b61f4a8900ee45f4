using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace Dordetro.Common.Forms
{
    /// <summary>
    /// Reads the strings of a resource for the current UI culture and gives controls their help
    /// texts.
    /// </summary>
    public class Globalizator
    {
        private HelpProvider _HelpProvider;
        private ResourceManager _ResourceManager;

        public Globalizator(HelpProvider helpProvider, string baseName, Assembly assembly)
        {
            _HelpProvider = helpProvider;
            _ResourceManager = new ResourceManager(baseName, assembly);
        }

        public string GetString(string key)
        {
            return _ResourceManager.GetString(key);
        }

        public void SetHelpString(Control control, string key)
        {
            _HelpProvider.SetHelpString(control, GetString(key));
            _HelpProvider.SetShowHelp(control, true);
        }
    }
}
