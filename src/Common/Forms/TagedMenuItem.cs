using System.Windows.Forms;

namespace Dordetro.Common.Forms
{
    /// <summary>
    /// A menu item that carries an object in its Tag.
    /// </summary>
    public class TagedMenuItem : MenuItem
    {
        public TagedMenuItem(object tag, string text)
            : base(text)
        {
            this.Tag = tag;
        }
    }
}
