// Stand-in for DevExpress's XtraGrid GridControl, which no package registry serves. Written from
// SitemapGen's calls alone: a framework DataGridView draws the rows of the grid's main view and a
// label under it shows the footer summaries.
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    public class GridControl : Control, ISupportInitialize
    {
        private DataGridView _Grid = new DataGridView();
        private Label _Footer = new Label();
        private ColumnView _MainView;
        private IList _DataSource;
        private ControlNavigator _EmbeddedNavigator = new ControlNavigator();
        private StyleCollection _Styles = new StyleCollection();

        public GridControl()
        {
            _Grid.Dock = DockStyle.Fill;
            _Grid.AllowUserToAddRows = false;
            _Grid.AllowUserToDeleteRows = false;
            _Grid.RowHeadersVisible = false;
            _Grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _Footer.Dock = DockStyle.Bottom;
            _Footer.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            Controls.Add(_Grid);
            Controls.Add(_Footer);
        }

        internal DataGridView Grid
        {
            get { return _Grid; }
        }

        internal Label Footer
        {
            get { return _Footer; }
        }

        public ColumnView MainView
        {
            get { return _MainView; }
            set { _MainView = value; }
        }

        /// <summary>
        /// Setting a list gives the main view its columns from the list's items at once.
        /// </summary>
        public IList DataSource
        {
            get { return _DataSource; }
            set
            {
                _DataSource = value;
                _MainView.PopulateColumns(value);
                RefreshDataSource();
            }
        }

        public ControlNavigator EmbeddedNavigator
        {
            get { return _EmbeddedNavigator; }
        }

        public StyleCollection Styles
        {
            get { return _Styles; }
        }

        /// <summary>
        /// Reads the bound list again.
        /// </summary>
        public void RefreshDataSource()
        {
            _MainView.RefreshData();
        }

        public void BeginInit()
        {
            ((ISupportInitialize)_Grid).BeginInit();
        }

        public void EndInit()
        {
            ((ISupportInitialize)_Grid).EndInit();
        }
    }

    public class ControlNavigator
    {
        private string _Name = string.Empty;

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
    }

    public class StyleCollection
    {
        private Hashtable _Styles = new Hashtable();

        public void AddReplace(string name, ViewStyleEx style)
        {
            _Styles[name] = style;
        }
    }

    public class StyleFormatCondition
    {
    }
}
