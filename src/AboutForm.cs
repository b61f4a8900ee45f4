/*
 * Shows an about dialog with an image on the left and read-only text on the right. The text comes
 * from an embedded resource template whose productname and productversion variables are filled in
 * before it is shown, so InitializeComponent must run first to create the text box.
 */
namespace Dordetro.SitemapGen 
{
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	
	public class AboutForm : Dordetro.SitemapGen.BaseForm
	{
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.RichTextBox richTxtAbout;


        #region Constructor(s)

        public AboutForm()
		{
			InitializeComponent();
			
            string aboutContent = Dordetro.Common.IO.Resource.ReadFileFromResource("Dordetro.SitemapGen.AboutDialogContent.txt", GetType().Assembly);
            Dordetro.Common.Text.TemplateParser parser = new Dordetro.Common.Text.TemplateParser();
            parser.SetTemplate(aboutContent);
            parser.SetVariable("productversion", Helpers.GetVersionString());
            parser.SetVariable("productname", Application.ProductName);

            // Replaces the designer placeholder text with the parsed template. The title is set
            // after InitializeComponent so it overrides the plain "About".
            this.richTxtAbout.Text = parser.Parse();
            this.Text = string.Format("About {0}", Application.ProductName);
		}

        #endregion	
		
		#region Methods

        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AboutForm));
            this.richTxtAbout = new System.Windows.Forms.RichTextBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelMain.Controls.Add(this.richTxtAbout);
            this.panelMain.Controls.Add(this.pictureBox1);
            this.panelMain.DockPadding.All = 5;
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(400, 165);
            //
            // panelControls
            //
            this.panelControls.Location = new System.Drawing.Point(0, 165);
            this.panelControls.Name = "panelControls";
            this.panelControls.Size = new System.Drawing.Size(400, 40);
            // 
            // richTxtAbout
            // 
            this.richTxtAbout.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.richTxtAbout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTxtAbout.Location = new System.Drawing.Point(75, 5);
            this.richTxtAbout.Name = "richTxtAbout";
            this.richTxtAbout.ReadOnly = true;
            this.richTxtAbout.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedVertical;
            this.richTxtAbout.Size = new System.Drawing.Size(318, 153);
            this.richTxtAbout.TabIndex = 1;
            this.richTxtAbout.Text = "richTextBox1";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(5, 5);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(70, 153);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // AboutForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(400, 205);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(408, 232);
            this.Name = "AboutForm";
            this.Text = "About";
            this.panelMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

	}


}
