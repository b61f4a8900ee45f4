using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Dordetro.Common.Diagnostics;

using System.ComponentModel;

namespace Dordetro.SitemapGen.Crawler
{
    /// <summary>
    /// Breadth-first crawler restricted to URLs containing the start host name, run on a background
    /// worker; events fire on the worker thread.
    /// </summary>
    public class Crawler
    {

        public delegate void CurrentPageEventHandler(object sender, CurrentPageEventArgs e);
        public delegate void PageFoundEventHandler(LinkInfo linkInfo);
        public delegate void PageRetrivedEventHandler(object sender, PageRetrivedEventArgs args);

        public event CurrentPageEventHandler CurrentPageEvent;
        public event PageFoundEventHandler PageFoundEvent;
        public event EventHandler CrawlFinishedEvent;
        public event PageRetrivedEventHandler PageRetrived;

        // Root of crawling.
        private string startingPage = "";

        // Option to disable proxy setting for .NET 1.1.
        private bool noProxy = false;

        // Root hostname. Doesn't "www." if one is present.
        private string _HostName = string.Empty;

        private BackgroundWorker _bkgWorker = new BackgroundWorker();

        private LogWrapper _Log = new LogWrapper(typeof(Crawler));

        public Crawler(string startingPage, bool noProxy)
        {
            _bkgWorker.WorkerSupportsCancellation = true;
            _bkgWorker.DoWork += new DoWorkEventHandler(_bkgWorker_DoWork);
            _bkgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_bkgWorker_RunWorkerCompleted);
            this.startingPage = startingPage;
            this.noProxy = noProxy;
        }

        public void Start()
        {
            // Starting again while a crawl is running throws from the worker.
            _bkgWorker.RunWorkerAsync();
        }

        public void Stop()
        {
            // Only requests cancellation; the crawl stops between pages, so a request in progress
            // still finishes.
            _bkgWorker.CancelAsync();
        }

        /// <summary>
        /// Determine if the hyperlink is a url that can be crawled. 
        /// If we're dealing with HTTP, then determine if the server 
        /// says that it's crawlable. This is in the initial page 
        /// HEAD response or when the actual GET request is made.
        /// </summary>
        /// <param name="pageAddress">Page Address</param>
        /// <param name="status">Returns the Http status code or negative one.</param>
        /// <returns>True when a link should be crawled.</returns>
        private bool PageIsHtml(string pageAddress, out HttpStatusCode status)
        {
            HttpWebResponse response = null;
            bool isHtml = false;
            // -2 marks a request that neither answered nor raised a web error; -1 marks a failure
            // with no HTTP response.
            status = (HttpStatusCode)(-2);
            try
            {
                // Attempt to open the connection.
                HttpWebRequest http = (HttpWebRequest)WebRequest.Create(pageAddress);
                // An empty WebProxy means direct connection instead of the system proxy.
                if (noProxy) http.Proxy = new WebProxy();
                // We are just trying to access HTTP headers now.
                http.Method = "HEAD";
                // Try to get data.
                response = (HttpWebResponse)http.GetResponse();
                // Get response headers.
                WebHeaderCollection headers = response.Headers;

                // Discover page type.
                string pageType = headers["Content-type"];

                if (pageType != null)
                {
                    // Check that page is html.
                    pageType = pageType.ToLower(CultureInfo.InvariantCulture);
                    // Prefix match so "text/html; charset=utf-8" still counts as HTML.
                    if (pageType.StartsWith("text/html")) isHtml = true;
                }
                // Return server response.
                status = response.StatusCode;
            }
            catch (WebException we)
            {
                string message = string.Format(CultureInfo.CurrentCulture,
                    "Caught WebException: {0}", we.Status.ToString());
                // This will set the response, too.
                response = (HttpWebResponse)we.Response;
                // Attempt to get status code.
                if (response != null)
                {
                    status = response.StatusCode;
                    message = string.Format(CultureInfo.CurrentCulture,
                        "{0} ({1})", message, status);
                }
                else status = (HttpStatusCode)(-1);
                if (CurrentPageEvent != null) CurrentPageEvent(this,
                   new CurrentPageEventArgs(message));
            }
            catch (NotSupportedException)
            {
                // Perhaps the protocol is not HTTP/HTTPS. Set status to negative one.
                status = (HttpStatusCode)(-1);
            }
            catch (InvalidCastException)
            {
                // An ftp or file link gives a request that is not HTTP.
                status = (HttpStatusCode)(-1);
            }
            finally
            {
                // Free system resources.
                if (response != null) response.Close();
            }
            return isHtml;
        }

        /// <summary>
        /// Make a request to the given URL and return the requested document. 
        /// Also returns the HttpStatus Code. This uses an "out" parameter and 
        /// is a bit awkward.
        /// </summary>
        /// <param name="pageUri">Page Url</param>
        /// <param name="pageData">Returns the page data as a string.</param>
        /// <param name="lastModified">The data when the page was last modified</param>
        /// <returns>Returns the HTTP status.</returns>
        private HttpStatusCode GetPageData(ref Uri pageUri, out string pageData, ref DateTime lastModified)
        {
            HttpStatusCode statusCode = (HttpStatusCode)0;
            HttpWebResponse response = null;
            pageData = "";

            try
            {
                // Attempt to open the connection.
                HttpWebRequest http = (HttpWebRequest)WebRequest.Create(pageUri);
                if (noProxy) http.Proxy = new WebProxy();
                // Try to get data.
                response = (HttpWebResponse)http.GetResponse();
                // Relative links must resolve against the final address after redirects, not the
                // one requested.
                pageUri = response.ResponseUri; // Do this in case of redirect.
                lastModified = response.LastModified;
                // Read the page data.
                StreamReader sr = new StreamReader(response.GetResponseStream());
                pageData = sr.ReadToEnd();
                sr.Close();
                // Request successful.
                statusCode = response.StatusCode;
            }
            catch (WebException we)
            {
                string message = string.Format(CultureInfo.CurrentCulture,
                    "Caught WebException: {0}", we.Status.ToString());
                // This will set the response, too.
                response = (HttpWebResponse)we.Response;
                // Attempt to get status code (if any).
                if (response != null)
                {
                    statusCode = response.StatusCode;
                    message = string.Format(CultureInfo.CurrentCulture,
                    "{0} ({1})", message, statusCode);
                    // Error pages carry no usable modification date.
                    lastModified = DateTime.MinValue;
                }
                else
                {
                    statusCode = (HttpStatusCode)(-1);
                    lastModified = DateTime.MinValue;
                }

                if (CurrentPageEvent != null)
                    CurrentPageEvent(this, new CurrentPageEventArgs(message));
            }
            finally
            {
                // Make sure the response is closed.
                if (response != null) response.Close();
            }
            // Return Http status.
            return statusCode;
        }

        /// <summary>
        /// Parse for links from the given tag. All parameters are expected to 
        /// be in lowercase.
        /// </summary>
        /// <param name="pageUri">Url of the page</param>
        /// <param name="pageBody">Body of the page (HTML content)</param>
        /// <param name="tag">Tag of interest (a, area, link)</param>
        /// <param name="attribute">Attritube of interest (href)</param>
        /// <param name="links">Reference to the hashtable to add links to</param>
        private void GetPageLinks(Uri pageUri, string pageBody, string tag, string attribute, Hashtable links)
        {
            // Find anchor tags: <a href=".*"[*prop=".*"]>.*</a>.
            string anchorExp = string.Format(CultureInfo.InvariantCulture, "< *{0} +[^<>]*>", tag);
            // Prepare to match anchor tag and obtain properties.
            string propExp = string.Format(CultureInfo.InvariantCulture, "{0} *= *([^ >])*", attribute);
            // Ignore line breaks and tabs in page body.
            pageBody = Regex.Replace(pageBody, @"(\n|\r|\t)", " ");
            MatchCollection tagMatches = Regex.Matches(pageBody, anchorExp, RegexOptions.IgnoreCase);
            foreach (Match m in tagMatches)
                {
                    if (m.Groups[0].Success)
                    {
                        string mtext = m.Groups[0].Captures[0].ToString();

                        Match m2 = Regex.Match(mtext, propExp, RegexOptions.IgnoreCase);

                        // Bail if nothing was found.
                        if (m2.Groups[0].Success)
                        {
                            // For HREF, SRC, etc. = attirbute value.
                            string href = m2.Groups[0].Captures[0].ToString();
                            // Strip quotes from the attribute value.
                            href = Regex.Replace(href, "[ \"']", "");
                            // Remove the property and "=":[href=(link)]. Everything
                            // up to the "=" is removed.
                            href = href.Substring(attribute.Length + 1);
                            // Convert relative to absolute links.
                            try
                            {
                                href = new Uri(pageUri, href).AbsoluteUri;
                                // Plain substring test: with host "example.com", any URL
                                // containing that text, even in its query, passes.
                                if (href.IndexOf(_HostName) != -1)
                                {
                                    // Add to list of links.
                                    LinkInfo linkInfo = new LinkInfo(href, (HttpStatusCode)0);

                                    // Add throws ArgumentException for a link already found this
                                    // pass; the catch below swallows it, so the first occurrence
                                    // wins.
                                    links.Add(href, linkInfo);

                                    if (PageFoundEvent != null) PageFoundEvent(linkInfo);
                                }
                            }
                            catch (IndexOutOfRangeException)
                            {
                            }
                            catch (UriFormatException)
                            {
                                // URI was not well formed.
                            }
                            catch (ArgumentException ) { }
                        }
                    }
                }
        }

        /// <summary>
        /// Crawl the URL given to the Crawler constructer.
        /// </summary>
        private void Crawl()
        {
            // List of links to be examined.
            Hashtable linksTodo = null;

            try
            {
                linksTodo = new Hashtable();
                // Addresses without a scheme default to http.
                if (startingPage.IndexOf("://") == -1)
                    startingPage = string.Format(CultureInfo.InvariantCulture, "http://{0}", startingPage);

                // Get the hostname from the starting page so that a site that 
                // fails to redirect properly does not cause the program to 
                // crawl the entire internet.
                Uri startingUri = new Uri(startingPage);
                if (startingUri.Host.StartsWith("www"))
                    _HostName = startingUri.Host.Substring(4);
                else
                    _HostName = startingUri.Host;

                if (linksTodo.Contains(startingPage) == false)
                {
                    linksTodo.Add(startingPage, new LinkInfo(startingPage, (HttpStatusCode)0));
                }

                // Keep crawling until all links are processed.
                while (!_bkgWorker.CancellationPending)
                {
                    // List of links found this cycle.
                    Hashtable linksFound = new Hashtable();

                    // Possible thread-unsafe call (see comment below).
                    foreach (string link in linksTodo.Keys)
                    {
                        if (_bkgWorker.CancellationPending)
                        {
                            break;
                        }
                        // Report current page to client.
                        if (CurrentPageEvent != null) CurrentPageEvent(this, new CurrentPageEventArgs(link));

                        LinkInfo linkInfo = (LinkInfo)linksTodo[link];
                        try
                        {
                            HttpStatusCode statusCode = linkInfo.StatusCode;

                            // Ignore the link completely if it's not html.
                            if (statusCode == (HttpStatusCode)0 && PageIsHtml(link, out statusCode))
                            {
                                Uri pageUri = new Uri(link);
                                string pageData = "";
                                // Overwritten by GetPageData on every path, so this initial value
                                // never reaches the event.
                                DateTime lastModified = DateTime.Now;

                                // Get page data.
                                statusCode = GetPageData(ref pageUri, out pageData, ref lastModified);

                                if (statusCode == HttpStatusCode.OK)
                                {
                                    // Reports the address as queued, not the redirected pageUri,
                                    // so the grid holds pre-redirect URLs.
                                    PageRetrivedEventArgs args = new PageRetrivedEventArgs(link, lastModified, statusCode);
                                    OnPageRetrived(args);
                                    GetPageLinks(pageUri, pageData, "a", "href", linksFound);
                                    GetPageLinks(pageUri, pageData, "frame", "src", linksFound);
                                    GetPageLinks(pageUri, pageData, "area", "href", linksFound);
                                    GetPageLinks(pageUri, pageData, "link", "href", linksFound);
                                }
                            }

                            // Add to LinkInfo
                            linkInfo.StatusCode = statusCode;

                        }
                        catch (UriFormatException)
                        {
                            // Thrown by GetPageData and GetPageLinks.

                            // Exclude the bogus link from linksTodo.
                            linkInfo.StatusCode = (HttpStatusCode)(-1);

                            if (CurrentPageEvent != null)
                            {
                                string message = string.Format(CultureInfo.CurrentCulture,
                                "Unable to crawl {0} (UriFormatException)", link);
                                CurrentPageEvent(this, new CurrentPageEventArgs(message));
                            }
                        }
                    }

                    // Some sites may not be linked to at all, 
                    // so exit loop after all reported links are visited.
                    if (linksFound.Count == 0)
                        _bkgWorker.CancelAsync();

                    // Don't modify a collection being enumerated.
                    foreach (string key in linksFound.Keys)
                        if (!linksTodo.ContainsKey(key))
                            linksTodo.Add(key, linksFound[key]);
                }
            }
            catch (OutOfMemoryException)
            {
                // Stop crawling and consume the potentially large amount of 
                // memory used by the link directory.
                linksTodo = null;
                _bkgWorker.CancelAsync();
                if (CurrentPageEvent != null)
                    CurrentPageEvent(this, new CurrentPageEventArgs("Crawl halted: out of memory"));
            }
            catch (Exception e)
            {
                // Abort crawl on all other exceptions.
                _bkgWorker.CancelAsync();
                if (CurrentPageEvent != null)
                {
                    string message = string.Format(CultureInfo.CurrentCulture,
                    "Crawl halted: {0} - {1}", e.ToString(), e.Message);
                    CurrentPageEvent(this, new CurrentPageEventArgs(message));
                }
            }

            // Raised on the worker thread after success, cancellation or a caught failure.
            if (CrawlFinishedEvent != null) CrawlFinishedEvent(this, EventArgs.Empty);
        }

        private void OnPageRetrived(PageRetrivedEventArgs args)
        {
            if (PageRetrived != null) PageRetrived(this, args);
        }

        private void _bkgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            Crawl();
        }

        private void _bkgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Crawl catches every Exception itself, so this only logs errors raised outside it,
            // such as from a finished-event handler.
            if (e.Error != null && _Log.IsErrorEnabled) _Log.Error("Finished with error", e.Error);
        }
    }
}
