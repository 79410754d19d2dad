/*
 * Displays a supplied DataTable in a fixed-size dialog grid, with a Close button that also answers
 * Escape and ends the dialog as Cancel.
 */
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;

namespace POSRecoveryManager
{
    // Shows the stock comparison: per category the HO and store quantities and whether they differ.
    public class StockViewer : Form
    {
        private GridControl gridStock;
        private SimpleButton btnClose;

        public StockViewer(DataTable stock)
        {
            InitializeComponent();
            // Binding must follow InitializeComponent, since gridStock is null until that method
            // creates it.
            gridStock.DataSource = stock;
        }

        private void InitializeComponent()
        {
            this.gridStock = new GridControl();
            this.btnClose = new SimpleButton();
            this.gridStock.Location = new System.Drawing.Point(8, 8);
            this.gridStock.Size = new System.Drawing.Size(460, 260);
            this.btnClose.Location = new System.Drawing.Point(384, 278);
            this.btnClose.Text = "Close";
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(476, 312);
            this.Controls.AddRange(new Control[] { this.gridStock, this.btnClose });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Stock Verification";
        }
    }
}
