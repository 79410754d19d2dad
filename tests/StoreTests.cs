/*
 * Tests for picking a store from the HO's site list and showing the last exchange received from
 * and sent to it, with a status read at the HO (dxreceive, dxsend) and one read from the web
 * database's DataExchange table. Statuses are stored only inside a signature hash, so the expected
 * texts show how each signed status maps to a label. The constructor resets the HO tables and
 * webdb before each test.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using Xunit;

namespace POSRecoveryManager.Tests
{
    public class StoreTests
    {
        public StoreTests()
        {
            // Stores 103 (null in the fifth column) and 104 ('N' in the sixth) are seeded so
            // PickStore's count of two shows they are left out of the list; two web database
            // settings are seeded, dated one day back and one day ahead.
            Wizard.Sql("ho", @"delete from admsite; delete from dxreceive; delete from dxsend; delete from psite_webdb_configuration;
                insert into admsite values (101, 'Store One', 'S1', 'CUID-1', 'Y', 'Y'), (102, 'Store Two', 'S2', 'CUID-2', 'Y', 'Y'),
                    (103, 'Unpublished', 'S3', 'CUID-3', null, 'Y'), (104, 'Warehouse', 'W1', 'CUID-4', 'Y', 'N');
                insert into psite_webdb_configuration values (now() - interval '1 day', '127.0.0.1', 'sa', 'Recovery1', 'webdb'),
                    (now() + interval '1 day', 'no-such-host.invalid', 'sa', 'x', 'webdb')");
            Wizard.Sql("webdb", "delete from DataExchange");
        }

        static void Signed(string table, string cuid, int id, string status, DateTime on)
        {
            Wizard.Sql("ho", "insert into " + table + " values (@p0, @p1, 0, dbms_crypto.hash(utl_raw.cast_to_raw(@p2 || @p0), 2), @p3)", id, on, status, cuid);
        }

        /// <summary>
        /// The signature is the MD5 of the status followed by the send id, e.g. "40" with send id 5
        /// gives md5 of "405".
        /// </summary>
        static void WebSigned(int receiveId, int sendId, string status)
        {
            Wizard.Sql("webdb", "insert into DataExchange (DxReceiveId, DxSendId, Signature) values (@p0, @p1, decode(md5(@p2 || @p1), 'hex'))", receiveId, sendId, status);
        }

        /// <summary>
        /// Chooses the row with the given CUID and presses OK, or presses Cancel when no row has
        /// it; the dialog must list exactly two stores.
        /// </summary>
        static void PickStore(Wizard wizard, string cuid)
        {
            wizard.OnDialog = dialog =>
            {
                var grid = dialog.Controls.OfType<GridControl>().Single();
                Assert.Equal(2, grid.Rows.Count);
                DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => (string)r.Cells["CUID"].Value == cuid);
                if (row != null)
                    grid.CurrentCell = row.Cells[0];
                dialog.Controls.OfType<SimpleButton>().Single(b => b.Text == (row != null ? "OK" : "Cancel")).PerformClick();
            };
            wizard.Click("btnSites_Click");
        }

        [Fact]
        public void PickingAStoreShowsItsLastReceiveAndSend()
        {
            // CUID-2 has receives 11 and 12 and send 21, while receive 13 belongs to CUID-1 and
            // must not be shown.
            Signed("dxreceive", "CUID-2", 11, "30", new DateTime(2026, 3, 1));
            Signed("dxreceive", "CUID-2", 12, "30", new DateTime(2026, 3, 5));
            Signed("dxreceive", "CUID-1", 13, "30", new DateTime(2026, 3, 6));
            Signed("dxsend", "CUID-2", 21, "20", new DateTime(2026, 3, 7));
            WebSigned(12, 5, "40");
            WebSigned(0, 21, "10");
            using (var wizard = new Wizard())
            {
                PickStore(wizard, "CUID-2");
                Assert.Equal(102, wizard.Form.StoreCode);
                Assert.Equal("CUID-2", wizard.Text("txtStoreCUID"));
                Assert.Equal("Store Two", wizard.Text("lblStoreName"));
                // The latest receive, 12, is shown; local "30" reads Processed and web "40" reads
                // Resend.
                Assert.Equal(new[] { "12", new DateTime(2026, 3, 5).ToShortDateString(), "Processed", "Resend" },
                    new[] { "lblDxReceiveId", "lblLastReceivedOn", "lblLocalDXreceiveStatus", "lblWebDXreceiveStatus" }.Select(wizard.Text));
                // Local "20" reads Downloaded and web "10" reads Uploaded.
                Assert.Equal(new[] { "21", new DateTime(2026, 3, 7).ToShortDateString(), "Downloaded", "Uploaded" },
                    new[] { "lblDxSendId", "lblLastSentOn", "lblLocalSendStatus", "lblWebSendStatus" }.Select(wizard.Text));
            }
        }

        [Fact]
        public void StatusRulesOfReceiveAndSend()
        {
            // A receive signed "-10", a send signed "99" and a web send signed "30"; receive 31
            // has no DataExchange row.
            Signed("dxreceive", "CUID-1", 31, "-10", DateTime.Today);
            Signed("dxsend", "CUID-1", 41, "99", DateTime.Today);
            WebSigned(0, 41, "30");
            using (var wizard = new Wizard())
            {
                // Cancel leaves the CUID box empty.
                PickStore(wizard, "none");
                Assert.Equal("", wizard.Text("txtStoreCUID"));
                PickStore(wizard, "CUID-1");
                // The three unknown or unmatched cases read Failed, and web "30" reads Processed.
                Assert.Equal(new[] { "Failed", "Failed", "Failed", "Processed" },
                    new[] { "lblLocalDXreceiveStatus", "lblWebDXreceiveStatus", "lblLocalSendStatus", "lblWebSendStatus" }.Select(wizard.Text));
            }
        }
    }
}
