/*
 * Compresses one file into a gzip file on a BackgroundWorker and passes the worker's progress and
 * completion on through its own events. The constructor stores both paths and wires the worker's
 * three handlers. Compress starts the run. DoWork copies the input into a GZipOutputStream in
 * about ten chunks and reports a percentage after each one. When the worker finishes, any error is
 * logged and CommpressFinished is raised with the worker's completion args.
 */
using System;
using System.IO;
using Dordetro.Common.Diagnostics;
using System.ComponentModel;
using ICSharpCode.SharpZipLib.GZip;

namespace Dordetro.SitemapGen
{
    /// <summary>
    /// Summary description for Archivator.
    /// </summary>
    public class Archivator
    {
        #region Type Definition

        public delegate void CommpressFinishedHandler(RunWorkerCompletedEventArgs e);
        public delegate void ProgressChangedHandler(ProgressChangedEventArgs e);

        #endregion

        #region Private Variables

        /// <summary>
        /// Each instance has one worker. BackgroundWorker throws if RunWorkerAsync is called while
        /// it is still busy, so an instance runs one compression at a time.
        /// </summary>
        private BackgroundWorker _bkgWorker = new BackgroundWorker();
        private LogWrapper _Log = new LogWrapper(typeof(Archivator));

        private string _InFileName;
        private string _OutFileName;
        private bool _Progress;

        #endregion

        #region constructor and destructor

        public Archivator(string infilename, string outfilename, bool progress)
        {
            this._InFileName = infilename;
            this._OutFileName = outfilename;
            this._Progress = progress;

            // With cancellation off, a started run goes on until the input is used up or an
            // exception ends it. ReportProgress throws unless WorkerReportsProgress is true.
            this._bkgWorker.WorkerSupportsCancellation = false;
            this._bkgWorker.WorkerReportsProgress = true;

            this._bkgWorker.DoWork += new DoWorkEventHandler(_bkgWorker_DoWork);
            this._bkgWorker.ProgressChanged += new ProgressChangedEventHandler(_bkgWorker_ProgressChanged);
            this._bkgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_bkgWorker_RunWorkerCompleted);
        }

        #endregion

        #region Public method

        /// <summary>
        /// Returns at once. The copy runs on a pool thread, and the progress and completion events
        /// are raised through the synchronization context captured here, which is the UI thread
        /// when this is called from a form.
        /// </summary>
        public void Compress()
        {
            this._bkgWorker.RunWorkerAsync();
        }

        #endregion

        #region events

        public event CommpressFinishedHandler CommpressFinished;
        public event ProgressChangedHandler ProgressChanged;

        private void OnCommpressFinished(RunWorkerCompletedEventArgs e)
        {
            if (this.CommpressFinished != null)
                this.CommpressFinished(e);
        }

        private void OnProgressChanged(ProgressChangedEventArgs e)
        {
            if (this.ProgressChanged != null)
                this.ProgressChanged(e);
        }

        #endregion

        #region Public properties

        public string InFileName
        {
            get
            {
                return this._InFileName;
            }
        }

        public string OutFileName
        {
            get 
            { 
                return this._OutFileName; 
            }
        }

        public bool Progress
        {
            get 
            { 
                return this._Progress; 
            }

        }

        #endregion

        #region Background process call back

        private void _bkgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            FileStream fs = File.OpenRead(this.InFileName);
            Stream outFile = null;
            try
            {
                int filelength = (int)fs.Length;
                // Sizes the buffer so the file is read in about ten chunks. Example: 1000 bytes
                // gives 1000/10+1 = 101, so there are nine reads of 101 bytes and one of 91,
                // reported as 0 to 90, and then 100 when the next read returns zero. A file under
                // 10 bytes gets a 10-byte buffer and a single read.
                int buffsize = filelength < 10 ? 10 : filelength / 10 + 1;
                outFile = new GZipOutputStream(File.Create(this.OutFileName));

                byte[] buffer = new byte[buffsize];
                for (int pos = 0; ; pos++)
                {
                    int n = fs.Read(buffer, 0, buffer.Length);
                    if (n <= 0)
                    {
                        this._bkgWorker.ReportProgress(100);
                        break;
                    }

                    outFile.Write(buffer, 0, n);
                    // pos counts earlier reads, so each report is the share done before this
                    // chunk. Only the empty read at the end reports 100.
                    this._bkgWorker.ReportProgress(pos * 10);
                }
            }
            finally
            {
                // Closing all the files and ending the compression, also after a read or write error
                fs.Close();
                if (outFile != null) outFile.Close();
            }
        }

        private void _bkgWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            this.OnProgressChanged(e);
        }

        /// <summary>
        /// An exception thrown in DoWork comes here in e.Error and is not rethrown. It is logged
        /// when error logging is on, and subscribers still receive the same args.
        /// </summary>
        private void _bkgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
                if (this._Log.IsErrorEnabled) this._Log.Error(e.Error);

            this.OnCommpressFinished(e);
        }

        #endregion
    }
}
