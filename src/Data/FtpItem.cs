/*
 * Serializable holder for one upload target: host, login, password, directory and file name, each
 * a plain read/write string.
 */
using System;

namespace Dordetro.SitemapGen.Data
{
	/// <summary>
	/// Summary description for FtpItem.
	/// </summary>
	[Serializable]
	public class FtpItem
	{
		/// <summary>
		/// Every field starts as an empty string rather than null, so a new item reads back empty
		/// values until they are set.
		/// </summary>
		private string _Host = string.Empty;
		private string _LoginName = string.Empty;
		private string _Password = string.Empty;
		private string _Directory = string.Empty;
        private string _FileName = string.Empty;

		public FtpItem()
		{
		}

		public string Host
		{
			get { return _Host; }
			set { _Host = value; }
		}

		public string LoginName
		{
			get { return _LoginName; }
			set { _LoginName = value; }
		}

		public string Password
		{
			get { return _Password; }
			set { _Password = value; }
		}

		public string Directory
		{
			get { return _Directory; }
			set { _Directory = value; }
		}

        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }
	}
}
