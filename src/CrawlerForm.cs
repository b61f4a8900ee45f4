/*
 * Borderless form that shows the storage's link list in a read-only, multi-select grid. The
 * constructor binds the grid to the storage's SitemapItems, renames and formats two columns,
 * best-fits the columns, and keeps the first item's Url as the base url. Commands that change the
 * list on any thread call SafeRefreshData, which moves the refresh onto the grid's thread when
 * needed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace Dordetro.SitemapGen
{
	/// <summary>
	/// Summary description for CrawlerForm.
	/// </summary>
	public class CrawlerForm : System.Windows.Forms.Form
	{
        private DevExpress.XtraGrid.GridControl gridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;

        #region Private Variable Section

        private delegate void RefreshDataHandler();
        private System.ComponentModel.Container components = null;

        private Dordetro.SitemapGen.Data.Storage _storage;
        /// <summary>
        /// Url of the first stored item, read once at construction. Later edits to that item do not
        /// update it.
        /// </summary>
        private string _baseUrl;
        /// <summary>
        /// Set only on a right-button release, from the point under the mouse.
        /// </summary>
        private GridHitInfo _hitInfo;

        #endregion

        #region Constructor/Distructor

        /// <summary>
        /// The data source is bound before the columns are customized and fitted, because those
        /// steps work on the view's columns and rows. RefreshData runs here before _storage is
        /// assigned.
        /// </summary>
        public CrawlerForm(Dordetro.SitemapGen.Data.Storage storage)
        {
            InitializeComponent();

            this.gridControl.DataSource = storage.SitemapItems;

            CustomizeColumns();
            RefreshData();

            this._storage = storage;
            // Throws if the storage has no items, because index 0 is read unconditionally.
            this._baseUrl = ((Dordetro.SitemapGen.Data.SitemapItem)storage.SitemapItems[0]).Url;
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
		#endregion

        #region Public property

        public DevExpress.XtraGrid.GridControl GridControl
        {
            get
            {
                return this.gridControl;
            }
        }

        public DevExpress.XtraGrid.Views.Grid.GridView GridView
        {
            get
            {
                return this.gridView;
            }
        }

        #endregion

        #region Private member

        /// <summary>
        /// Builds the grid and its view and applies one style per grid element. The view is made
        /// non-editable, with multiple selection, a footer, and no filtering, grouping or column
        /// menus. Layout stays suspended until setup ends.
        /// </summary>
        private void InitializeComponent()
        {
            this.gridControl = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl
            // 
            this.gridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl.EmbeddedNavigator.Name = "";
            this.gridControl.Location = new System.Drawing.Point(0, 0);
            this.gridControl.MainView = this.gridView;
            this.gridControl.Name = "gridControl";
            this.gridControl.Size = new System.Drawing.Size(504, 309);
            this.gridControl.Styles.AddReplace("Preview", new DevExpress.Utils.ViewStyleEx("Preview", "Grid", new System.Drawing.Font("Arial", 8F), "", true, true, false, ((DevExpress.Utils.HorzAlignment)(DevExpress.Utils.HorzAlignment.Center)), DevExpress.Utils.VertAlignment.Center, null, System.Drawing.Color.White, System.Drawing.Color.Navy, System.Drawing.Color.White, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControl.Styles.AddReplace("ColumnFilterButtonActive", new DevExpress.Utils.ViewStyleEx("ColumnFilterButtonActive", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.LightGray, System.Drawing.Color.Blue, System.Drawing.Color.WhiteSmoke, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControl.Styles.AddReplace("FooterPanel", new DevExpress.Utils.ViewStyleEx("FooterPanel", "Grid", new System.Drawing.Font("Arial", 8F), "", true, false, false, ((DevExpress.Utils.HorzAlignment)(DevExpress.Utils.HorzAlignment.Far)), DevExpress.Utils.VertAlignment.Top, null, System.Drawing.Color.Silver, System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControl.Styles.AddReplace("GroupButton", new DevExpress.Utils.ViewStyleEx("GroupButton", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.Silver, System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControl.Styles.AddReplace("FilterCloseButton", new DevExpress.Utils.ViewStyleEx("FilterCloseButton", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(212, 208, 200), System.Drawing.Color.Black, System.Drawing.Color.FromArgb(118, 170, 225), System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal));
            this.gridControl.Styles.AddReplace("EvenRow", new DevExpress.Utils.ViewStyleEx("EvenRow", "Grid", new System.Drawing.Font("Arial", 8F), ((DevExpress.Utils.StyleOptions)((DevExpress.Utils.StyleOptions.UseBackColor | DevExpress.Utils.StyleOptions.UseForeColor))), System.Drawing.Color.FromArgb(223, 223, 223), System.Drawing.Color.Black, System.Drawing.Color.GhostWhite, System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal));
            this.gridControl.Styles.AddReplace("HideSelectionRow", new DevExpress.Utils.ViewStyleEx("HideSelectionRow", "Grid", new System.Drawing.Font("Arial", 8F), ((DevExpress.Utils.StyleOptions)((((DevExpress.Utils.StyleOptions.UseBackColor | DevExpress.Utils.StyleOptions.UseForeColor) 
            | DevExpress.Utils.StyleOptions.UseFont) 
            | DevExpress.Utils.StyleOptions.UseTextOptions))), System.Drawing.Color.Gray, System.Drawing.Color.FromArgb(212, 208, 200), System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControl.Styles.AddReplace("FixedLine", new DevExpress.Utils.ViewStyleEx("FixedLine", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(58, 58, 58), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControl.Styles.AddReplace("HeaderPanel", new DevExpress.Utils.ViewStyleEx("HeaderPanel", "Grid", new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold), "", true, false, false, ((DevExpress.Utils.HorzAlignment)(DevExpress.Utils.HorzAlignment.Center)), DevExpress.Utils.VertAlignment.Top, null, System.Drawing.Color.Silver, System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControl.Styles.AddReplace("GroupPanel", new DevExpress.Utils.ViewStyleEx("GroupPanel", "Grid", new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold), "", true, false, false, ((DevExpress.Utils.HorzAlignment)(DevExpress.Utils.HorzAlignment.Center)), DevExpress.Utils.VertAlignment.Top, null, System.Drawing.Color.FromArgb(58, 110, 165), System.Drawing.Color.White, System.Drawing.Color.White, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControl.Styles.AddReplace("Empty", new DevExpress.Utils.ViewStyleEx("Empty", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(243, 243, 243), System.Drawing.Color.White, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControl.Styles.AddReplace("DetailTip", new DevExpress.Utils.ViewStyleEx("DetailTip", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.FromArgb(255, 255, 225), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControl.Styles.AddReplace("GroupFooter", new DevExpress.Utils.ViewStyleEx("GroupFooter", "Grid", new System.Drawing.Font("Arial", 8F), "", true, false, false, ((DevExpress.Utils.HorzAlignment)(DevExpress.Utils.HorzAlignment.Far)), DevExpress.Utils.VertAlignment.Top, null, System.Drawing.Color.FromArgb(202, 202, 202), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControl.Styles.AddReplace("GroupRow", new DevExpress.Utils.ViewStyleEx("GroupRow", "Grid", new System.Drawing.Font("Arial", 8F), "", true, false, false, ((DevExpress.Utils.HorzAlignment)(DevExpress.Utils.HorzAlignment.Center)), DevExpress.Utils.VertAlignment.Top, null, System.Drawing.Color.Gray, System.Drawing.Color.Silver, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControl.Styles.AddReplace("HorzLine", new DevExpress.Utils.ViewStyleEx("HorzLine", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.Silver, System.Drawing.Color.Gray, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControl.Styles.AddReplace("ColumnFilterButton", new DevExpress.Utils.ViewStyleEx("ColumnFilterButton", "Grid", new System.Drawing.Font("Arial", 8F), System.Drawing.Color.Silver, System.Drawing.Color.Gray, System.Drawing.Color.FromArgb(212, 212, 212), System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControl.Styles.AddReplace("FocusedRow", new DevExpress.Utils.ViewStyleEx("FocusedRow", "Grid", new System.Drawing.Font("Arial", 8F), ((DevExpress.Utils.StyleOptions)((((DevExpress.Utils.StyleOptions.UseBackColor | DevExpress.Utils.StyleOptions.UseForeColor) 
            | DevExpress.Utils.StyleOptions.UseFont) 
            | DevExpress.Utils.StyleOptions.UseTextOptions))), System.Drawing.Color.Navy, System.Drawing.Color.White, System.Drawing.Color.FromArgb(50, 50, 178), System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControl.Styles.AddReplace("VertLine", new DevExpress.Utils.ViewStyleEx("VertLine", "Grid", new System.Drawing.Font("Arial", 8F), "", true, false, false, ((DevExpress.Utils.HorzAlignment)(DevExpress.Utils.HorzAlignment.Center)), DevExpress.Utils.VertAlignment.Top, null, System.Drawing.Color.Silver, System.Drawing.Color.Gray, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControl.Styles.AddReplace("FocusedCell", new DevExpress.Utils.ViewStyleEx("FocusedCell", "Grid", new System.Drawing.Font("Arial", 8F), ((DevExpress.Utils.StyleOptions)((((DevExpress.Utils.StyleOptions.UseBackColor | DevExpress.Utils.StyleOptions.UseForeColor) 
            | DevExpress.Utils.StyleOptions.UseFont) 
            | DevExpress.Utils.StyleOptions.UseTextOptions))), System.Drawing.Color.FromArgb(255, 255, 225), System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControl.Styles.AddReplace("OddRow", new DevExpress.Utils.ViewStyleEx("OddRow", "Grid", new System.Drawing.Font("Arial", 8F), ((DevExpress.Utils.StyleOptions)((DevExpress.Utils.StyleOptions.UseBackColor | DevExpress.Utils.StyleOptions.UseForeColor))), System.Drawing.Color.White, System.Drawing.Color.Black, System.Drawing.Color.White, System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal));
            this.gridControl.Styles.AddReplace("SelectedRow", new DevExpress.Utils.ViewStyleEx("SelectedRow", "Grid", new System.Drawing.Font("Arial", 8F), ((DevExpress.Utils.StyleOptions)((((DevExpress.Utils.StyleOptions.UseBackColor | DevExpress.Utils.StyleOptions.UseForeColor) 
            | DevExpress.Utils.StyleOptions.UseFont) 
            | DevExpress.Utils.StyleOptions.UseTextOptions))), System.Drawing.Color.FromArgb(10, 10, 138), System.Drawing.Color.White, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControl.Styles.AddReplace("Row", new DevExpress.Utils.ViewStyleEx("Row", "Grid", new System.Drawing.Font("Arial", 8F), DevExpress.Utils.StyleOptions.UseBackColor, System.Drawing.Color.White, System.Drawing.Color.Black, System.Drawing.Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControl.Styles.AddReplace("FilterPanel", new DevExpress.Utils.ViewStyleEx("FilterPanel", "Grid", new System.Drawing.Font("Arial", 8F), "", true, false, false, ((DevExpress.Utils.HorzAlignment)(DevExpress.Utils.HorzAlignment.Center)), DevExpress.Utils.VertAlignment.Top, null, System.Drawing.Color.FromArgb(28, 80, 135), System.Drawing.Color.White, System.Drawing.Color.FromArgb(212, 208, 200), System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal));
            this.gridControl.Styles.AddReplace("RowSeparator", new DevExpress.Utils.ViewStyleEx("RowSeparator", "Grid", new System.Drawing.Font("Arial", 8F), DevExpress.Utils.StyleOptions.UseBackColor, System.Drawing.Color.White, System.Drawing.Color.Gray, System.Drawing.Color.FromArgb(243, 243, 243), System.Drawing.Drawing2D.LinearGradientMode.Horizontal));
            this.gridControl.TabIndex = 0;
            this.gridControl.Text = "gridControl1";
            // 
            // gridView
            // 
            this.gridView.GridControl = this.gridControl;
            this.gridView.Name = "gridView";
            this.gridView.OptionsBehavior.Editable = false;
            this.gridView.OptionsCustomization.AllowFilter = false;
            this.gridView.OptionsCustomization.AllowGroup = false;
            this.gridView.OptionsMenu.EnableColumnMenu = false;
            this.gridView.OptionsMenu.EnableFooterMenu = false;
            this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView.OptionsSelection.MultiSelect = true;
            this.gridView.OptionsView.ColumnAutoWidth = false;
            this.gridView.OptionsView.ShowFooter = true;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.DoubleClick += new System.EventHandler(this.gridView_DoubleClick);
            this.gridView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.gridView_MouseUp);
            // 
            // CrawlerForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(504, 309);
            this.Controls.Add(this.gridControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "CrawlerForm";
            this.Text = "CrawlerForm";
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            this.ResumeLayout(false);

        }

        private StyleFormatCondition condition = new StyleFormatCondition();

        # region UI methods

        /// <summary>
        /// Reloads the bound list, then best-fits the column widths between BeginUpdate and
        /// EndUpdate so the view redraws once. The cast to GridView holds because MainView is set
        /// to gridView.
        /// </summary>
        private void RefreshData()
        {
            if(_storage != null)
            {
            }
            this.gridControl.RefreshDataSource();
            ColumnView view = (ColumnView)this.gridControl.MainView;
            view.BeginUpdate();
            ((GridView)view).OptionsView.ColumnAutoWidth = false;
            ((GridView)view).BestFitColumns();
            view.EndUpdate();
        }

        /// <summary>
        /// Safe to call from any thread. Off the grid's thread, Invoke blocks the caller until
        /// RefreshData has run on the UI thread.
        /// </summary>
        public void SafeRefreshData()
        {
            if (this.gridControl.InvokeRequired)
            {
                RefreshDataHandler d = new RefreshDataHandler(RefreshData);
                this.gridControl.Invoke(d);
            }
            else
            {
                this.RefreshData();
            }

        }

        /// <summary>
        /// Only two field names are handled. Other columns keep their defaults. LastModifcation
        /// uses the shared date format and a count summary, which shows in the footer as "Total =
        /// N", e.g. "Total = 12" for twelve links.
        /// </summary>
        private void CustomizeColumns()
        {
            foreach (GridColumn col in this.gridView.Columns)
            {
                if (col.FieldName == "LastModifcation")
                {
                    col.Caption = "Last Modifcation";
                    col.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
                    col.DisplayFormat.FormatString = Constants.DATE_TIME_FORMAT;

                    col.SummaryItem.SummaryType = SummaryItemType.Count;
                    col.SummaryItem.DisplayFormat = "Total = {0}";
                }
                else if (col.FieldName == "ChangeFrequency")
                {
                    col.Caption = "Change Frequency";
                }
            }
        }
        
        /// <summary>
        /// Returns one url per selected row in the order GetSelectedRows gives, or an empty array
        /// when nothing is returned. Row handles are turned into SitemapItem objects through the
        /// view.
        /// </summary>
        private string[] GetSelectedUrls()
        {
            int[] rows = this.gridView.GetSelectedRows();
            string[] urls = rows != null ? new string[rows.Length] : new string[0];
            
            if (rows != null)
            {
                for(int i=0; i<rows.Length; i++)
                {
                    Dordetro.SitemapGen.Data.SitemapItem item = (Dordetro.SitemapGen.Data.SitemapItem)
                        this.gridView.GetRow(rows[i]);
                    urls[i] = item.Url;
                }
            }

            return urls;
        }

        #endregion

        /// <summary>
        /// Other mouse buttons leave the stored hit info unchanged.
        /// </summary>
        private void gridView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right) return;

            Point pt = new Point(e.X, e.Y);
            this._hitInfo = gridView.CalcHitInfo(pt);
        }

        private void gridView_DoubleClick(object sender, System.EventArgs e)
        {
        }

        #endregion



    }
}
