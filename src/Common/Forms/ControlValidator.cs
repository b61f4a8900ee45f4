using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Dordetro.Common.Forms
{
    /// <summary>
    /// Checks the text of controls. A failed check marks the control with its message through an
    /// ErrorProvider and returns false; a passed check removes the control's mark.
    /// </summary>
    public class ControlValidator
    {
        private static ControlValidator _Instance = new ControlValidator();

        internal ErrorProvider _ErrorProvider = new ErrorProvider();

        private ControlValidator()
        {
        }

        public static ControlValidator Instance
        {
            get { return _Instance; }
        }

        public void ClearErrors(Control control)
        {
            _ErrorProvider.SetError(control, string.Empty);
        }

        /// <summary>
        /// The pattern may match anywhere in the text.
        /// </summary>
        public bool IsValidByRegExp(Control control, string pattern, string message)
        {
            return IsCustomError(Regex.IsMatch(control.Text, pattern), control, message);
        }

        public bool IsNotEmptyString(Control control, string message)
        {
            return IsCustomError(control.Text.Length > 0, control, message);
        }

        /// <summary>
        /// Marks the control with the message when isValid is false.
        /// </summary>
        public bool IsCustomError(bool isValid, Control control, string message)
        {
            _ErrorProvider.SetError(control, isValid ? string.Empty : message);
            return isValid;
        }
    }
}
