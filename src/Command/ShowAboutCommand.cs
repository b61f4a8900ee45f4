
/*
 * Shows the about box modally and disposes it once it is closed; the command and parameter are
 * ignored and Stop does nothing.
 */
namespace Dordetro.SitemapGen.Command
{
    public class ShowAboutCommand : ICommand
    {
        public ShowAboutCommand()
        {
        }

        public object Start(Constants.Command command, object parameter)
        {
            AboutForm aboutForm = new AboutForm();
            aboutForm.ShowDialog();
            aboutForm.Dispose();
            return null;
        }

        public object Stop()
        {
            return null;
        }
    }
}
