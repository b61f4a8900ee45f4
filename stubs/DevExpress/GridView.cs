// Stand-in for DevExpress's XtraGrid views and columns, which no package registry serves. Written
// from SitemapGen's calls alone; the GridControl stand-in's DataGridView shows the rows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class ColumnView : ISupportInitialize
    {
        private GridControl _GridControl;
        private string _Name = string.Empty;
        private List<GridColumn> _Columns = new List<GridColumn>();

        public event EventHandler DoubleClick;
        public event MouseEventHandler MouseUp;

        public GridControl GridControl
        {
            get { return _GridControl; }
            set
            {
                _GridControl = value;
                value.Grid.DoubleClick += delegate(object sender, EventArgs e) { if (DoubleClick != null) DoubleClick(this, e); };
                value.Grid.MouseUp += delegate(object sender, MouseEventArgs e) { if (MouseUp != null) MouseUp(this, e); };
            }
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public List<GridColumn> Columns
        {
            get { return _Columns; }
        }

        /// <summary>
        /// The list item shown in the given row.
        /// </summary>
        public object GetRow(int rowHandle)
        {
            // An invalid handle such as -1 makes the Rows indexer throw in this stub, while
            // XtraGrid's GetRow returns null.
            return _GridControl.Grid.Rows[rowHandle].Tag;
        }

        public void BeginUpdate()
        {
            _GridControl.SuspendLayout();
        }

        public void EndUpdate()
        {
            _GridControl.ResumeLayout();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>
        /// Gives the view a column for each property of the list's items, unless it has columns.
        /// </summary>
        internal void PopulateColumns(IList list)
        {
            // When the view already has columns, this stub keeps them and adds none, while
            // XtraGrid's PopulateColumns deletes the existing columns and creates new ones from
            // the source.
            if (_Columns.Count > 0) return;
            foreach (PropertyDescriptor property in ListBindingHelper.GetListItemProperties(list))
            {
                GridColumn column = new GridColumn();
                column.FieldName = property.Name;
                column.Caption = property.Name;
                _Columns.Add(column);
            }
        }

        internal abstract void RefreshData();
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    using DevExpress.XtraGrid.Views.Base;

    public class GridView : ColumnView
    {
        private OptionsBehavior _OptionsBehavior = new OptionsBehavior();
        private OptionsCustomization _OptionsCustomization = new OptionsCustomization();
        private OptionsMenu _OptionsMenu = new OptionsMenu();
        private OptionsSelection _OptionsSelection = new OptionsSelection();
        private OptionsView _OptionsView = new OptionsView();

        public OptionsBehavior OptionsBehavior
        {
            get { return _OptionsBehavior; }
        }

        public OptionsCustomization OptionsCustomization
        {
            get { return _OptionsCustomization; }
        }

        public OptionsMenu OptionsMenu
        {
            get { return _OptionsMenu; }
        }

        public OptionsSelection OptionsSelection
        {
            get { return _OptionsSelection; }
        }

        public OptionsView OptionsView
        {
            get { return _OptionsView; }
        }

        /// <summary>
        /// The selected rows, top to bottom.
        /// </summary>
        public int[] GetSelectedRows()
        {
            DataGridViewSelectedRowCollection rows = GridControl.Grid.SelectedRows;
            int[] handles = new int[rows.Count];
            for (int i = 0; i < rows.Count; i++)
                handles[i] = rows[i].Index;
            Array.Sort(handles);
            return handles;
        }

        public GridHitInfo CalcHitInfo(Point pt)
        {
            // A point over no row gives -1 here, taken from DataGridView.HitTest, while XtraGrid
            // returns GridControl.InvalidRowHandle, which is int.MinValue.
            return new GridHitInfo(GridControl.Grid.HitTest(pt.X, pt.Y).RowIndex);
        }

        public void BestFitColumns()
        {
            GridControl.Grid.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
        }

        /// <summary>
        /// Fills the grid with a row for each list item, the column values as their display formats
        /// give them, and the footer with the column summaries.
        /// </summary>
        internal override void RefreshData()
        {
            DataGridView grid = GridControl.Grid;
            IList list = GridControl.DataSource;
            grid.ReadOnly = !OptionsBehavior.Editable;
            grid.MultiSelect = OptionsSelection.MultiSelect;
            grid.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            grid.Rows.Clear();
            grid.Columns.Clear();
            foreach (GridColumn column in Columns)
                grid.Columns.Add(column.FieldName, column.Caption);

            PropertyDescriptorCollection properties = ListBindingHelper.GetListItemProperties(list);
            List<string> summaries = new List<string>();
            foreach (object item in list)
            {
                object[] values = new object[Columns.Count];
                for (int i = 0; i < Columns.Count; i++)
                    values[i] = Columns[i].DisplayFormat.GetDisplayText(properties[Columns[i].FieldName].GetValue(item));
                // Cells hold the formatted text rather than the values, so sorting and editing
                // work on strings, while XtraGrid keeps the values and formats them only when
                // drawing. The Tag keeps the list item, so GetRow can return it.
                grid.Rows[grid.Rows.Add(values)].Tag = item;
            }
            // This stub writes only Count summaries, formatted with the list's item count, for
            // example "{0} files" with 3 items gives "3 files", while XtraGrid's footer also
            // computes sums, averages, minimums and maximums.
            foreach (GridColumn column in Columns)
                if (column.SummaryItem.SummaryType == SummaryItemType.Count)
                    summaries.Add(string.Format(column.SummaryItem.DisplayFormat, list.Count));
            GridControl.Footer.Text = string.Join("  ", summaries.ToArray());
            GridControl.Footer.Visible = OptionsView.ShowFooter;
        }
    }

    public class OptionsBehavior
    {
        private bool _Editable = true;

        public bool Editable
        {
            get { return _Editable; }
            set { _Editable = value; }
        }
    }

    /// <summary>
    /// The stand-in has no filter or group panel; these settings are only kept.
    /// </summary>
    public class OptionsCustomization
    {
        private bool _AllowFilter = true;
        private bool _AllowGroup = true;

        public bool AllowFilter
        {
            get { return _AllowFilter; }
            set { _AllowFilter = value; }
        }

        public bool AllowGroup
        {
            get { return _AllowGroup; }
            set { _AllowGroup = value; }
        }
    }

    /// <summary>
    /// The stand-in has no grid menus; these settings are only kept.
    /// </summary>
    public class OptionsMenu
    {
        private bool _EnableColumnMenu = true;
        private bool _EnableFooterMenu = true;
        private bool _EnableGroupPanelMenu = true;

        public bool EnableColumnMenu
        {
            get { return _EnableColumnMenu; }
            set { _EnableColumnMenu = value; }
        }

        public bool EnableFooterMenu
        {
            get { return _EnableFooterMenu; }
            set { _EnableFooterMenu = value; }
        }

        public bool EnableGroupPanelMenu
        {
            get { return _EnableGroupPanelMenu; }
            set { _EnableGroupPanelMenu = value; }
        }
    }

    public class OptionsSelection
    {
        private bool _MultiSelect;

        public bool MultiSelect
        {
            get { return _MultiSelect; }
            set { _MultiSelect = value; }
        }
    }

    public class OptionsView
    {
        private bool _ColumnAutoWidth = true;
        private bool _ShowFooter;
        private bool _ShowGroupPanel = true;

        public bool ColumnAutoWidth
        {
            get { return _ColumnAutoWidth; }
            set { _ColumnAutoWidth = value; }
        }

        public bool ShowFooter
        {
            get { return _ShowFooter; }
            set { _ShowFooter = value; }
        }

        /// <summary>
        /// The stand-in has no group panel; this setting is only kept.
        /// </summary>
        public bool ShowGroupPanel
        {
            get { return _ShowGroupPanel; }
            set { _ShowGroupPanel = value; }
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridHitInfo
    {
        private int _RowHandle;

        public GridHitInfo(int rowHandle)
        {
            _RowHandle = rowHandle;
        }

        /// <summary>
        /// The row under the point, or -1.
        /// </summary>
        public int RowHandle
        {
            get { return _RowHandle; }
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn
    {
        private string _FieldName = string.Empty;
        private string _Caption = string.Empty;
        private FormatInfo _DisplayFormat = new FormatInfo();
        private GridSummaryItem _SummaryItem = new GridSummaryItem();

        public string FieldName
        {
            get { return _FieldName; }
            set { _FieldName = value; }
        }

        public string Caption
        {
            get { return _Caption; }
            set { _Caption = value; }
        }

        public FormatInfo DisplayFormat
        {
            get { return _DisplayFormat; }
        }

        public GridSummaryItem SummaryItem
        {
            get { return _SummaryItem; }
        }
    }

    public class GridSummaryItem
    {
        private SummaryItemType _SummaryType = SummaryItemType.None;
        private string _DisplayFormat = "{0}";

        public SummaryItemType SummaryType
        {
            get { return _SummaryType; }
            set { _SummaryType = value; }
        }

        public string DisplayFormat
        {
            get { return _DisplayFormat; }
            set { _DisplayFormat = value; }
        }
    }
}
