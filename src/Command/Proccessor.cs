/*
 * Single dispatcher that maps each command value to the handler object that carries it out. The
 * private constructor fills the map once, and Instance creates it on first use. Start and Stop
 * look up the handler, forward the call, and raise CommandStarted before the handler starts or
 * CommandFinished after it stops. A command with no entry is ignored and returns null.
 */
using System;
using System.Collections;
using Dordetro.Common.Diagnostics;

namespace Dordetro.SitemapGen.Command
{
    public class Proccessor
    {
        #region Delegate variables

        public delegate void OnCommandActionHandler(CommandEventArgs args);

        #endregion

        #region Private Variables

        private static Proccessor _Instance = null;

        /// <summary>
        /// The keys are boxed command enum values, and the values are ICommand handlers. Hashtable
        /// compares the boxed enums by value, so lookups with a fresh value succeed. Adding the
        /// same command twice would throw.
        /// </summary>
        private Hashtable _cmdDict = new Hashtable();
        #endregion

        #region Constructor/Distructor

        private Proccessor()
        {
            this._cmdDict.Add(Constants.Command.Exit, new ExitCommand());
            this._cmdDict.Add(Constants.Command.ShowAbout, new ShowAboutCommand());
            this._cmdDict.Add(Constants.Command.Save, new SaveCommand());
            this._cmdDict.Add(Constants.Command.StartFtpUpload, new FtpCommand());

            // Start and stop share one object, so the Stop routed for StopCrawler reaches the same
            // instance that StartCrawler started.
            CrawlerCommand crawlerCmd = new CrawlerCommand();
            this._cmdDict.Add(Constants.Command.StartCrawler, crawlerCmd);
            this._cmdDict.Add(Constants.Command.StopCrawler, crawlerCmd);

            // One object serves four commands. It tells them apart by the command value that Start
            // passes through.
            EditCommand editCmd = new EditCommand();
            this._cmdDict.Add(Constants.Command.AddLink, editCmd);
            this._cmdDict.Add(Constants.Command.DeleteLink, editCmd);
            this._cmdDict.Add(Constants.Command.EditLink, editCmd);
            this._cmdDict.Add(Constants.Command.ViewLink, editCmd);

            this._cmdDict.Add(Constants.Command.ClearLinks, new ClearCommand());
            this._cmdDict.Add(Constants.Command.OpenWebPage, new OpenWebPageCommand());
            
        }

        #endregion

        /// <summary>
        /// The first access builds every handler. Later accesses return the same instance.
        /// </summary>
        public static Proccessor Instance
        {
            get
            {
                if (Proccessor._Instance == null)
                    Proccessor._Instance = new Proccessor();

                return Proccessor._Instance;
            }
        }

        #region Public Methods

        /// <summary>
        /// Returns the handler's result, or null when the command is unmapped. In that case no
        /// event is raised either. CommandFinished is not raised here, only in Stop.
        /// </summary>
        public object Start(Constants.Command cmd, object parameter)
        {
            object ret = null;

            if (this._cmdDict.Contains(cmd))
            {
                ICommand cmdProccessor = this._cmdDict[cmd] as ICommand;
                if (cmdProccessor != null)
                {
                    this.OnCommandStarted(new CommandEventArgs(cmd));
                    ret = cmdProccessor.Start(cmd, parameter);
                }
            }

            return ret;
        }

        /// <summary>
        /// Calls the handler's Stop first and raises CommandFinished only after it returns. If Stop
        /// throws, the event is not raised.
        /// </summary>
        public object Stop(Constants.Command cmd, object parameter)
        {
            object ret = null;

            if (this._cmdDict.Contains(cmd))
            {
                ICommand cmdProccessor = this._cmdDict[cmd] as ICommand;
                if (cmdProccessor != null)
                {
                    ret = cmdProccessor.Stop();
                    this.OnCommandFinished(new CommandEventArgs(cmd));
                }
            }

            return ret;
        }

        #endregion

        #region Events

        public event OnCommandActionHandler CommandStarted;
        public event OnCommandActionHandler CommandFinished;

        #endregion

        #region Helper

        private void OnCommandStarted(CommandEventArgs args)
        {
            if (this.CommandStarted != null)
                this.CommandStarted(args);
        }

        private void OnCommandFinished(CommandEventArgs args)
        {
            if (this.CommandFinished != null)
                this.CommandFinished(args);
        }

        #endregion
    }
}
