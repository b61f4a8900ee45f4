/*
 * Holds the application's persisted settings: FTP details, switches for FTP and gzip, the list of
 * sitemap entries and the window geometry. Load and Save write the whole object as one binary file
 * through Serializer. The string indexer finds an entry by URL.
 */
using System;
using Dordetro.Common.Serialization;
using Dordetro.Common.Misc;

namespace Dordetro.SitemapGen.Data
{
	[Serializable]
	public class Storage
	{
		private FtpItem _FtpItem = new FtpItem();
		/// <summary>
		/// These attributes only shape XML serialization. Load and Save take the binary path.
		/// </summary>
		[System.Xml.Serialization.XmlArrayAttribute("SitemapItems")]
		[System.Xml.Serialization.XmlArrayItemAttribute("SitemapItem", typeof(SitemapItem))]
		public System.Collections.ArrayList SitemapItems = new System.Collections.ArrayList();
		private bool _EnableFtp = false;
		private bool _EnableGzip = false;
		private int _FormX = 0;
		private int _FormY = 0;
		/// <summary>
		/// Default window size of 440 by 500 until a saved Storage supplies other values.
		/// </summary>
		private int _FormWidth = 440;
		private int _FormHeight = 500;

		public Storage()
		{
		}

		/// <summary>
		/// Throws through ArgumentValidation on an empty path before deserializing.
		/// </summary>
		public static Storage Load(string location)
		{
			ArgumentValidation.CheckForEmptyString(location, "location");
			return (Storage )Serializer.DeserializeFromBinary(typeof(Storage), location);
		}
		
		public static void Save(string location, Storage storage)
		{
			ArgumentValidation.CheckForEmptyString(location, "location");
			ArgumentValidation.CheckForNullReference(storage, "storage");

			Serializer.SerializeToBinary(storage, location);
		}

		public FtpItem FtpItem
		{
			get { return _FtpItem; }
			set { _FtpItem = value; }
		}
		
		public bool EnableFtp
		{
			get {return _EnableFtp; }
			set {_EnableFtp = value;}
		}
		
		public bool EnableGzip
		{
			get {return _EnableGzip; }
			set {_EnableGzip = value;}
		}

		/// <summary>
		/// Builds a probe SitemapItem carrying only the URL and relies on ArrayList.IndexOf, which
		/// matches by Equals. An unknown URL gives index -1, so both get and set throw
		/// ArgumentOutOfRangeException.
		/// </summary>
		public SitemapItem this[string	url]
		{
			get 
			{
				SitemapItem si = new SitemapItem();
				si.Url =url;
			
				int idx  =this.SitemapItems.IndexOf(si);
				return (SitemapItem) this.SitemapItems[idx];
			}
			set 
			{
				SitemapItem si = new SitemapItem();
				si.Url =url;
			
				int idx  =this.SitemapItems.IndexOf(si);
				this.SitemapItems[idx] = value;
			}
		}

		public int FormX
		{
			get { return _FormX; }
			set { _FormX = value; }
		}

		public int FormY
		{
			get { return _FormY; }
			set { _FormY = value; }
		}

		public int FormWidth
		{
			get { return _FormWidth; }
			set { _FormWidth = value; }
		}

		public int FormHeight
		{
			get { return _FormHeight; }
			set { _FormHeight = value; }
		}
	}

}
