/*
 * Presents a caller-supplied table in a modal grid and writes the current row back onto the owner
 * form; Enter runs the OK handler, while Cancel or Escape closes without changing the owner.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;

namespace POSRecoveryManager
{
    // Lists the HO's published POS sites; OK hands the chosen one's code, name and CUID to the owner.
    public class StoreLookup : Form
    {
        private readonly POSRecoveryManager owner;
        private GridControl gridStores;
        private SimpleButton btnOK;
        private SimpleButton btnCancel;

        public StoreLookup(DataTable stores, POSRecoveryManager owner)
        {
            this.owner = owner;
            InitializeComponent();
            gridStores.DataSource = stores;
        }

        private void InitializeComponent()
        {
            this.gridStores = new GridControl();
            this.btnOK = new SimpleButton();
            this.btnCancel = new SimpleButton();
            this.gridStores.Location = new System.Drawing.Point(8, 8);
            this.gridStores.Size = new System.Drawing.Size(520, 300);
            this.gridStores.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.gridStores.MultiSelect = false;
            this.btnOK.Location = new System.Drawing.Point(352, 318);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.Location = new System.Drawing.Point(444, 318);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(536, 352);
            this.Controls.AddRange(new Control[] { this.gridStores, this.btnOK, this.btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Select Store";
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // With no current row the click is ignored and the dialog stays open.
            if (gridStores.CurrentRow == null)
                return;
            // The cast relies on the grid being bound to a DataTable, whose rows surface as
            // DataRowView.
            DataRowView store = (DataRowView)gridStores.CurrentRow.DataBoundItem;
            owner.StoreCode = Convert.ToInt64(store["CODE"]);
            owner.StoreName = Convert.ToString(store["NAME"]);
            owner.CUID = Convert.ToString(store["CUID"]);
            // Assigning DialogResult closes the modal dialog, reached only after all three owner
            // fields are set.
            DialogResult = DialogResult.OK;
        }
    }
}
