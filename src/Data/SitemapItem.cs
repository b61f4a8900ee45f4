/*
 * Serializable record for one sitemap entry: url, priority, change frequency and last modification
 * time. A new item gets an empty url, the default priority and frequency, and the local time it
 * was created. Equality depends on the url alone, which is how the commands find stored items to
 * remove.
 */
using System;

namespace Dordetro.SitemapGen.Data
{
    [Serializable]
    public class SitemapItem
    {
        #region Private variable

        private string _Url = string.Empty;
        private string _Priority = Constants.DEFAULT_PRIORITY;
        private string _ChangeFrequency = Constants.DEFAULT_CHANGE_FREQ;
        /// <summary>
        /// Local time taken when the object is constructed.
        /// </summary>
        private DateTime _LastModifcation = DateTime.Now;

        #endregion

        #region Constructor/Distructor

        public SitemapItem()
        {
        }

        #endregion

        #region public property

        public string Url
        {
            get
            {
                return this._Url;
            }
            set
            {
                this._Url = value;
            }
        }

        public string Priority
        {
            get
            {
                return this._Priority;
            }
            set
            {
                this._Priority = value;
            }
        }

        public string ChangeFrequency
        {
            get
            {
                return this._ChangeFrequency;
            }
            set
            {
                this._ChangeFrequency = value;
            }
        }

        public DateTime LastModifcation
        {
            get
            {
                return this._LastModifcation;
            }
            set
            {
                this._LastModifcation = value;
            }
        }

        #endregion

        #region override methods

        /// <summary>
        /// Any two SitemapItems with the same Url are equal, whatever their priority, frequency or
        /// date. The string comparison is case-sensitive and ordinal. A null or non-SitemapItem
        /// argument gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool ret = obj is SitemapItem;

            if(ret)
            {
                SitemapItem item = obj as SitemapItem;
                ret = item.Url == this.Url;
            }

            return ret;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
