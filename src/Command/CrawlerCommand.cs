/*
 * Crawls a site starting from the URL of the first sitemap entry and adds each newly retrieved
 * page to the storage's sitemap list. Start unpacks the form, storage and finish callback, wires
 * the crawler's events and starts it in the background; Stop asks it to cancel. Page events arrive
 * on the crawler's worker thread and are passed to the form's thread before the list is changed
 * and the grid refreshed.
 */
using Dordetro.Common.Diagnostics;
using Dordetro.SitemapGen.Crawler;
using Dordetro.SitemapGen.Data;
using System.Windows.Forms;
using static Dordetro.SitemapGen.Helpers;

namespace Dordetro.SitemapGen.Command
{
    public class CrawlerCommand : ICommand
    {

        private LogWrapper _Log = new LogWrapper(typeof(CrawlerCommand));
        private Crawler.Crawler _crawler;
        private ActionHandler _DataChanged;
        private ActionHandler _CrawlerFinished;
        private Storage _storage;
        private CrawlerForm _form;
        private string baseUrl;

        public CrawlerCommand()
        {
        }

        public object Start(Constants.Command command, object parameter)
        {
            // The parameter must be an object array holding the Storage, the CrawlerForm and the
            // ActionHandler to run when crawling ends, in that order; if the first is not a
            // Storage, nothing starts.
            object[] param = (object[])parameter;
            _storage = param[0] as Storage;
            if (_storage != null)
            {
                //fist item is base url 
                baseUrl = ((SitemapItem)_storage.SitemapItems[0]).Url;
                _form = (CrawlerForm)param[1];
                _CrawlerFinished = (ActionHandler)param[2];
                _DataChanged = new ActionHandler(_form.SafeRefreshData);

                _crawler = new Crawler.Crawler(baseUrl, false);
                _crawler.CrawlFinishedEvent += new System.EventHandler(_crawler_CrawlFinishedEvent);
                _crawler.CurrentPageEvent += new Crawler.Crawler.CurrentPageEventHandler(_crawler_CurrentPageEvent);
                _crawler.PageRetrived += new Crawler.Crawler.PageRetrivedEventHandler(_crawler_PageRetrived);
                _crawler.Start();
            }
            return null;
        }

        public object Stop()
        {
            // Cancellation is checked only between links, so the page being fetched finishes
            // first; before a successful Start there is no crawler and this does nothing.
            if (_crawler != null) _crawler.Stop();
            return null;
        }

        private void _crawler_CrawlFinishedEvent(object sender, System.EventArgs e)
        {
            // Raised on the crawler's background thread after the crawl ends by cancellation, by
            // running out of links or by an error, so the callback and message box also run there.
            if (_CrawlerFinished != null) _CrawlerFinished();

            if (_Log.IsInfoEnabled) _Log.Info("crawling proccess finished");

            MessageBox.Show("Crawling finished", "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void _crawler_CurrentPageEvent(object sender, CurrentPageEventArgs e)
        {
        }

        private void _crawler_PageRetrived(object sender, PageRetrivedEventArgs args)
        {
            // The grid and the link commands use the list on the UI thread, so the page is checked
            // and added there too.
            if (_form.InvokeRequired)
            {
                _form.Invoke(new Crawler.Crawler.PageRetrivedEventHandler(_crawler_PageRetrived), new object[] { sender, args });
                return;
            }
            SitemapItem searchObj = new SitemapItem();
            searchObj.Url = args.PageAddress;
            // The address is the link as it was queued, not the URL reached after any redirect;
            // whether an entry already counts as listed depends on how SitemapItem compares.
            if (!_storage.SitemapItems.Contains(searchObj))
            {
                SitemapItem item = new SitemapItem();
                item.Url = args.PageAddress;
                item.LastModifcation = args.LastModified;
                _storage.SitemapItems.Add(item);

                //safe refresh data grid
                _DataChanged();

                if (_Log.IsInfoEnabled) _Log.Info(args.PageAddress);
            }
        }
    }
}
