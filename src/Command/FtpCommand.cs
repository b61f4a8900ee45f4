/*
 * Opens the FTP form modally when the parameter is a Storage; any other parameter does nothing,
 * and Stop has nothing to cancel.
 */
using Dordetro.Common.Diagnostics;
using Dordetro.SitemapGen.Data;

namespace Dordetro.SitemapGen.Command
{
    public class FtpCommand : ICommand
    {
        private LogWrapper _Log = new LogWrapper(typeof(FtpCommand));

        public FtpCommand()
        {
        }

        public object Start(Constants.Command command, object parameter)
        {
            Storage storage = parameter as Storage;
            if (storage != null) new FtpForm(storage).ShowDialog();
            return null;
        }

        public object Stop()
        {
            return null;
        }
    }
}
