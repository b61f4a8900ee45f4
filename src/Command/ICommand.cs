/*
 * Declares a start/stop contract whose Start takes a command and a parameter.
 */
using Dordetro.SitemapGen;

namespace Dordetro.SitemapGen.Command
{
	public interface ICommand
	{
		object Start(Constants.Command command, object parameter);
		object Stop();
	}
}
