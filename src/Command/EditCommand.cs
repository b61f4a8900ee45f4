/*
 * Handles the add, view, edit and delete link commands with a single instance, branching on the
 * command it is given. Start checks that something is selected and that the base url, which is
 * item 0, is not being edited or deleted. It then either deletes after confirmation or opens a
 * modal EditForm for the command, and refreshes the crawler grid afterwards.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Dordetro.SitemapGen.Data;

namespace Dordetro.SitemapGen.Command
{
    public class EditCommand : ICommand
    {
        #region Constructor/Destroctor

        public EditCommand()
        {
        }

        #endregion

        #region ICommand Members

        public object Start(Constants.Command command, object parameter)
        {
            // parameter must be an object array: Storage, then the selected urls as a string
            // array, then the CrawlerForm. Any other layout throws on the casts.
            object[] param = (object[])parameter;
            Storage storage = param[0] as Storage;
            string[] selUrls = (string[])(param[1]);
            CrawlerForm form = (CrawlerForm)param[2];
            string msg = string.Empty;

            // AddLink is the only command that may run with an empty selection.
            if (selUrls.Length == 0 && command != Constants.Command.AddLink)
            {
                this.ShowMessage("Warning", "Please select an url");
                return null;
            }

            // If any selected url equals the first stored item's Url, the whole command is
            // refused, including for the other selected urls.
            if(command == Constants.Command.DeleteLink || command == Constants.Command.EditLink)
            {
                string baseUrl = ((SitemapItem)storage.SitemapItems[0]).Url;
                foreach (string url in selUrls)
                {
                    if (url == baseUrl)
                    {
                        if (command == Constants.Command.DeleteLink)
                            this.ShowMessage("Warning", "Can't delete base url");
                        else
                            this.ShowMessage("Warning", "Can't edit base url");
                        return null;
                    }
                }
            }

            // AddLink has no case here, so it always goes on to the edit form. View and Edit set a
            // warning when more than one url is selected. Example: two urls with EditLink shows
            // "You can't edit multiple items simultaneously" and opens no form.
            switch(command)
            {
                case Constants.Command.ViewLink:
                    if (selUrls.Length > 1) msg = "You can't view multiple items simultaneously";
                    break;
                case Constants.Command.DeleteLink:
                    this.DeleteLinks(storage, selUrls);
                    break;
                case Constants.Command.EditLink:
                    if (selUrls.Length > 1) msg = "You can't edit multiple items simultaneously";
                    break;
            }

            if (command == Constants.Command.DeleteLink)
                form.SafeRefreshData();
            else if (msg == string.Empty)
                this.ShowEditForm(command, storage, selUrls);
            else
                this.ShowMessage("Warning", msg);
            // Runs after every path that reaches this point, including after the modal edit form
            // closes.
            form.SafeRefreshData();
            
            return null;
        }

        public object Stop()
        {
            return null;
        }

        #endregion

        #region Helper methods

        private DialogResult ShowMessage(string title, string text)
        {
            return MessageBox.Show(text, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private void ShowEditForm(Constants.Command command, Storage storage, string[] selUrls)
        {
            EditForm form = new EditForm(command, storage, selUrls);
            form.ShowDialog();
        }

        /// <summary>
        /// The confirmation defaults to No, so pressing Enter does not delete. Each url is removed
        /// by passing a new item that carries only that Url. SitemapItem.Equals compares Url alone,
        /// so an equality-based Remove matches the stored item whatever its other fields hold.
        /// </summary>
        private void DeleteLinks(Storage storage, string[] urls)
        {
            DialogResult result = MessageBox.Show(
                "Are you sure you want delete selected item(s)",
                "Confirm link(s) delete", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            if(result == DialogResult.Yes)
            {
                foreach (string url in urls)
                {
                    SitemapItem item = new SitemapItem();
                    item.Url = url;
                    storage.SitemapItems.Remove(item);
                }
            }
        }

        #endregion
    }
}
