// Stand-in for the DevExpress WinForms controls (not served): small replacements built on the
// WinForms controls, with only the members the program's designer and code use.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class LabelControl : Label
    {
        public LabelControl() { AutoSize = true; }
    }

    public class SimpleButton : Button { }

    public class GroupControl : GroupBox { }

    public class TextEdit : TextBox
    {
        private static readonly ErrorProvider errorProvider = new ErrorProvider();

        public string ErrorText
        {
            get { return errorProvider.GetError(this); }
            set { errorProvider.SetError(this, value); }
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemCheckEdit { }
    public class RepositoryItemComboBox { }
    public class RepositoryItemButtonEdit { }
}

namespace DevExpress.XtraGrid
{
    public class GridControl : DataGridView
    {
        public GridControl() { ReadOnly = true; AllowUserToAddRows = false; }

        public void RefreshDataSource() { Refresh(); }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridView { }
}

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn { }
}
