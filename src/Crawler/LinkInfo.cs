using System.Net;


namespace Dordetro.SitemapGen.Crawler
{
	/// <summary>
	/// Summary description for LinkInfo.
	/// </summary>
	public class LinkInfo
	{
		/// <summary>
		/// The path is fixed at construction; only the status can change later.
		/// </summary>
		string			linkPathValue;
		HttpStatusCode	statusCodeValue;

		/// <summary>
		/// Property to represent the LinkPath
		/// </summary>
		public string LinkPath
		{
			get
			{
				return linkPathValue;
			}
		}

		/// <summary>
		/// Property to represent the StatusCode
		/// </summary>
		public HttpStatusCode StatusCode
		{
			get
			{ 
				return statusCodeValue;
			}
			set 
			{
				this.statusCodeValue = value;
			}
		}

		/// <summary>
		/// Constructor to build the object
		/// </summary>
		/// <param name="path">Path of the link</param>
		/// <param name="status">Status of the link</param>
		public LinkInfo(string path, HttpStatusCode status)
		{
			linkPathValue = path;
			statusCodeValue = status;
		}
	}
}
