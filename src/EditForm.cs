/*
 * One dialog serves adding, editing and viewing sitemap entries kept in a shared Storage. The
 * command given to the constructor decides which fields are prefilled, what is enabled, the Done
 * button's caption and the window title. OK validates the user control, then either adds a new
 * item or writes the edited one back under its old URL. On a URL clash it shows the error on the
 * URL box and stays open so the user can correct it. Pressing Enter in any of the four input
 * controls acts like OK.
 */
namespace Dordetro.SitemapGen 
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Dordetro.SitemapGen.Data;
	using Dordetro.Common.Forms;
	

	public class EditForm : Dordetro.SitemapGen.BaseForm
	{
		UserControlSitemap userControlSitemap;
		private Storage _storage;
		private Constants.Command _SelectedCommand;
		private Button butOK;
        private string[] _selected;
        /// <summary>
        /// Filled only when exactly one item is edited, and then compared in EditLink to tell
        /// whether the URL changed.
        /// </summary>
        private string _oldUrl = string.Empty;
		private ControlValidator _validator = ControlValidator.Instance;


		public EditForm(Constants.Command command, Storage storage, string[] selected)
		{
			InitializeComponent();
			_SelectedCommand = command;
			_storage = storage;
			// For view and edit, the entry named by the first element supplies the values shown;
			// add never reads this array.
			_selected = selected;

			userControlSitemap.TextUrl.KeyUp += new KeyEventHandler(userControlSitemap_KeyUp);
			userControlSitemap.ComboChangeFrequency.KeyUp += new KeyEventHandler(userControlSitemap_KeyUp);
			userControlSitemap.ComboPriority.KeyUp += new KeyEventHandler(userControlSitemap_KeyUp);
			userControlSitemap.DateTimePickerLastModification.KeyUp += new KeyEventHandler(userControlSitemap_KeyUp);

			SwitchGui();
			SetTitle();
        }
		
		
		private void SwitchGui()
		{
			switch(_SelectedCommand)
			{
				case Constants.Command.ViewLink:
					PrepareFormForView();
					break;
				case Constants.Command.EditLink:
					this.butDone.Text = "Cancel";
					PrepareFormForEdit();
					break;
				case Constants.Command.AddLink:
					this.butDone.Text = "Cancel";
					PrepareFormForAdd();
					break;
			}
		}

		private void PrepareFormForAdd()
		{
			userControlSitemap.DateTimePickerLastModification.Value = DateTime.Now;
			userControlSitemap.ComboPriority.SelectedItem = Constants.DEFAULT_PRIORITY;
			userControlSitemap.ComboChangeFrequency.SelectedItem = Constants.DEFAULT_CHANGE_FREQ;
		}

		private void PrepareFormForEdit()
		{
			// With several items selected, the first item's values prefill the shared fields and
			// the URL box is disabled, so _oldUrl stays empty.
			SitemapItem currentItem = _storage[_selected[0]];

			if (_selected.Length == 1)
			{
				userControlSitemap.TextUrl.Text = currentItem.Url;
				_oldUrl = currentItem.Url; //store it, because I need to check if this has been modified
			}
			else
			{
				userControlSitemap.TextUrl.Enabled = false; //disallow editing urls inline
			}

			userControlSitemap.DateTimePickerLastModification.Value = currentItem.LastModifcation;
			userControlSitemap.ComboPriority.SelectedItem = currentItem.Priority;
			userControlSitemap.ComboChangeFrequency.SelectedItem = currentItem.ChangeFrequency;
		}

		private void PrepareFormForView()
		{
            // View mode hides OK and disables the whole user control, leaving only Done, whose
            // caption is not changed here.
            this.butOK.Visible = false;
			userControlSitemap.Enabled = false;

		    SitemapItem currentItem = _storage[_selected[0]];

            userControlSitemap.TextUrl.Text = currentItem.Url;
			userControlSitemap.DateTimePickerLastModification.Value = currentItem.LastModifcation;
			userControlSitemap.ComboPriority.SelectedItem = currentItem.Priority;
			userControlSitemap.ComboChangeFrequency.SelectedItem = currentItem.ChangeFrequency;

		}







		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EditForm));
            this.userControlSitemap = new Dordetro.SitemapGen.UserControlSitemap();
            this.butOK = new System.Windows.Forms.Button();
            this.panelMain.SuspendLayout();
            this.panelControls.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.userControlSitemap);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(400, 165);
            // 
            // panelControls
            // 
            this.panelControls.Controls.Add(this.butOK);
            this.panelControls.Location = new System.Drawing.Point(0, 165);
            this.panelControls.Name = "panelControls";
            this.panelControls.Size = new System.Drawing.Size(400, 40);
            this.panelControls.Controls.SetChildIndex(this.butOK, 0);
            this.panelControls.Controls.SetChildIndex(this.butDone, 0);
            // 
            // butDone
            // 
            this.butDone.Location = new System.Drawing.Point(312, 8);
            this.butDone.Name = "butDone";
            // 
            // cmbChangeFreq
            // 
            this.userControlSitemap.ComboChangeFrequency.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.userControlSitemap.ComboChangeFrequency.Location = new System.Drawing.Point(136, 48);
            this.userControlSitemap.ComboChangeFrequency.Name = "cmbChangeFreq";
            this.userControlSitemap.ComboChangeFrequency.Size = new System.Drawing.Size(121, 21);
            this.userControlSitemap.ComboChangeFrequency.TabIndex = 13;
            // 
            // cmbPriority
            // 
            this.userControlSitemap.ComboPriority.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.userControlSitemap.ComboPriority.Location = new System.Drawing.Point(136, 112);
            this.userControlSitemap.ComboPriority.Name = "cmbPriority";
            this.userControlSitemap.ComboPriority.Size = new System.Drawing.Size(121, 21);
            this.userControlSitemap.ComboPriority.TabIndex = 15;
            // 
            // userControlSitemap
            // 
            this.userControlSitemap.Controls.Add(this.userControlSitemap.ComboPriority);
            this.userControlSitemap.Controls.Add(this.userControlSitemap.ComboChangeFrequency);
            this.userControlSitemap.Controls.Add(this.userControlSitemap.DateTimePickerLastModification);
            this.userControlSitemap.Controls.Add(this.userControlSitemap.TextUrl);
            // 
            // dateTimePickerLastMod
            // 
            this.userControlSitemap.DateTimePickerLastModification.Location = new System.Drawing.Point(136, 80);
            this.userControlSitemap.DateTimePickerLastModification.Name = "dateTimePickerLastMod";
            this.userControlSitemap.DateTimePickerLastModification.Size = new System.Drawing.Size(240, 20);
            this.userControlSitemap.DateTimePickerLastModification.TabIndex = 11;
            this.userControlSitemap.Dock = System.Windows.Forms.DockStyle.Fill;
            this.userControlSitemap.Location = new System.Drawing.Point(0, 0);
            this.userControlSitemap.Name = "userControlSitemap";
            this.userControlSitemap.Size = new System.Drawing.Size(400, 165);
            this.userControlSitemap.TabIndex = 0;
            // 
            // txtUrl
            // 
            this.userControlSitemap.TextUrl.Location = new System.Drawing.Point(136, 16);
            this.userControlSitemap.TextUrl.MaxLength = 2048;
            this.userControlSitemap.TextUrl.Name = "txtUrl";
            this.userControlSitemap.TextUrl.Size = new System.Drawing.Size(240, 20);
            this.userControlSitemap.TextUrl.TabIndex = 9;
            // 
            // butOk
            // 
            this.butOK.Location = new System.Drawing.Point(224, 8);
            this.butOK.Name = "butOK";
            this.butOK.TabIndex = 0;
            this.butOK.Text = "OK";
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // EditForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(400, 205);
            this.DoneButton.Location = new System.Drawing.Point(312, 8);
            this.DoneButton.Name = "butDone";
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "EditForm";
            this.panelMain.ResumeLayout(false);
            this.panelControls.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void SetTitle()
		{
			switch(_SelectedCommand)
			{
				case Constants.Command.AddLink:
					this.Text = "Add";
					break;
				case Constants.Command.EditLink:
					this.Text = "Edit";
					break;
				case Constants.Command.ViewLink:
					this.Text = "View";
					break;
			}
		}

		private void EditLink()
		{ 
			SitemapItem item = GetItem();
			
			// If the URL is unchanged, the edited values simply overwrite the entry under the same
			// key.
			if (item.Url == _oldUrl)
			{
				_storage[_oldUrl] = item;
			}
			else
			{
				// If the storage already reports the item, any entry with the same URL causes an
				// error and a return without closing.
				if (_storage.SitemapItems.Contains(item))
				{
					foreach(SitemapItem tempItem in _storage.SitemapItems)
					{
						if (item.Url != _oldUrl) //if they are different then it means that they are actually different objects, so they shouldn't have the same url
						{
							if (tempItem.Url == item.Url) //url already exists
							{
								ShowUrlError("This url already exists");
								return;
							}
						}
					}
				}
				else //it doesn't exist yet so we override the value for the current url
				{
					// A URL that is new to the storage replaces the entry stored under the old
					// URL.
					_storage[_oldUrl] = item;
				}
			}
			Close();	
		}
		
		private void AddLink()
		{
			SitemapItem item = GetItem();
			// The form closes only after a successful add; on a duplicate it stays open with the
			// error shown.
			if (!_storage.SitemapItems.Contains(item))
			{
				_storage.SitemapItems.Add(item);
				Close();
			}
			else
			{
                ShowUrlError("This url already exists");
			}
		}

		/// <summary>
		/// Builds a fresh item from the current control values; the combo selections are cast to
		/// string.
		/// </summary>
		private SitemapItem GetItem()
		{
			//get item from controls
			SitemapItem item = new SitemapItem();
			item.Url = userControlSitemap.TextUrl.Text;
			item.ChangeFrequency = (string)userControlSitemap.ComboChangeFrequency.SelectedItem;
			item.Priority = (string)userControlSitemap.ComboPriority.SelectedItem;
			item.LastModifcation = userControlSitemap.DateTimePickerLastModification.Value;
			
			return item;
		}

		private void ShowUrlError(string message)
		{
			// Clearing first means only this message remains on the URL box.
			_validator.ClearErrors(userControlSitemap.TextUrl);
			_validator.IsCustomError(false, userControlSitemap.TextUrl, message);
		}

		#region events

		private void butOK_Click(object sender, EventArgs e)
		{
			// ViewLink has no case here, so OK and Enter do nothing in view mode.
			switch(_SelectedCommand)
			{
				case Constants.Command.AddLink:
					if (userControlSitemap.ValidateControlData())
					{
						AddLink();
					}
					break;
				
				case Constants.Command.EditLink:
					if (userControlSitemap.ValidateControlData())
					{
						EditLink();
					}
					break;
			}
		}

		private void userControlSitemap_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				// Enter reuses the OK handler, so it goes through the same validation and command
				// switch.
				butOK_Click(sender, EventArgs.Empty);
			}
		}

		#endregion
	}
}
