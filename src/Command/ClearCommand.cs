/*
 * Command that empties the link list except for its first entry, which the form treats as the base
 * url, and then refreshes the grid.
 */
using Dordetro.SitemapGen.Data;
using System.Windows.Forms;

namespace Dordetro.SitemapGen.Command
{
    /// <summary>
    ///  Clear all links except base url
    /// </summary>
    public class ClearCommand : ICommand
    {
        #region Constructor/Distructor

        public ClearCommand()
        {
        }

        #endregion

        #region ICommand Members

        public object Start(Constants.Command command, object parameter)
        {
            // parameter must be an object array holding the Storage at index 0 and the CrawlerForm
            // at index 1. Any other shape throws on the casts.
            object[] param = (object[])parameter;
            Storage storage = param[0] as Storage;
            CrawlerForm form = (CrawlerForm)param[1];

            if(storage != null)
            {
                // Keeps index 0. Example: with 5 items, RemoveRange(1, 4) leaves only the first.
                // With one item or none, nothing is removed.
                if (storage.SitemapItems.Count > 1)
                    storage.SitemapItems.RemoveRange(1, storage.SitemapItems.Count - 1);
                form.SafeRefreshData();
            }

            return null;
        }

        public object Stop()
        {
            return null;
        }

        #endregion
    }
}
