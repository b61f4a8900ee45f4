/*
 * Event data carrying one Constants.Command value, fixed at construction and read-only afterwards,
 * so a handler can tell which command was raised.
 */
using System;

namespace Dordetro.SitemapGen.Command
{
	/// <summary>
	/// Summary description for CommandEventArgs.
	/// </summary>
	public class CommandEventArgs : EventArgs
	{
		private readonly Constants.Command  _CommandType;
        
		public CommandEventArgs(Constants.Command command)
		{
            _CommandType = command;
		}
		 
		public Constants.Command CommandType
		{
            get { return _CommandType; }
		}
	}
}
