/*
 * Editor panel for one sitemap entry: a URL text box, change-frequency and priority drop-downs,
 * and a last-modification date picker. The drop-down lists are filled from Helpers at run time.
 * Owners read and write the fields through the exposed control properties. ValidateControlData
 * checks only the URL and reports problems through ControlValidator.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Dordetro.Common.Forms;

namespace Dordetro.SitemapGen
{
	/// <summary>
	/// Summary description for UserControlSitemap.
	/// </summary>
	public class UserControlSitemap : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ComboBox cmbPriority;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox cmbChangeFreq;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.DateTimePicker dateTimePickerLastMod;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtUrl;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private ControlValidator _validator = ControlValidator.Instance;

		public UserControlSitemap()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Done outside design mode only, so the designer surface never runs the Helpers calls.
			if (!FormUtils.DesignMode)
			{
                string[] values = Helpers.CreatePrioritiesValues();
                cmbPriority.Items.AddRange(values );

                values = Helpers.GreateChangeFreqValues();
                cmbChangeFreq.Items.AddRange(values);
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

		public bool ValidateControlData()
        {
			bool isValid = true ;

			// Earlier errors on the URL box are cleared before it is checked again.
			_validator.ClearErrors(this.txtUrl);
            string pattern = @"(http|https)://([\w-]+\.)+(/[\w- ./?%&=]*)?";
			isValid &= _validator.IsValidByRegExp(this.txtUrl, pattern , "Invalid Url");

            return isValid;
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.cmbPriority = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.cmbChangeFreq = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.dateTimePickerLastMod = new System.Windows.Forms.DateTimePicker();
			this.label2 = new System.Windows.Forms.Label();
			this.txtUrl = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// cmbPriority
			// 
			this.cmbPriority.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbPriority.Location = new System.Drawing.Point(136, 112);
			this.cmbPriority.Name = "cmbPriority";
			this.cmbPriority.Size = new System.Drawing.Size(121, 21);
			this.cmbPriority.TabIndex = 3;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(16, 112);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(104, 23);
			this.label4.TabIndex = 14;
			this.label4.Text = "Priority:";
			// 
			// cmbChangeFreq
			// 
			this.cmbChangeFreq.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbChangeFreq.Location = new System.Drawing.Point(136, 48);
			this.cmbChangeFreq.Name = "cmbChangeFreq";
			this.cmbChangeFreq.Size = new System.Drawing.Size(121, 21);
			this.cmbChangeFreq.TabIndex = 1;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 48);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(104, 23);
			this.label3.TabIndex = 12;
			this.label3.Text = "Change Frequency:";
			// 
			// dateTimePickerLastMod
			// 
			this.dateTimePickerLastMod.Location = new System.Drawing.Point(136, 80);
			this.dateTimePickerLastMod.Name = "dateTimePickerLastMod";
			this.dateTimePickerLastMod.Size = new System.Drawing.Size(240, 20);
			this.dateTimePickerLastMod.TabIndex = 2;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 80);
			this.label2.Name = "label2";
			this.label2.TabIndex = 10;
			this.label2.Text = "Last Modification:";
			// 
			// txtUrl
			// 
			this.txtUrl.Location = new System.Drawing.Point(136, 16);
			this.txtUrl.MaxLength = 2048;
			this.txtUrl.Name = "txtUrl";
			this.txtUrl.Size = new System.Drawing.Size(240, 20);
			this.txtUrl.TabIndex = 0;
			this.txtUrl.Text = "";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.TabIndex = 6;
			this.label1.Text = "Url:";
			// 
			// UserControlSitemap
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.cmbPriority,
																		  this.label4,
																		  this.cmbChangeFreq,
																		  this.label3,
																		  this.dateTimePickerLastMod,
																		  this.label2,
																		  this.txtUrl,
																		  this.label1});
			this.Name = "UserControlSitemap";
			this.Size = new System.Drawing.Size(392, 152);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Content visibility lets the designer of a containing form persist edits to this child
		/// control's properties; the same applies to the three properties below.
		/// </summary>
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public ComboBox ComboPriority
		{
			get
			{
				return cmbPriority;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public ComboBox ComboChangeFrequency
		{
			get
			{
				return cmbChangeFreq;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public TextBox TextUrl
		{
			get
			{
				return txtUrl;
			}
		}
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public DateTimePicker DateTimePickerLastModification
		{
			get
			{
				return dateTimePickerLastMod;
			}
		}
	}
}
