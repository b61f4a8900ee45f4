/*
 * Command that ends the application through Application.Exit when started; it ignores its
 * arguments, and both methods return null.
 */
using System.Windows.Forms;

namespace Dordetro.SitemapGen.Command
{
	/// <summary>
	/// Summary description for ExitCommand.
	/// </summary>
	public class ExitCommand : ICommand
	{
		public ExitCommand()
		{
		}
		#region ICommand Members

		public object Start(Constants.Command command, object parameter)
		{
            Application.Exit();
			return null;
		}

		public object Stop()
		{
			return null;
		}

		#endregion
	}
}
