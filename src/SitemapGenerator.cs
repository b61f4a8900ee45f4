/*
 * Writes the Storage's sitemap entries as an XML urlset file. The target file must already exist
 * when the generator is built. Save overwrites it in one pass and then logs how many entries were
 * written.
 */
using System;
using Dordetro.Common.Misc;
using System.IO;
using System.Xml;
using Dordetro.SitemapGen.Data;
using Dordetro.Common.Diagnostics;

namespace Dordetro.SitemapGen
{
	public class SitemapGenerator
	{
		private string _FileName;
		private Storage _storage;
		private LogWrapper _Log = new LogWrapper(typeof(SitemapGenerator));

		/// <summary>
		/// Path.GetTempFileName creates the file, so the FTP upload path passes this existence
		/// check.
		/// </summary>
		public SitemapGenerator(string fileName, Storage storage)
		{
			ArgumentValidation.CheckForNullReference(storage, "storage");
			if (!File.Exists(fileName))
				throw new LoggedException(typeof(SitemapGenerator));

			_FileName = fileName;
			_storage = storage;
		}

		
		/// <summary>
		/// Writes one url element per entry in list order. The finally block closes the writer even
		/// if writing fails, and logging runs only after a successful write.
		/// </summary>
		public void Save()
		{
			XmlTextWriter xtw = new XmlTextWriter(_FileName, System.Text.Encoding.UTF8);
			try
			{
				xtw.Formatting = Formatting.Indented;

				xtw.WriteStartDocument();
				xtw.WriteComment("Created by Dordetro.com Sitemap Generator");
				xtw.WriteStartElement("urlset");
			
				// A null prefix and namespace here make this the element's default namespace
				// declaration.
				xtw.WriteAttributeString("xmlns", null, null, "http://www.google.com/schemas/sitemap/0.84");


				foreach (SitemapItem sitemap in _storage.SitemapItems)
				{
					xtw.WriteStartElement("url");
					xtw.WriteElementString(@"loc", sitemap.Url);
					// Date text follows Constants.DATE_TIME_FORMAT, while change frequency and
					// priority are written as stored strings.
					xtw.WriteElementString(@"lastmod", sitemap.LastModifcation.ToString(Constants.DATE_TIME_FORMAT));
					xtw.WriteElementString(@"changefreq", sitemap.ChangeFrequency);
					xtw.WriteElementString(@"priority", sitemap.Priority);
					xtw.WriteEndElement();
				}
				xtw.WriteEndElement();
				xtw.Flush();
			}
			finally
			{
				xtw.Close();
			}

			if (_Log.IsInfoEnabled)
			{
				string message = String.Format("{0} sitemap entries writen to {1}", _storage.SitemapItems.Count, this._FileName);
				_Log.Info(message);
			}			
		}
	}
}
