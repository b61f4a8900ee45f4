using System.Windows.Forms;

namespace Dordetro.Common.Data
{
    public class DataUtils
    {
        /// <summary>
        /// Writes the values of every bound control in the collection, and of their children, to
        /// their data sources.
        /// </summary>
        public static void EndCurrentEdit(Control.ControlCollection controls)
        {
            foreach (Control control in controls)
            {
                foreach (Binding binding in control.DataBindings)
                    binding.WriteValue();
                EndCurrentEdit(control.Controls);
            }
        }
    }
}
