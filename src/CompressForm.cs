/*
 * Modal progress window that produces a gzip sitemap. The constructor writes the XML to a
 * temporary file with SitemapGenerator, then has an Archivator compress that file into the chosen
 * output path. Progress events move the bar, and the finish event closes the form. Handlers are
 * attached before Compress is called, all inside the constructor, which runs before the caller's
 * ShowDialog.
 */
using System.IO;
using System.Resources;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Dordetro.Common.Diagnostics;
using Dordetro.SitemapGen.Data;

namespace Dordetro.SitemapGen
{
	/// <summary>
	/// Summary description for CompressForm.
	/// </summary>
	public class CompressForm : BaseForm
	{
	    private System.Windows.Forms.ProgressBar progressBar;

        private Storage		        _Storage;
        private string				_OutFileName;

        /// <summary>
        /// The Done strip is made invisible, so no Done button is shown and the form closes itself
        /// when compression finishes.
        /// </summary>
        private void InitializeComponent() {
            ResourceManager resources = new System.Resources.ResourceManager(typeof(CompressForm));
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.panelMain.SuspendLayout();
            this.panelControls.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                    this.progressBar});
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(376, 53);
            // 
            // panelControls
            // 
            this.panelControls.Location = new System.Drawing.Point(0, 53);
            this.panelControls.Name = "panelControls";
            this.panelControls.Size = new System.Drawing.Size(376, 40);
            this.panelControls.Visible = false;
            // 
            // butDone
            // 
            this.butDone.Location = new System.Drawing.Point(288, 8);
            this.butDone.Name = "butDone";
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(40, 32);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(280, 23);
            this.progressBar.TabIndex = 0;
            // 
            // CompressForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(376, 93);
            this.DoneButton.Location = new System.Drawing.Point(288, 8);
            this.DoneButton.Name = "butDone";
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "CompressForm";
            this.Text = "Compress";
            this.panelMain.ResumeLayout(false);
            this.panelControls.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private LogWrapper _Log = new LogWrapper(typeof(CompressForm));

        public CompressForm(Storage storage, string outFileName)
        {
            InitializeComponent();

            _Storage = storage;
            _OutFileName = outFileName;

            // Create XML file for using in compression
            string tempFileName = Path.GetTempFileName(); 
            SitemapGenerator gen = new SitemapGenerator(tempFileName, storage);
            gen.Save();

            // Run compression
            Archivator arch = new Archivator(tempFileName, outFileName, true);
            arch.CommpressFinished += new Archivator.CommpressFinishedHandler(archivator_CommpressFinished);
            arch.ProgressChanged += new Archivator.ProgressChangedHandler(archivator_ProgressChanged);
            arch.Compress();
        }

        private void archivator_CommpressFinished(System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            this.Close();
        }

        private void archivator_ProgressChanged(System.ComponentModel.ProgressChangedEventArgs e)
        {
            // ProgressPercentage is assigned directly, so it has to stay within the bar's default
            // range of 0 to 100, or the setter throws.
            progressBar.Value = e.ProgressPercentage;
        }
    }
}
