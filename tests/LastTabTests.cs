/*
 * Tests for the wizard's last tab. They read the newest document numbers and write them as
 * document number series, back the recovery database up as a store data file and attach it as
 * Ho_Recovery, and compare HO stock with store stock. Each test builds NPOS through Wizard, seeds
 * tables with Wizard.Sql, invokes the form's private handlers by name, and checks labels, grids,
 * message box texts and query results.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using Xunit;

namespace POSRecoveryManager.Tests
{
    public class LastTabTests
    {
        /// <summary>
        /// Turns each row into the named columns' values joined by spaces, so a whole table is
        /// compared as one string array; a DBNull value becomes an empty string through
        /// Convert.ToString.
        /// </summary>
        static string[] Rows(DataTable table, params string[] columns) =>
            table.Rows.Cast<DataRow>().Select(row => string.Join(" ", columns.Select(column => Convert.ToString(row[column])))).ToArray();

        [Fact]
        public void DocumentSeriesAreReadOnTheLastTabAndWritten()
        {
            using (var wizard = new Wizard())
            {
                wizard.CreateRecoveryDatabase();
                // Adds scheme 5 with prefix C that resets on 1 April, bills under schemes 4 and 5,
                // one credit note and three goods returns, one of them under scheme 6.
                Wizard.Sql("NPOS", @"insert into DocScheme (DocSchemeId, Name, PrefixFormat, ResetDay, ResetMonth, MenuName) values (5, 'Counter 2', 'C', 1, 4, 'POS Bill');
                    insert into POSBill values (1, '001B0000041', '2024-03-09', 1, 4), (2, '001B0000042', '2024-03-10', 1, 5), (3, 'C000012', '2024-03-08', 5, 3);
                    insert into POSBillCN values (1, 'CN00007', '2024-05-10', 2);
                    insert into GRTDoc values (1, 'GRT00003', '2024-05-11', 4, '001G2425-0000009', 9), (2, 'GRT00002', '2024-05-11', 4, '001T2425-0000004', 4),
                        (3, 'R000099', '2024-05-12', 6, null, null)");
                // Called directly, GetDocDetail gives a single POSBill row here: the bill with Id
                // 3.
                Assert.Equal("3 C000012", Rows(wizard.Form.GetDocDetail("POSBill"), "Id", "BillNo").Single());
                // Two Next clicks reach the third tab, which fills gridFilter.
                wizard.Click("btnWizardNext_Click");
                wizard.Click("btnWizardNext_Click");
                var grid = (DataTable)wizard.Get<GridControl>("gridFilter").DataSource;
                // One row per listed document type and scheme, with the number part and the next
                // number behind the prefix, e.g. 001B0000042 gives 42 and B43, and CN00007 gives 7
                // and CN8; GRT00002 is listed although GRT00003 has the higher number, and the
                // scheme 6 return gets no row.
                Assert.Equal(new[] { "POS Bill 001B0000042 42 [SDI]B43", "POS Bill C000012 12 C13", "Credit Note CN00007 7 CN8", "Goods Return GRT00002 2 GRT3" },
                    Rows(grid, "DocType", "DocNo", "EffNumber", "EffDocNumber"));

                // Writing the series sets the task label and enables the next step's button.
                wizard.Click("btnUpdateDocSeries_Click");
                Assert.Equal("Done", wizard.Text("lblTaskDocSeriesUpdate"));
                Assert.True(wizard.Get<Control>("btnCreateStoreDataFile").Enabled);
                // the series starts at the reset day and month (1 April) of the document's year, or of the year before
                Assert.Equal(new[] { "1 1Apr2023 42", "5 1Apr2023 12", "2 1Apr2024 7", "4 1Apr2024 2", "1000000 1Apr2024 3", "1000001 1Apr2024 9", "1000002 1Apr2024 4" },
                    Rows(Wizard.Sql("NPOS", "select * from DocNumberSeries order by Id"), "DocSchemeId", "SeriesCode", "CurrentValue"));
                Assert.Equal(8, Wizard.Sql("NPOS", "select * from DocScheme").Rows.Count);

                // Pointed at webdb, the same update fails, shows Failed and leaves its error line
                // in the program's log file.
                wizard.TargetDatabase(database: "webdb");
                wizard.Click("btnUpdateDocSeries_Click");
                Assert.Equal("Failed", wizard.Text("lblTaskDocSeriesUpdate"));
                Assert.Contains("Problem occured while updating document series.", File.ReadAllText(CPOSMain.Logger.LogFilePath));
            }
        }

        [Fact]
        public void StoreDataFileIsABackupThatAttachesAsHoRecovery()
        {
            // A fresh folder per run, so Single below sees only the backup made here.
            string folder = Path.Combine(Path.GetTempPath(), "store-data-" + Guid.NewGuid());
            Directory.CreateDirectory(folder);
            // Dropped first so the attach further down isn't refused as it is at the end of this
            // test.
            Wizard.Sql("postgres", "drop database if exists ho_recovery");
            using (var wizard = new Wizard())
            {
                wizard.CreateRecoveryDatabase();
                // A folder that doesn't exist makes the backup fail with this message.
                wizard.Set("txtDataFileCopiedLocation", folder + "/missing");
                wizard.Click("btnCreateStoreDataFile_Click");
                Assert.StartsWith("File cannot be detached.", wizard.Message);

                wizard.Set("txtDataFileCopiedLocation", folder);
                wizard.Click("btnCreateStoreDataFile_Click");
                // Single also checks that exactly one backup file was written.
                string backup = Directory.GetFiles(folder, "RecoveredPOSDB_*.bak").Single();
                Assert.Equal("Backup completed successfully." + Environment.NewLine + "Backup file name: " + backup + ".", wizard.Message);

                // CreateDatabase checks for an empty path, then for a missing file, before it goes
                // to the server.
                wizard.Form.CreateDatabase("");
                Assert.Equal("Template MDF file location is not selected.", wizard.Message);
                wizard.Form.CreateDatabase(folder + "/none.bak");
                Assert.Equal("Specified template MDF file does not exist.", wizard.Message);

                // The next two message boxes are answered in this order: OK, then Yes.
                wizard.Answers.Enqueue(DialogResult.OK);
                wizard.Answers.Enqueue(DialogResult.Yes);
                wizard.Form.CreateDatabase(backup);
                // After the attach, the target database box names the new database, and its
                // SysInfo carries the HO version the scripts were resolved for.
                Assert.Equal("Ho_Recovery", wizard.Text("txtWebDBDatabase"));
                Assert.Equal("001002003", Wizard.Sql("Ho_Recovery", "select Version from SysInfo").Rows[0][0]);
                // the template is copied to the server's data folder and the copy is attached
                Assert.EndsWith("/Ho_Recovery.mdf", wizard.Text("txtDataFileCurrentLoc"));
                // The attached file is a byte-for-byte copy of the backup.
                Assert.Equal(File.ReadAllBytes(backup), File.ReadAllBytes(wizard.Text("txtDataFileCurrentLoc")));

                // A second attach under the same name is refused with this message.
                wizard.Form.CreateDatabase(backup);
                Assert.Equal("A database with the name Ho_Recovery already exists on the server. Cannot create new database.", wizard.Message);
            }
        }

        [Fact]
        public void StockVerificationComparesHOAndStoreStock()
        {
            // Store 102 has Saleable 6 + 4 = 10 and Damaged 3 at the HO; store 101's Damaged row
            // must not be counted.
            Wizard.Sql("ho", "delete from site_stock; insert into site_stock values (102, 'Saleable', 6), (102, 'Saleable', 4), (102, 'Damaged', 3), (101, 'Damaged', 2)");
            using (var wizard = new Wizard())
            {
                wizard.CreateRecoveryDatabase();
                // Sets the store directly instead of picking it from the site list.
                wizard.Form.StoreCode = 102;
                DataTable shown = null;
                // Keeps the comparison grid's table and closes the dialog so the handler returns.
                wizard.OnDialog = dialog =>
                {
                    shown = (DataTable)dialog.Controls.OfType<GridControl>().Single().DataSource;
                    dialog.Close();
                };
                wizard.Click("btnStockVerification_LinkClicked");
                // With an empty store Stock table every store count is 0, so both categories
                // mismatch; rows are sorted because their order isn't checked.
                Assert.Equal(new[] { "Damaged 3 0 Yes", "Saleable 10 0 Yes" }, Rows(shown, "Category", "hoCount", "storeCount", "mismatch").OrderBy(row => row));

                Wizard.Sql("NPOS", "insert into Stock (StockType, Qty) values ('Saleable', 10), ('Damaged', 2)");
                wizard.Click("btnStockVerification_LinkClicked");
                // Saleable 10 against 10 matches; Damaged 3 against 2 doesn't.
                Assert.Equal(new[] { "Damaged 3 2 Yes", "Saleable 10 10 No" }, Rows(shown, "Category", "hoCount", "storeCount", "mismatch").OrderBy(row => row));

                // A wrong password makes the comparison fail with a message box.
                wizard.TargetDatabase("wrong");
                wizard.Click("btnStockVerification_LinkClicked");
                Assert.StartsWith("Cannot compare stock at both ends.", wizard.Message);
            }
        }
    }
}
