using System.Windows.Forms;
using System.Diagnostics;

namespace Dordetro.SitemapGen.Command
{
	/// <summary>
	/// Summary description for OpenWebPageCommand.
	/// </summary>
	public class OpenWebPageCommand : ICommand
	{
		public OpenWebPageCommand()
		{
		}
		#region ICommand Members

		/// <summary>
		/// Starts the shell on the parameter, so the default browser opens it; a non-string or null
		/// parameter does nothing and returns null.
		/// </summary>
		public object Start(Constants.Command command, object parameter)
		{
			string url = parameter as string;
			// Mono's shell execute does not hand a URL on to xdg-open, so on Unix it is called here.
			if (url != null && System.Environment.OSVersion.Platform == System.PlatformID.Unix)
				Process.Start("xdg-open", url);
			else if (url != null)
				Process.Start(url);
			return null;
		}

		public object Stop()
		{
			return null;
		}

		#endregion
	}
}
