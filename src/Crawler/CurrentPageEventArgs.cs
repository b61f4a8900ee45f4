/*
 * Carries one page address to event handlers. The value is fixed by the constructor and can only
 * be read.
 */
using System;

namespace Dordetro.SitemapGen.Crawler
{
    public class CurrentPageEventArgs : EventArgs
    {
        private string pageAddressValue;

        public string PageAddress
        {
            get { return this.pageAddressValue; }
        }

        public CurrentPageEventArgs(string page)
        {
            this.pageAddressValue = page;
        }
    }
}
