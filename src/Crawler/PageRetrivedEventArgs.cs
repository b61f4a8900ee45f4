/*
 * Carries a retrieved page's address, last-modified time and HTTP status from the crawler to
 * PageRetrived handlers; the constructor sets all three, and they are read-only afterwards.
 */
using System;
using System.Net;

namespace Dordetro.SitemapGen.Crawler
{
	public class PageRetrivedEventArgs : EventArgs
	{
		String _PageAddress;
		DateTime _LastModified = DateTime.MinValue;
		HttpStatusCode _StatusCode = (HttpStatusCode)(-1);


		public PageRetrivedEventArgs( String pageAddress, DateTime lastModified, HttpStatusCode statusCode)
		{
			_PageAddress = pageAddress;
			_LastModified = lastModified;
			_StatusCode = statusCode;
		}

		public string PageAddress
		{
			get { return _PageAddress; }
		}

		public DateTime LastModified
		{
			get { return _LastModified; }
		}

		public HttpStatusCode StatusCode
		{
			get { return _StatusCode; }
		}
	}
}
