/*
 * Pairs a command value with an argument object, in the same shape as the arguments to
 * Proccessor.Start.
 */
namespace Dordetro.SitemapGen
{
    public class TagItem
    {
        #region Private member

        private Constants.Command _Command;
        private object _Parameter;

        #endregion

        #region constructor

        /// <summary>
        /// Both values are stored as given. The argument may be null, and both properties can be
        /// replaced later.
        /// </summary>
        public TagItem(Constants.Command command, object parameter)
        {
            this._Command = command;
            this._Parameter = parameter;
        }

        #endregion

        #region Public property

        public Constants.Command Command
        {
            get
            {
                return this._Command;
            }
            set
            {
                this._Command = value;
            }
        }

        public object Parameter
        {
            get
            {
                return this._Parameter;
            }
            set
            {
                this._Parameter = value;
            }
        }

        #endregion
    }
}
