/*
 * Handles the recovery form's button, link and tab events: comparing HO and store stock, checking
 * a runtime prerequisite in the registry, deleting site events, opening the log, moving through
 * the three-tab wizard, and fetching the update list with its matching schema and metadata
 * scripts. btnResolvePOSVersion_Click picks a downloader from the FTPSource setting and finds the
 * newest version listed for the code shown in lblHOCP. It then copies that version's two scripts
 * beside the executable as CreateScript.sql and CreateMetaData.sql and sets _posVersionResolved,
 * which btnCreate_Click checks before it builds the store database. DropDataBase undoes a failed
 * creation and sends the wizard back to its first tab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using Oracle.ManagedDataAccess.Client;
using System.Data;
using GinApps.Windows.Forms;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Common;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Configuration.Install;
using Microsoft.Win32;

namespace POSRecoveryManager
{
    public partial class POSRecoveryManager : Form
    {
        #region EVENTS

        /// <summary>
        /// Builds a per-category comparison of stock quantities from V_STOCK_VALIDATION on the
        /// Oracle side, filtered to this StoreCode, and on the SQL Server target database, then
        /// shows it in a StockViewer dialog. Any failure in either query or in the comparison is
        /// shown and logged rather than thrown.
        /// </summary>
        private void btnStockVerification_Click(object sender, EventArgs e)
        {
            try
            {
                DataTable dtStockValidation = new DataTable();

                // Reads every row of the target database view; its SYS_STOCKTYPE and Qty fields
                // supply the store quantities looked up below.
                SqlDataAdapter sdaStockValidation = new SqlDataAdapter("select * from V_STOCK_VALIDATION", TargetDBConnection);
                sdaStockValidation.Fill(dtStockValidation);

                DataTable dtOraStockValidation = new DataTable();
                // The Oracle rows drive the loop, so only categories (ENTTYPE) present on this
                // side appear in the result; categories found only in the store view are left out.
                OracleDataAdapter odaOraStockValidation = new OracleDataAdapter("select * from V_STOCK_VALIDATION where SITE_CODE=" + StoreCode, _oracleConnection);
                odaOraStockValidation.Fill(dtOraStockValidation);

                // Result schema read by StockViewer: category, HO quantity, store quantity and a
                // "Yes"/"No" mismatch flag.
                DataTable dataDifference = new DataTable();
                dataDifference.Columns.Add("Category", typeof(string));
                dataDifference.Columns.Add("hoCount", typeof(long));
                dataDifference.Columns.Add("storeCount", typeof(long));
                dataDifference.Columns.Add("mismatch", typeof(string));

                foreach (DataRow orarow in dtOraStockValidation.Rows)
                {
                    DataRow newRow = dataDifference.NewRow();
                    newRow["Category"] = orarow["ENTTYPE"];
                    newRow["hoCount"] = orarow["QTY"];
                    // When the store view returned rows, the first row whose SYS_STOCKTYPE equals
                    // this ENTTYPE supplies storeCount; no match, or an empty store view, gives 0.
                    if (dtStockValidation.Rows.Count > 0)
                        newRow["storeCount"] = dtStockValidation.Select("SYS_STOCKTYPE = '" + Convert.ToString(orarow["ENTTYPE"]) + "'").Count() > 0 ? dtStockValidation.Select("SYS_STOCKTYPE = '" + Convert.ToString(orarow["ENTTYPE"]) + "'")[0]["Qty"] : 0;
                    else
                        newRow["storeCount"] = 0;
                    // Both counts are narrowed to Int32 for the comparison, so a quantity outside
                    // the Int32 range throws OverflowException and ends in the catch. Example:
                    // hoCount 120 and storeCount 118 give "Yes"; a category missing at the store
                    // with hoCount 0 gives "No".
                    if (Convert.ToInt32(newRow["hoCount"]) == Convert.ToInt32(newRow["storeCount"]))
                        newRow["mismatch"] = "No";
                    else
                        newRow["mismatch"] = "Yes";

                    dataDifference.Rows.Add(newRow);
                }

                // ShowDialog blocks this handler until the viewer is closed.
                StockViewer viewer = new StockViewer(dataDifference);
                viewer.ShowDialog();
            }
            catch (Exception ex)
            {
                WindowsHelper.ShowMessage("Cannot compare stock at both ends.\n\nReason:\n" + ex.Message, MessageBoxIcon.Error);
                CPOSMain.Logger.LogToFile("Cannot compare stock at both ends.\n\nReason:\n" + ex.Message);
            }
        }

        /// <summary>
        /// Returns false and fills failureReason when the registry key for the runtime dependency
        /// is missing. Each key is a user-facing reason and each value a help address, and
        /// btnCreate_Click formats both into its error message. A 64-bit OS checks one dependency
        /// key and any other OS a different one; at most one entry is ever added.
        /// </summary>
        private bool PerformPrerequisiteChecks(out Dictionary<string, string> failureReason)
        {
            failureReason = new Dictionary<string, string>();
            bool checkPassed = true;
            try
            {
                if (System.Environment.Is64BitOperatingSystem)
                {

                    // OpenSubKey returns null rather than throwing when the key is absent, which
                    // is what the null test below relies on.
                    RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\Classes\Installer\Dependencies\{050d4fc8-5d48-4b8f-8972-47c82c46020f}");

                    if (key == null)
                    {
                        failureReason.Add("Visual C++ 2013 Runtime is not installed.", "https://help.example/wiki/How+To+Install+VC+2013+Redistributable+64+bit");
                        checkPassed = false;
                    }
                    else
                    {
                        // The key is only probed for existence, so it is closed straight away.
                        key.Close();
                    }
                }
                else
                {
                    RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\Classes\Installer\Dependencies\{f65db027-aff3-4070-886a-0d87064aabb1}");

                    if (key == null)
                    {
                        failureReason.Add("Visual C++ 2013 Runtime is not installed.", "https://help.example/wiki/How+To+Install+VC+2013+Redistributable+64+bit");
                        checkPassed = false;
                    }
                    else
                    {
                        key.Close();
                    }
                }
            }
            catch (Exception)
            {
                // Any exception while probing, such as denied registry access, is reported the
                // same way as a missing key.
                failureReason.Add("Visual C++ 2013 Runtime is not installed.", "https://help.example/wiki/How+To+Install+VC+2013+Redistributable+64+bit");
                checkPassed = false;
            }

            return checkPassed;
        }

        /// <summary>
        /// Deletes the psite_event rows of the given event type for this StoreCode through a fresh
        /// Oracle connection, which the using block closes. Failures are only logged, so a caller
        /// cannot tell whether the delete ran.
        /// </summary>
        private void DeleteEvent(string eventType)
        {
            try
            {
                using (OracleConnection _oLocalDBConnection = new OracleConnection(_oracleConnection))
                {
                    _oLocalDBConnection.Open();

                    // eventType is bound as the :eventType parameter, while StoreCode is formatted
                    // straight into the statement text.
                    OracleCommand cmd = new OracleCommand(string.Format("DELETE from psite_event where admsite_code={0}  and eventtype = :eventType", StoreCode), _oLocalDBConnection);
                    cmd.Parameters.Add(new OracleParameter("eventType", eventType));
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                CPOSMain.Logger.LogToFile(string.Format("{0} event cannot be deleted.\n\nReason: {1}", eventType, ex.Message));
            }
        }

        /// <summary>
        /// Opens the log file at CPOSMain.Logger.LogFilePath in a maximized Notepad window, or
        /// reports that it is missing.
        /// </summary>
        private void lblFullScreen_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (File.Exists(CPOSMain.Logger.LogFilePath))
            {
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.FileName = "notepad.exe";
                startInfo.Arguments = CPOSMain.Logger.LogFilePath;
                startInfo.WindowStyle = ProcessWindowStyle.Maximized;

                Process proc = new System.Diagnostics.Process();
                proc.StartInfo = startInfo;
                // WaitForExit runs on the UI thread, so the form stops responding until Notepad is
                // closed.
                proc.Start();
                // Wait until process closes.
                proc.WaitForExit();
            }
            else
            {
                WindowsHelper.ShowMessage("Log file not found.", MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Keeps the wizard buttons in step with the selected tab: tab 0 disables Previous, tab 2
        /// disables Next, and any other index enables both. Each time tab 2 is selected, by click
        /// or by Next, UpdateDocumentSeries runs; if it fails, lblTaskDocSeriesUpdate shows Failed
        /// and the reason is logged and shown.
        /// </summary>
        private void tabHORecovery_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabHORecovery.SelectedIndex == 0)
            {
                btnWizardPrevious.Enabled = false;
                btnWizardNext.Enabled = true;
            }
            else if (tabHORecovery.SelectedIndex == 2)
            {
                btnWizardNext.Enabled = false;
                btnWizardPrevious.Enabled = true;
                try
                {
                    UpdateDocumentSeries();
                }
                catch (Exception ex)
                {
                    lblTaskDocSeriesUpdate.Text = "Failed";
                    CPOSMain.Logger.LogToFile("Problem occured while reading document series.\n\nReason:" + ex.Message);
                    WindowsHelper.ShowMessage("Problem occured while reading document series.\n\nReason:" + ex.Message, MessageBoxIcon.Error);
                }
            }
            else
            {
                btnWizardPrevious.Enabled = true;
                btnWizardNext.Enabled = true;
            }
        }

        /// <summary>
        /// Moves forward one tab, from 0 to 1 or from 1 to 2, and does nothing on the last tab.
        /// SelectTab raises SelectedIndexChanged, which then sets the button states.
        /// </summary>
        private void btnWizardNext_Click(object sender, EventArgs e)
        {
            if (tabHORecovery.SelectedIndex == 0)
            {
                tabHORecovery.SelectTab(1);
            }
            else if (tabHORecovery.SelectedIndex == 1)
            {
                tabHORecovery.SelectTab(2);
            }
        }

        /// <summary>
        /// Mirror of the Next handler: moves from 2 to 1 or from 1 to 0, and does nothing on the
        /// first tab.
        /// </summary>
        private void btnWizardPrevious_Click(object sender, EventArgs e)
        {
            if (tabHORecovery.SelectedIndex == 1)
            {
                tabHORecovery.SelectTab(0);
            }
            else if (tabHORecovery.SelectedIndex == 2)
            {
                tabHORecovery.SelectTab(1);
            }
        }

        private void btnResolveVersion_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Runs the same steps as btnStockVerification_Click from a link label; the two bodies are
        /// separate, so a change to one does not reach the other.
        /// </summary>
        private void btnStockVerification_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                DataTable dtStockValidation = new DataTable();

                SqlDataAdapter sdaStockValidation = new SqlDataAdapter("select * from V_STOCK_VALIDATION", TargetDBConnection);
                sdaStockValidation.Fill(dtStockValidation);

                DataTable dtOraStockValidation = new DataTable();
                OracleDataAdapter odaOraStockValidation = new OracleDataAdapter("select * from V_STOCK_VALIDATION where SITE_CODE=" + StoreCode, _oracleConnection);
                odaOraStockValidation.Fill(dtOraStockValidation);

                DataTable dataDifference = new DataTable();
                dataDifference.Columns.Add("Category", typeof(string));
                dataDifference.Columns.Add("hoCount", typeof(long));
                dataDifference.Columns.Add("storeCount", typeof(long));
                dataDifference.Columns.Add("mismatch", typeof(string));

                foreach (DataRow orarow in dtOraStockValidation.Rows)
                {
                    DataRow newRow = dataDifference.NewRow();
                    newRow["Category"] = orarow["ENTTYPE"];
                    newRow["hoCount"] = orarow["QTY"];
                    if (dtStockValidation.Rows.Count > 0)
                        newRow["storeCount"] = dtStockValidation.Select("SYS_STOCKTYPE = '" + Convert.ToString(orarow["ENTTYPE"]) + "'").Count() > 0 ? dtStockValidation.Select("SYS_STOCKTYPE = '" + Convert.ToString(orarow["ENTTYPE"]) + "'")[0]["Qty"] : 0;
                    else
                        newRow["storeCount"] = 0;
                    if (Convert.ToInt32(newRow["hoCount"]) == Convert.ToInt32(newRow["storeCount"]))
                        newRow["mismatch"] = "No";
                    else
                        newRow["mismatch"] = "Yes";

                    dataDifference.Rows.Add(newRow);
                }

                StockViewer viewer = new StockViewer(dataDifference);
                viewer.ShowDialog();
            }
            catch (Exception ex)
            {
                WindowsHelper.ShowMessage("Cannot compare stock at both ends.\n\nReason:\n" + ex.Message, MessageBoxIcon.Error);
                CPOSMain.Logger.LogToFile("Cannot compare stock at both ends.\n\nReason:\n" + ex.Message);
            }
        }

        /// <summary>
        /// Resolves which POS database version to restore. It downloads Updates\Updates_100.lst,
        /// keeps the version from each line whose second field equals lblHOCP.Text and takes the
        /// highest. It then downloads that version's _schema.SQL and _metadata.SQL from
        /// Updates\SchemaScripts and copies them next to the executable. Any download or copy
        /// failure logs, sets lblPatchDownloadStatus to Failed, clears _posVersionResolved, shows a
        /// message and stops.
        /// </summary>
        private void btnResolvePOSVersion_Click(object sender, EventArgs e)
        {
            string remoteFile = string.Empty;
            string localFile = string.Empty;
            string[] tokens;
            bool fileDowloaded = false;
            bool metaDatadowloaded = false;

            // FTPSource picks the downloader, compared without regard to case: INIFILE, MIRROR1,
            // MIRROR2 or MIRROR3. For any other value _downloader is not reassigned and keeps its
            // earlier value.
            string mirrorServer = AppContext.CurrentConfiguration.AppSettings.Settings["FTPSource"].Value;

            if (mirrorServer.ToUpper() == "INIFILE")
                _downloader = DownloadFactory.GetDownloader(DownloaderBase.DownloadSource.IniFile);
            else if (mirrorServer.ToUpper() == "MIRROR1")
                _downloader = DownloadFactory.GetDownloader(DownloaderBase.DownloadSource.Mirror1);
            else if (mirrorServer.ToUpper() == "MIRROR2")
                _downloader = DownloadFactory.GetDownloader(DownloaderBase.DownloadSource.Mirror2);
            else if (mirrorServer.ToUpper() == "MIRROR3")
                _downloader = DownloadFactory.GetDownloader(DownloaderBase.DownloadSource.Mirror3);

            // Downloads go to TORDARIX\AutoUpdate2 under the machine-wide application data folder,
            // which is created on first use.
            string autoUpdatePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string localLocation = Path.Combine(autoUpdatePath, @"TORDARIX\AutoUpdate2");

            remoteFile = @"Updates\Updates_100.lst";

            if (!System.IO.Directory.Exists(localLocation))
                System.IO.Directory.CreateDirectory(localLocation);

            localFile = Path.Combine(localLocation, "Updates_100.lst");

            lblPatchDownloadStatus.Text = "Downloading";

            CPOSMain.Logger.LogToFile("1- Downloading");

            try
            {
                _downloader.Download(remoteFile, localFile, false);
                CPOSMain.Logger.LogToFile("2- Updates_100 downloaded.");
            }
            catch (Exception exDownload)
            {
                string sFailureMessage = string.Format("Update list cannot be downloaded. The default update location is set as {0}, but the location/file cannot be reached from your network system." + Environment.NewLine + "Please change the update location from HO Auto Update utility and try again.",
                mirrorServer);

                CPOSMain.Logger.LogError(exDownload);
                CPOSMain.Logger.LogToFile("3- Updates_100 cannot be downloaded.");
                _posVersionResolved = false;
                lblPatchDownloadStatus.Text = "Failed";
                WindowsHelper.ShowMessage(sFailureMessage, MessageBoxIcon.Error);
                return;
            }
            CPOSMain.Logger.LogToFile("4- Updates_100 is downloaded.");

            string entry = "";

            var versions = new List<string>();

            if (!File.Exists(localFile))
                throw new Exception(string.Format("{0} is not available.", localFile));

            using (StreamReader srAccess = new StreamReader(localFile))
            {
                // Each non-empty line is split on commas: field 0 is the version, and field 1 is
                // compared case-sensitively with lblHOCP.Text, so every line needs at least two
                // fields. Example: "0105,HO2" is kept only when lblHOCP shows HO2.
                while ((entry = srAccess.ReadLine()) != null)
                {
                    if (string.IsNullOrEmpty(entry))
                        continue;

                    tokens = entry.Split(',');

                    if (string.Compare(tokens[1], lblHOCP.Text) != 0)
                        continue;

                    versions.Add(tokens[0]);
                }
            }

            CPOSMain.Logger.LogToFile("5- Downloading create schema script...");

            // Max compares the versions as strings, not as numbers, so "9" ranks above "10", while
            // versions of equal width sort as expected. With no matching line the list is empty,
            // and Max throws InvalidOperationException, which leaves this method.
            string latestVersion = versions.Max();
            // _versionToRestore keeps the value exactly as listed; only the label shows it through
            // GetUnpaddedVersion.
            _versionToRestore = latestVersion;
            lblVersion.Text = GetUnpaddedVersion(latestVersion);
            // Script names follow <version>_schema.SQL; the metadata script further down uses
            // <version>_metadata.SQL in the same remote folder.
            string versionFile = latestVersion + "_schema.SQL";
            CPOSMain.Logger.LogToFile("6- Latest Version file" + versionFile);
            remoteFile = string.Format(@"Updates\SchemaScripts\{0}", versionFile);
            CPOSMain.Logger.LogToFile("7- RemoteFile" + remoteFile);
            localFile = Path.Combine(localLocation, versionFile);
            CPOSMain.Logger.LogToFile("8- LocalFile" + localFile);

            try
            {
                CPOSMain.Logger.LogToFile("9- Downloading schema file" + remoteFile);
                _downloader.Download(remoteFile, localFile, false);
                CPOSMain.Logger.LogToFile("10- Schema file downloaded");
                lblPatchDownloadStatus.Text = "Downloaded";
            }
            catch (Exception exDownload)
            {
                string sFailureMessage = string.Format("Database script file cannot be downloaded. The default update location is set as {0}, but the location/file cannot be reached from your network system." + Environment.NewLine + "Please change the update location from HO Auto Update utility and try again.",
                mirrorServer);
                sFailureMessage = sFailureMessage + Environment.NewLine + "Reason for failure: " + exDownload.Message;
                CPOSMain.Logger.LogError(exDownload);
                CPOSMain.Logger.LogToFile("11- Schema file cannot be downloaded");
                _posVersionResolved = false;
                lblPatchDownloadStatus.Text = "Failed";

                WindowsHelper.ShowMessage(sFailureMessage, MessageBoxIcon.Error);
                return;
            }

            try
            {
                // btnCreate_Click reads the object script from this fixed name in
                // Application.StartupPath, and the copy overwrites any earlier file.
                string scriptLocalInstallLocation = Path.Combine(Application.StartupPath, @"CreateScript.sql");
                File.Copy(localFile, scriptLocalInstallLocation, true);
                CPOSMain.Logger.LogToFile("12- Schema file moved to executable loacation.");
                // The flag set here is cleared again if the metadata download or copy fails, so at
                // the end it is true only when both scripts are in place.
                _posVersionResolved = true;
                fileDowloaded = true;
            }
            catch (Exception copyExcep)
            {
                string sCopyFailed = "File cannot be copied." + Environment.NewLine + "Reason: " + copyExcep.Message;
                CPOSMain.Logger.LogToFile(sCopyFailed);
                CPOSMain.Logger.LogToFile("13- Schema file cannot be moved to executable loacation.");
                _posVersionResolved = false;
                lblPatchDownloadStatus.Text = "Failed";
                WindowsHelper.ShowMessage(sCopyFailed, MessageBoxIcon.Error);
                return;
            }

            versionFile = latestVersion + "_metadata.SQL";
            CPOSMain.Logger.LogToFile("14- Meta Data file." + versionFile);
            remoteFile = string.Format(@"Updates\SchemaScripts\{0}", versionFile);
            CPOSMain.Logger.LogToFile("15- Meta Data file in remote location." + remoteFile);
            localFile = Path.Combine(localLocation, versionFile);
            CPOSMain.Logger.LogToFile("16- Meta Data file in local location." + localFile);
            try
            {
                CPOSMain.Logger.LogToFile("17- Downloading Meta Data file." + remoteFile);
                _downloader.Download(remoteFile, localFile, false);
                CPOSMain.Logger.LogToFile("18- Meta data file downloaded");
                lblPatchDownloadStatus.Text = "Downloaded";
            }
            catch (Exception exDownload)
            {
                string sFailureMessage = string.Format("Database script file cannot be downloaded. The default update location is set as {0}, but the location/file cannot be reached from your network system." + Environment.NewLine + "Please change the update location from HO Auto Update utility and try again.",
                mirrorServer);
                sFailureMessage = sFailureMessage + Environment.NewLine + "Reason for failure: " + exDownload.Message;
                CPOSMain.Logger.LogError(exDownload);
                CPOSMain.Logger.LogToFile("19- Meta data file cannot be downloaded");
                _posVersionResolved = false;
                lblPatchDownloadStatus.Text = "Failed";
                WindowsHelper.ShowMessage(sFailureMessage, MessageBoxIcon.Error);
                return;
            }

            try
            {
                CPOSMain.Logger.LogToFile("20- Copying meta data file");
                // CreateMetaData.sql is the name btnCreate_Click reads after it disables foreign
                // keys.
                string scriptLocalInstallLocation = Path.Combine(Application.StartupPath, @"CreateMetaData.sql");
                File.Copy(localFile, scriptLocalInstallLocation, true);
                CPOSMain.Logger.LogToFile("21- Meta data file copied to execuatble location.");
                _posVersionResolved = true;
                metaDatadowloaded = true;
            }
            catch (Exception copyExcep)
            {
                string sCopyFailed = "File cannot be copied." + Environment.NewLine + "Reason: " + copyExcep.Message;
                CPOSMain.Logger.LogToFile(sCopyFailed);
                _posVersionResolved = false;
                lblPatchDownloadStatus.Text = "Failed";
                WindowsHelper.ShowMessage(sCopyFailed, MessageBoxIcon.Error);
                return;
            }

            // Both flags are always true when this point is reached, because every failure above
            // returns early; the non-short-circuit & makes no difference here.
            if (fileDowloaded & metaDatadowloaded)
            {
                CPOSMain.Logger.LogToFile("Compatible DB scripts downloaded and moved to executable location.");
                MessageBox.Show("Compatible DB scripts downloaded and moved to executable location.", "HO Recovery", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Drops the database named NPOS, if it exists, on the server given by the host and
        /// credential text boxes. It then clears the residual-task log and progress grid and
        /// returns to the first tab. btnCreate_Click calls it when the created tables disagree with
        /// the recovery metadata. If NPOS is absent nothing happens and no message is shown.
        /// </summary>
        private void DropDataBase()
        {
            try
            {
                ServerConnection conn = new ServerConnection(txtWebDBHost.Text, txtWebDBUserName.Text, txtWebDBPassword.Text);
                Server svr = new Server(conn);
                if (svr.Databases.Contains("NPOS"))
                {
                    Database db = svr.Databases["NPOS"];
                    // Sessions are killed and the database is altered with immediate rollback
                    // before Drop, because SQL Server will not drop a database that is in use.
                    svr.KillAllProcesses(db.Name);
                    db.Alter(TerminationClause.RollbackTransactionsImmediately);
                    db.Drop();
                    txtResidualTasks.ResetText();
                    gridProgress.DataSource = null;
                    WindowsHelper.ShowMessage("Database drop successful. Try to rectify the cause and start the recovery process again.", MessageBoxIcon.Error);
                    tabHORecovery.SelectTab(0);
                }
            }
            catch (Exception ex)
            {
                WindowsHelper.ShowMessage("Database drop failed. Database still contains inconsistent data.\n\nReason: \n\n" + ex.Message, MessageBoxIcon.Error);
                CPOSMain.Logger.LogToFile("Database drop failed.\n\nReason: " + ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// disposing is true only when called through Dispose(), so the designer's component
        /// container is released then; the Form base always gets its turn.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
