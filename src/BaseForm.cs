/*
 * Base dialog layout with a fill panel for content above a bottom strip holding a Done button.
 * Done returns DialogResult.Cancel and is also the form's CancelButton, so Escape and Done both
 * close a modal dialog. Derived forms reach the panels through protected fields and the button
 * through DoneButton.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Dordetro.SitemapGen
{
	/// <summary>
	/// Summary description for BaseForm.
	/// </summary>
	public class BaseForm : System.Windows.Forms.Form
	{
		protected System.Windows.Forms.Panel panelMain;
		protected System.Windows.Forms.Panel panelControls;
		protected System.Windows.Forms.Button butDone;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public BaseForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		/// <summary>
		/// Content serialization lets a derived form's designer persist changes to the button's own
		/// properties, as CompressForm does when it sets the location through this property.
		/// </summary>
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public Button DoneButton
		{
			get
			{
				return butDone;
			}
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.panelMain = new System.Windows.Forms.Panel();
			this.panelControls = new System.Windows.Forms.Panel();
			this.butDone = new System.Windows.Forms.Button();
			this.panelControls.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelMain
			// 
			this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMain.Location = new System.Drawing.Point(0, 0);
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(392, 229);
			this.panelMain.TabIndex = 0;
			// 
			// panelControls
			// 
			this.panelControls.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.butDone});
			this.panelControls.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelControls.Location = new System.Drawing.Point(0, 229);
			this.panelControls.Name = "panelControls";
			this.panelControls.Size = new System.Drawing.Size(392, 40);
			this.panelControls.TabIndex = 1;
			// 
			// butDone
			// 
			this.butDone.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.butDone.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butDone.Location = new System.Drawing.Point(304, 8);
			this.butDone.Name = "butDone";
			this.butDone.TabIndex = 1;
			this.butDone.Text = "Done";
			// 
			// BaseForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.butDone;
			this.ClientSize = new System.Drawing.Size(392, 269);
			this.Controls.Add(this.panelMain);
			this.Controls.Add(this.panelControls);
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(408, 296);
			this.MinimizeBox = false;
			this.Name = "BaseForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "BaseForm";
			this.panelControls.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
