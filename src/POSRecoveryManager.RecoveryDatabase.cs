/*
 * Reads data-exchange status and web database settings, updates the recovery progress grid and
 * residual-task log, and creates, numbers and backs up the recovered store database.
 * GetSendReceiveDetails takes the newest DxReceive and DxSend rows for CUID from Oracle and
 * derives each local status from its signature. It then asks GetWebStatus for the web status,
 * after GetWebDBDetails refreshes _webConnection. btnCreate_Click needs _posVersionResolved and
 * the two scripts beside the executable: it creates the database, runs the object script, disables
 * foreign keys, loads metadata and checks the table count against recoveryInfo.
 * btnUpdateDocSeries_Click then writes document number series and enables the button for
 * btnCreateStoreDataFile_Click, which writes a full .bak backup.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using GinApps.Windows.Forms;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Transactions;
using System.Windows.Forms;

namespace POSRecoveryManager
{
    public partial class POSRecoveryManager : Form
    {
        #region Methods

        /// <summary>
        /// Fills the last-received and last-sent labels and the _lastDxReceiveDetails and
        /// _lastDxSendDetails fields from Oracle's DxReceive and DxSend tables, matched on CUID,
        /// which is bound as DBNull when null. When a table has no row for CUID, its labels and
        /// fields keep their earlier values. Any error is only logged.
        /// </summary>
        private void GetSendReceiveDetails()
        {
            try
            {
                DataTable dt = new DataTable();
                int wStatus;
                // dense_rank over id descending with selected = 1 keeps the row with the highest
                // Id. STATUS comes from hashing each candidate code joined to the Id and comparing
                // the result with the stored signature: for Id 57, a signature equal to the hash
                // of '3057' gives 30, and a signature matching no candidate gives -99.
                string _strGetSendReceiveDetails = @"select * from (select  Id, LASTMODIFIEDON, WebDXId,
                                                                CASE WHEN signature = DBMS_CRYPTO.HASH (UTL_RAW.cast_to_raw ('20' || TO_CHAR(ID)), 2) THEN 20
                                                                     WHEN signature = DBMS_CRYPTO.HASH (UTL_RAW.cast_to_raw ('30' || TO_CHAR(ID)), 2) THEN 30
                                                                     WHEN signature = DBMS_CRYPTO.HASH (UTL_RAW.cast_to_raw ('-10' || TO_CHAR(ID)), 2) THEN -10
                                                                     ELSE  -99
                                                                END STATUS
                                                                ,dense_rank() over (order by id desc)  selected
                                                                from DxReceive where SENDERCUID = :cuid ) where selected = 1";
                OracleDataAdapter _oraDA = new OracleDataAdapter(_strGetSendReceiveDetails, _oracleConnection);
                _oraDA.SelectCommand.Parameters.Add("cuid", (object)CUID ?? DBNull.Value);
                _oraDA.Fill(dt);
                if (dt.Rows.Count > 0)
                {
                    lblLastReceivedOn.Text = Convert.ToDateTime(dt.Rows[0]["LASTMODIFIEDON"]).ToShortDateString();
                    lblDxReceiveId.Text = Convert.ToInt32(dt.Rows[0]["Id"]).ToString();
                    // Local codes map to text as 30 Processed, 20 Downloaded and 10 Uploaded;
                    // anything else, including -10 and -99, shows Failed.
                    lblLocalDXreceiveStatus.Text = (Convert.ToInt32(dt.Rows[0]["STATUS"]) == 30) ? "Processed" :
                        (Convert.ToInt32(dt.Rows[0]["STATUS"]) == 20) ? "Downloaded" : (Convert.ToInt32(dt.Rows[0]["STATUS"]) == 10 ? "Uploaded" : "Failed");
                    // isSendId false makes GetWebStatus look the id up as a receive id; wStatus
                    // gets its numeric code, which is 0 when the web lookup failed.
                    lblWebDXreceiveStatus.Text = this.GetWebStatus(false, Convert.ToInt32(dt.Rows[0]["Id"]), CUID, out wStatus);

                    _lastDxReceiveDetails.DxReceiveId = Convert.ToInt32(dt.Rows[0]["Id"]);
                    _lastDxReceiveDetails.Localstatus = Convert.ToInt32(dt.Rows[0]["STATUS"]);
                    _lastDxReceiveDetails.Webstatus = wStatus;
                }

                _strGetSendReceiveDetails = @"select * from (select Id, LASTMODIFIEDON,WebDXId,
                                                            CASE WHEN signature = DBMS_CRYPTO.HASH (UTL_RAW.cast_to_raw ('20' || TO_CHAR(ID)), 2) THEN 20
                                                                 WHEN signature = DBMS_CRYPTO.HASH (UTL_RAW.cast_to_raw ('30' || TO_CHAR(ID)), 2) THEN 30
                                                                 WHEN signature = DBMS_CRYPTO.HASH (UTL_RAW.cast_to_raw ('-10' || TO_CHAR(ID)), 2) THEN -10
                                                                 ELSE  -99
                                                             END STATUS
                                                             ,dense_rank() over (order by id desc)  selected
                                                             from DxSend where ReceiverCUID = :cuid ) where selected = 1";
                _oraDA = new OracleDataAdapter(_strGetSendReceiveDetails, _oracleConnection);
                _oraDA.SelectCommand.Parameters.Add("cuid", (object)CUID ?? DBNull.Value);
                // The same DataTable is cleared and refilled for the send side; Clear removes the
                // rows but keeps the columns, which match because both queries select the same
                // column list.
                dt.Clear();
                _oraDA.Fill(dt);
                if (dt.Rows.Count > 0)
                {
                    lblLastSentOn.Text = Convert.ToDateTime(dt.Rows[0]["LASTMODIFIEDON"]).ToShortDateString();
                    lblDxSendId.Text = Convert.ToInt32(dt.Rows[0]["Id"]).ToString();
                    lblLocalSendStatus.Text = (Convert.ToInt32(dt.Rows[0]["STATUS"]) == 30) ? "Processed" :
                         (Convert.ToInt32(dt.Rows[0]["STATUS"]) == 20) ? "Downloaded" : (Convert.ToInt32(dt.Rows[0]["STATUS"]) == 10 ? "Uploaded" : "Failed");
                    // isSendId true makes GetWebStatus look up DataExchange by DxSendId.
                    lblWebSendStatus.Text = this.GetWebStatus(true, Convert.ToInt32(dt.Rows[0]["Id"]), CUID, out wStatus);

                    _lastDxSendDetails.DxSendId = Convert.ToInt32(dt.Rows[0]["Id"]);
                    _lastDxSendDetails.Localstatus = Convert.ToInt32(dt.Rows[0]["STATUS"]);
                    _lastDxSendDetails.Webstatus = wStatus;
                }
            }
            catch (Exception ex)
            {
                CPOSMain.Logger.LogToFile("Error while fetching send and receive details.\n\nReason:" + ex.Message);
            }
        }

        /// <summary>
        /// Picks the psite_webdb_configuration row with the latest EffectiveDate not after the
        /// database's current time. Its HOSTNAME, USERNAME, PASSWORD and DATABASE become a SQL
        /// Server connection string in _webConnection. With no such row _webConnection keeps its
        /// previous value, and query errors reach the caller.
        /// </summary>
        private void GetWebDBDetails()
        {
            string _sqlGetWebDetails = @"select * from psite_webdb_configuration where EffectiveDate <= SysDate order by effectivedate desc";
            OracleDataAdapter _oraDA = new OracleDataAdapter(_sqlGetWebDetails, _oracleConnection);
            DataTable _dt = new DataTable();
            _oraDA.Fill(_dt);

            if (_dt.Rows.Count > 0)
            {
                _webConnection = string.Format("Data Source= {0}; Integrated Security=false; User ID={1};Password={2};Initial Catalog={3}",
                    Convert.ToString(_dt.Rows[0]["HOSTNAME"]), Convert.ToString(_dt.Rows[0]["USERNAME"]),
                    Convert.ToString(_dt.Rows[0]["PASSWORD"]), Convert.ToString(_dt.Rows[0]["DATABASE"]));
            }
        }

        /// <summary>
        /// Returns the web-side status text for a send or receive id and puts its numeric code in
        /// status. It first refreshes the web settings and test-opens WebDBConnection. Only a
        /// failed Open skips the lookup; a failure in GetWebDBDetails is logged and the lookup is
        /// still tried. status stays 0, and the text is "Failed", when the lookup is skipped, finds
        /// no row or throws.
        /// </summary>
        private string GetWebStatus(bool isSendId, int id, string CUId, out int status)
        {
            bool connectionSuccess = true;
            status = 0;
            try
            {
                GetWebDBDetails();
                using (SqlConnection _sqlCon = new SqlConnection(this.WebDBConnection))
                {
                    try
                    {
                        // This connection only tests whether the server can be reached; the
                        // finally closes it, and the status query below uses its own connection
                        // through the SqlDataAdapter.
                        _sqlCon.Open();
                        CPOSMain.Logger.LogToFile("Web connection successful");
                    }
                    catch (Exception)
                    {
                        connectionSuccess = false;
                        CPOSMain.Logger.LogToFile("Web connection not successful");
                    }
                    finally
                    {
                        _sqlCon.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                CPOSMain.Logger.LogToFile("Error while fetching web connection details." + Environment.NewLine + Environment.NewLine +
                    "Reason: " + ex.Message);
            }

            if (connectionSuccess)
            {
                try
                {
                    // isSendId decides whether DataExchange is searched by DxSendId or by
                    // DxReceiveId, but the hash is built from DxsendId in both. For DxsendId 57, a
                    // signature equal to HASHBYTES('MD5', '3057') gives 30. The CASE has no ELSE,
                    // so a signature matching none gives NULL; converting that DBNull throws, the
                    // catch logs it, and status stays 0.
                    string _strWebStringCmd = isSendId ? string.Format(@"select CASE WHEN Signature = HASHBYTES('MD5', '10' + LTRIM(RTRIM(STR(DxsendId)))) THEN 10
                                                         WHEN  Signature = HASHBYTES('MD5', '30' + LTRIM(RTRIM(STR(DxsendId)))) THEN 30
                                                         WHEN  Signature = HASHBYTES('MD5', '-10' + LTRIM(RTRIM(STR(DxsendId)))) THEN -10
                                                         WHEN  Signature = HASHBYTES('MD5', '40' + LTRIM(RTRIM(STR(DxsendId)))) THEN 40
                                          End Status from DataExchange where DxSendId = {0}", id) :
                                          string.Format(@"select CASE WHEN Signature = HASHBYTES('MD5', '10' + LTRIM(RTRIM(STR(DxsendId)))) THEN 10
                                                         WHEN  Signature = HASHBYTES('MD5', '30' + LTRIM(RTRIM(STR(DxsendId)))) THEN 30
                                                         WHEN  Signature = HASHBYTES('MD5', '-10' + LTRIM(RTRIM(STR(DxsendId)))) THEN -10
                                                         WHEN  Signature = HASHBYTES('MD5', '40' + LTRIM(RTRIM(STR(DxsendId)))) THEN 40
                                          End Status from DataExchange where DxReceiveId = {0}", id);

                    SqlDataAdapter _sqlDA = new SqlDataAdapter(_strWebStringCmd, this.WebDBConnection);

                    DataTable dt = new DataTable();
                    _sqlDA.Fill(dt);
                    if (dt.Rows.Count > 0)
                        status = Convert.ToInt32(dt.Rows[0]["Status"]);
                }
                catch (Exception ex)
                {
                    CPOSMain.Logger.LogToFile("Error while fetching web status." + Environment.NewLine + Environment.NewLine +
                    "Reason: " + ex.Message);
                }
            }

            // Codes map to text as 30 Processed, 20 Downloaded, 10 Uploaded and 40 Resend;
            // anything else, including 0 and -10, shows Failed.
            return (status == 30) ? "Processed" :
                (status == 20) ? "Downloaded" :
                (status == 10) ? "Uploaded" :
                (status == 40) ? "Resend" : "Failed";
        }

        /// <summary>
        /// Updates the progress-grid row for one recoveryInfo row. The row is found by tableName
        /// plus code when the recovery ID is positive, otherwise by tableName alone; only the first
        /// match changes, and no match does nothing. records is always written and defaults to 0,
        /// while each time column is written only when its argument has a value, so earlier
        /// timestamps survive later calls.
        /// </summary>
        private void UpdateRowStatus(DataTable dtProgressViewer, DataRow recoveryRow, string status, long records = 0,
            DateTime? fetchStart = null, DateTime? fetchEnd = null, DateTime? populateStart = null, DateTime? populateEnd = null)
        {
            string tableToInsert = Convert.ToString(recoveryRow["POS_TABLE"]);
            int recoveryId = Convert.ToInt32(recoveryRow["ID"]);
            DataRow[] dr = null;
            if (recoveryId > 0)
                dr = dtProgressViewer.Select("tableName = '" + tableToInsert + "' and code =" + recoveryId);
            else
                dr = dtProgressViewer.Select("tableName = '" + tableToInsert + "'");
            if (dr.Length == 0)
                return;

            dr[0]["status"] = status;

            if (fetchStart.HasValue) dr[0]["fetchStart"] = fetchStart;
            if (fetchEnd.HasValue) dr[0]["fetchEnd"] = fetchEnd;
            dr[0]["records"] = records;
            if (populateStart.HasValue) dr[0]["populateStart"] = populateStart;
            if (populateEnd.HasValue) dr[0]["populateEnd"] = populateEnd;

            // RefreshDataSource and DoEvents let the grid repaint while the caller keeps the UI
            // thread busy; DoEvents also lets other queued UI events run in between.
            gridProgress.RefreshDataSource();
            Application.DoEvents();
        }

        /// <summary>
        /// Appends a timestamped "table - message" line to txtResidualTasks, writes the same text
        /// to the log, and pumps UI messages so the line shows at once.
        /// </summary>
        private void UpdateResidualTasks(string tableToInsert, string message)
        {
            txtResidualTasks.AppendText(string.Format("{0}: {1} - {2}\n", DateTime.Now, tableToInsert, message));
            CPOSMain.Logger.LogToFile(string.Format("{0}: {1} - {2}\n", DateTime.Now, tableToInsert, message));
            Application.DoEvents();
        }

        /// <summary>
        /// Same as the overload above, without a table name.
        /// </summary>
        private void UpdateResidualTasks(string message)
        {
            txtResidualTasks.AppendText(string.Format("{0}: {1}\n", DateTime.Now, message));
            CPOSMain.Logger.LogToFile(string.Format("{0}: {1}\n", DateTime.Now, message));
            Application.DoEvents();
        }

        /// <summary>
        /// Builds the next document number by replacing [YYYY], [DD] and [MM] in the prefix and
        /// suffix with the current year, day and month, unpadded, and putting effNumber + 1 between
        /// them. Example: prefix "B[MM]-", suffix "/X" and effNumber 41 in March give "B3-42/X". A
        /// null prefix or suffix throws NullReferenceException.
        /// </summary>
        private string GetNextNumber(int effNumber, string prefix, string suffix)
        {
            if (prefix.Contains("[YYYY]")) prefix = prefix.Replace("[YYYY]", DateTime.Now.Year.ToString());
            if (prefix.Contains("[DD]")) prefix = prefix.Replace("[DD]", DateTime.Now.Day.ToString());
            if (prefix.Contains("[MM]")) prefix = prefix.Replace("[MM]", DateTime.Now.Month.ToString());

            if (suffix.Contains("[YYYY]")) suffix = suffix.Replace("[YYYY]", DateTime.Now.Year.ToString());
            if (suffix.Contains("[DD]")) suffix = suffix.Replace("[DD]", DateTime.Now.Day.ToString());
            if (suffix.Contains("[MM]")) suffix = suffix.Replace("[MM]", DateTime.Now.Month.ToString());

            return prefix + (effNumber + 1) + suffix;
        }

        /// <summary>
        /// Writes document number series into the target database: one DocNumberSeries row per
        /// _dtDocCollections row, three fixed DocScheme rows with ids 1000000 to 1000002, and one
        /// DocNumberSeries row for each of those three, seeded from the latest bill and
        /// goods-return sequences. The statements run one at a time with no transaction, so a
        /// failure part way leaves the earlier rows inserted. On failure lblTaskDocSeriesUpdate
        /// shows Failed and the reason is logged with no message box; on success
        /// btnCreateStoreDataFile is enabled.
        /// </summary>
        private void btnUpdateDocSeries_Click(object sender, EventArgs e)
        {
            SqlConnection _sqlCon = null;
            try
            {
                SqlCommand _sqlCmd = null;
                _sqlCon = new SqlConnection(this.TargetDBConnection);
                _sqlCon.Open();
                string _seriesCode = "";
                int _runningSeq;

                foreach (DataRow row in _dtDocCollections.Rows)
                {
                    int docSchemeId = Convert.ToInt32(row["DocSchemeId"]);
                    int effNumber = Convert.ToInt32(row["EffNumber"]);
                    DateTime docDate = Convert.ToDateTime(row["DocDate"]);
                    int resetDay = Convert.ToInt32(row["ResetDay"]);
                    int resetMonth = Convert.ToInt32(row["ResetMonth"]);

                    // The series code is the reset day, the month abbreviation and the year in
                    // which the current period started. With ResetDay 1 and ResetMonth 4, a
                    // DocDate in February gives "1Apr" followed by the previous year, and one in
                    // May or later gives the same year.
                    if (docDate.Month < resetMonth)
                        _seriesCode = resetDay + ConvertToAbbereviatedMonth(resetMonth) + (docDate.Year - 1);
                    else
                        _seriesCode = resetDay + ConvertToAbbereviatedMonth(resetMonth) + docDate.Year;



                    _sqlCmd = new SqlCommand(string.Format("INSERT DocNumberSeries (DocSchemeId, SeriesCode, CurrentValue) VALUES (N'{0}', N'{1}', {2})", docSchemeId, _seriesCode, effNumber), _sqlCon);
                    _sqlCmd.ExecuteNonQuery();
                }

                _sqlCmd = new SqlCommand(@"INSERT INTO DocScheme(DocSchemeId,Name,PrefixFormat,SuffixFormat,SeqStartFrom,SeqSegmentLength,SeqPaddingChar,ResetType,ResetDay,ResetMonth,IsExtinct,SampleNo,MenuName,LastModifiedOn)
                                    VALUES(1000000,'GST-POS Bill','[SDI]P[FY1]-',NULL,1,7,0,'S',1,4,0,'001P1718-0000001','POS Bill',GETDATE())", _sqlCon);
                _sqlCmd.ExecuteNonQuery();

                _sqlCmd = new SqlCommand(@"INSERT INTO DocScheme(DocSchemeId,Name,PrefixFormat,SuffixFormat,SeqStartFrom,SeqSegmentLength,SeqPaddingChar,ResetType,ResetDay,ResetMonth,IsExtinct,SampleNo,MenuName,LastModifiedOn)
                                    VALUES(1000001,'GST-Goods Return','[SDI]G[FY1]-',NULL,1,7,0,'S',1,4,0,'001G1718-0000001','Goods Return',GETDATE())", _sqlCon);
                _sqlCmd.ExecuteNonQuery();

                // This insert lists no columns, so unlike the two above it relies on DOCSCHEME's
                // column order matching the values.
                _sqlCmd = new SqlCommand(@"INSERT INTO DOCSCHEME
                                    VALUES(1000002,'GST - Goods Return (w/o GST)','[SDI]T[FY1]-' ,NULL,1,7,0,'S',1,4,0,'001T1718-0000001','Goods Return', GETDATE()) "
                                    , _sqlCon);
                _sqlCmd.ExecuteNonQuery();

                // The three fixed schemes reuse the series code computed for the last
                // _dtDocCollections row. ExecuteScalar returns null when the table has no rows,
                // and Convert.ToInt32(null) is 0, so an empty posbill seeds CurrentValue 0.
                _sqlCmd = new SqlCommand("select top 1 GSTDOCSeq from posbill order by id desc", _sqlCon);
                _runningSeq = Convert.ToInt32(_sqlCmd.ExecuteScalar());
                _sqlCmd = new SqlCommand(string.Format("INSERT [dbo].[DocNumberSeries] ([DocSchemeId], [SeriesCode], [CurrentValue]) VALUES (N'1000000', N'{0}', {1})", _seriesCode, _runningSeq), _sqlCon);
                _sqlCmd.ExecuteNonQuery();

                // Goods-return documents are split by GSTDOCno: numbers containing G seed scheme
                // 1000001, and the query below takes numbers containing T for 1000002. LIKE '%G%'
                // matches G anywhere in the number.
                _sqlCmd = new SqlCommand("select top 1 GSTDOCSeq from GRTDoc where GSTDOCno like '%G%' order by id desc", _sqlCon);
                _runningSeq = Convert.ToInt32(_sqlCmd.ExecuteScalar());
                _sqlCmd = new SqlCommand(string.Format("INSERT [dbo].[DocNumberSeries] ([DocSchemeId], [SeriesCode], [CurrentValue]) VALUES (N'1000001', N'{0}', {1})", _seriesCode, _runningSeq), _sqlCon);
                _sqlCmd.ExecuteNonQuery();

                _sqlCmd = new SqlCommand("select top 1 GSTDOCSeq from GRTDoc where GSTDOCno like '%T%' order by id desc", _sqlCon);
                _runningSeq = Convert.ToInt32(_sqlCmd.ExecuteScalar());
                _sqlCmd = new SqlCommand(string.Format("INSERT [dbo].[DocNumberSeries] ([DocSchemeId], [SeriesCode], [CurrentValue]) VALUES (N'1000002', N'{0}', {1})", _seriesCode, _runningSeq), _sqlCon);
                _sqlCmd.ExecuteNonQuery();

                lblTaskDocSeriesUpdate.Text = "Done";
                // The backup step becomes available only after every series row has been written.
                btnCreateStoreDataFile.Enabled = true;
                MessageBox.Show("Document series updated successfully.", "HO Recovery", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                lblTaskDocSeriesUpdate.Text = "Failed";
                CPOSMain.Logger.LogToFile("Problem occured while updating document series.\n\nReason:" + ex.Message);
            }
            finally
            {
                if (_sqlCon != null)
                    _sqlCon.Dispose();
            }
        }

        /// <summary>
        /// Takes a full, non-incremental backup of the database named in txtWebDBDatabase, using
        /// the form's host and credentials, into RecoveredPOSDB_&lt;timestamp&gt;.bak inside
        /// txtDataFileCopiedLocation. The SQL Server service writes that path, so the folder must
        /// exist on the server's machine. The connection and database lookup come before the try,
        /// so their errors are not caught here; errors inside it are shown and logged.
        /// </summary>
        private void btnCreateStoreDataFile_Click(object sender, EventArgs e)
        {
            // Create a connection to your SQL Server instance
            ServerConnection connection = new ServerConnection(txtWebDBHost.Text, txtWebDBUserName.Text, txtWebDBPassword.Text);
            // Reference the database.
            Server sqlServer = new Server(connection);
            Database db = sqlServer.Databases[txtWebDBDatabase.Text];
            string sqlBackupFileLocation = string.Empty;
            try
            {
                // Define a Backup object variable.
                CPOSMain.Logger.LogToFile("Initializing backup operation...");
                Backup source = new Backup();

                // Specify the type of backup, the description, the name, and the database to be backed up.
                source.Action = BackupActionType.Database;
                source.Incremental = false;
                source.CopyOnly = false;
                source.BackupSetDescription = "Full backup of " + db.Name;
                source.BackupSetName = db.Name + " Full Backup";
                source.Database = db.Name;

                // Declare a BackupDeviceItem by supplying the backup device file name in the constructor, and the type of device is a file.
                string sqlBackupFile = Path.Combine(txtDataFileCopiedLocation.Text, "RecoveredPOSDB_" + DateTime.Now.ToString("ddMMMyyyy_HH_mm_ss") + ".bak");
                // The ddMMMyyyy_HH_mm_ss stamp makes each file name unique to the second.
                BackupDeviceItem destination = new BackupDeviceItem(sqlBackupFile, DeviceType.File);

                // Add the device to the Backup object.
                source.Devices.Add(destination);

                source.LogTruncation = BackupTruncateLogType.Truncate;

                // Initialize = true overwrites existing backup sets on the device instead of
                // appending to them.
                source.Initialize = true;
                source.MediaName = "Store Recovery Backup";

                //Media Description
                source.MediaDescription = "Store Recovery Full File Backup";
                source.PercentCompleteNotification = 1;
                source.SkipTapeHeader = true;
                source.UnloadTapeAfter = true;

                CPOSMain.Logger.LogToFile("Backup started.");
                //Execute sql server backup
                source.SqlBackup(sqlServer);
                CPOSMain.Logger.LogToFile("Backup completed successfully.");
                CPOSMain.Logger.LogToFile(string.Format("Backup file name: {0}.", sqlBackupFile));

                GinApps.Windows.Forms.WindowsHelper.ShowMessage("Backup completed successfully." + Environment.NewLine +
                    string.Format("Backup file name: {0}.", sqlBackupFile), MessageBoxIcon.Information);
            }
            catch (Exception ex1)
            {
                GinApps.Windows.Forms.WindowsHelper.ShowMessage("File cannot be detached.\n\nReason:" + ex1.Message, MessageBoxIcon.Error);
                CPOSMain.Logger.LogToFile("File cannot be detached.\n\nReason:" + ex1.Message);
            }
        }

        /// <summary>
        /// Marks every progress-grid row matching the recoveryInfo row, by tableName and code when
        /// the ID is positive or by tableName alone otherwise, with the error text and the status
        /// "Validation Failed". Unlike UpdateRowStatus it changes all matches and does not refresh
        /// the grid.
        /// </summary>
        private void MarkErrorInRow(DataTable dtProgressViewer, DataRow recoveryRow, string errorMessage)
        {
            DataRow[] dr = null;
            {
                string tableToInsert = Convert.ToString(recoveryRow["POS_TABLE"]);
                int recoveryId = Convert.ToInt32(recoveryRow["ID"]);
                if (recoveryId > 0)
                    dr = dtProgressViewer.Select("tableName = '" + tableToInsert + "' and code =" + recoveryId);
                else
                    dr = dtProgressViewer.Select("tableName = '" + tableToInsert + "'");

                if (dr.Length != 0)
                {
                    foreach (DataRow d in dr)
                    {
                        d.RowError = errorMessage;
                        d["Status"] = "Validation Failed";
                    }
                }
            }
        }

        /// <summary>
        /// Builds the store database named in txtWebDBDatabase. Nothing is created until
        /// _posVersionResolved is true, the server accepts the credentials and the prerequisites
        /// pass. If the database already exists, it is either dropped and recreated or, when the
        /// user declines, kept as it is with only its details shown. Creation runs
        /// CreateScript.sql, disables foreign keys through TargetDBConnection, runs
        /// CreateMetaData.sql and compares the table count with recoveryInfo.
        /// </summary>
        private void btnCreate_Click(object sender, EventArgs e)
        {
            string database = this.txtWebDBDatabase.Text;

            if (!_posVersionResolved)
            {
                WindowsHelper.ShowMessage("Compatible Database Creation script not found. Cannot proceed.", MessageBoxIcon.Error);
                return;
            }

            // The connection test uses only host, user and password, with no catalog, so it can
            // succeed before the target database exists.
            SqlConnectionStringBuilder _sqlConnBuilder = new SqlConnectionStringBuilder();
            _sqlConnBuilder.DataSource = txtWebDBHost.Text;
            _sqlConnBuilder.UserID = txtWebDBUserName.Text;
            _sqlConnBuilder.Password = txtWebDBPassword.Text;

            SqlConnection _sqlCon = new SqlConnection(_sqlConnBuilder.ConnectionString);
            try
            {
                lblValidatingWeb.Text = "Checking database connection...";
                _sqlCon.Open();
                lblValidatingWeb.Text = "Connection Successful";
                Application.DoEvents();
            }
            catch (Exception)
            {
                lblValidatingWeb.Text = "Failed";
                Application.DoEvents();
                WindowsHelper.ShowMessage("Connection failed. Please check credentials", MessageBoxIcon.Error);
                return;
            }
            finally
            {
                // The test connection is always closed and disposed; the later steps open their
                // own connections.
                if (_sqlCon.State == ConnectionState.Open)
                    _sqlCon.Close();
                _sqlCon.Dispose();
            }

            try
            {
                Dictionary<string, string> prequisiteErrorMsg;
                string _errorMsg = "";

                if (!PerformPrerequisiteChecks(out prequisiteErrorMsg))
                {
                    // Each reason and its help address are appended in turn, in the dictionary's
                    // order.
                    foreach (KeyValuePair<string, string> pair in prequisiteErrorMsg)
                        _errorMsg += string.Format("Reason:{0}\n\nAction:Visit the link: {1}", pair.Key, pair.Value);
                    WindowsHelper.ShowMessage("Recovery failed as certain prerequisite(s) are absent. Please correct the following.\n\n" + _errorMsg, MessageBoxIcon.Error);
                    return;
                }


                // Create a connection to your SQL Server instance
                ServerConnection connection = new ServerConnection(txtWebDBHost.Text, txtWebDBUserName.Text, txtWebDBPassword.Text);

                // Reference the database.
                Server sqlServer = new Server(connection);
                bool skipCreation = false;
                if (sqlServer.Databases.Contains(database))
                {
                    // Declining keeps the existing database: creation is skipped, but
                    // ShowDBDetails and the data file path at the end still run.
                    if (WindowsHelper.ShowMessage(string.Format("{0} database already exists. Do you want to drop the database and create a new one?", database), MessageBoxIcon.Question, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    {
                        try
                        {
                            Database dbase = sqlServer.Databases[database];
                            sqlServer.KillAllProcesses(dbase.Name);
                            dbase.Alter(TerminationClause.RollbackTransactionsImmediately);
                            dbase.Drop();
                        }
                        catch (Exception ex1)
                        {
                            // SMO wraps server errors, so the inner exception's message is shown
                            // when there is one.
                            WindowsHelper.ShowMessage("Drop database failed.\n\nReason:" + ((ex1.InnerException != null) ? ex1.InnerException.Message : ex1.Message), MessageBoxIcon.Error);
                            return;
                        }
                    }
                    else
                    {
                        lblValidatingWeb.Text = "Database exists and operational.";
                        skipCreation = true;
                    }
                }

                if (!skipCreation)
                {

                    pBarViewProgress.Visible = true;
                    lblProgressStatus.Visible = true;
                    // The bar runs from 1 to 4 with step 1 and starts at 1; the four PerformStep
                    // calls move it to 2, 3 and 4, and the last one stays at 4 because PerformStep
                    // stops at Maximum.
                    pBarViewProgress.Minimum = 1;
                    pBarViewProgress.Maximum = 4;
                    pBarViewProgress.Value = 1;
                    pBarViewProgress.Step = 1;
                    lblProgressStatus.Text = "Preparing store database...";
                    pBarViewProgress.PerformStep();

                    lblValidatingWeb.Text = "Creating Database...";
                    Application.DoEvents();

                    // Adding the Database object only registers it in SMO's collection; Create
                    // sends the CREATE DATABASE to the server.
                    sqlServer.Databases.Add(new Database(sqlServer, database));
                    // create database
                    sqlServer.Databases[database].Create();

                    lblValidatingWeb.Text = "Database Created.";
                    Application.DoEvents();

                    if (!File.Exists(Path.Combine(Application.StartupPath, "CreateScript.sql")))
                    {
                        WindowsHelper.ShowMessage("Object script not found.", MessageBoxIcon.Error);
                        return;
                    }

                    lblValidatingWeb.Text = "Creating Database Objects...";
                    Application.DoEvents();
                    string scriptContents = File.ReadAllText(Path.Combine(Application.StartupPath, "CreateScript.sql"));
                    sqlServer.ConnectionContext.ExecuteNonQuery(scriptContents);

                    pBarViewProgress.PerformStep();
                    lblValidatingWeb.Text = "Database Objects Created.";
                    Application.DoEvents();

                    CPOSMain.Logger.LogToFile("Disabling Foreign key constraints...");
                    using (SqlConnection sqlCon = new SqlConnection(this.TargetDBConnection))
                    {
                        sqlCon.Open();
                        // Flag 0 is passed to spForeignKeyConstraints_Enable_Disable before the
                        // metadata script runs, so the metadata rows load without foreign key
                        // checks.
                        SqlCommand sqlCmd = new SqlCommand(@"spForeignKeyConstraints_Enable_Disable", sqlCon);
                        sqlCmd.CommandType = CommandType.StoredProcedure;
                        sqlCmd.Parameters.AddWithValue("Flag", 0);
                        sqlCmd.ExecuteNonQuery();
                        pBarViewProgress.PerformStep();
                        CPOSMain.Logger.LogToFile("Foreign key constraints disabled.");

                        lblValidatingWeb.Text = "Inserting metadata...";
                        Application.DoEvents();
                        // Unlike CreateScript.sql, this file is not checked first; if it is
                        // missing, File.ReadAllText throws FileNotFoundException into the outer
                        // catch.
                        scriptContents = File.ReadAllText(Path.Combine(Application.StartupPath, "CreateMetaData.sql"));
                        sqlServer.ConnectionContext.ExecuteNonQuery(scriptContents);
                        pBarViewProgress.PerformStep();
                        lblValidatingWeb.Text = "Metadata inserted.";
                        Application.DoEvents();
                        lblValidatingWeb.Text = "Database Created and operational.";
                        Application.DoEvents();

                        DataTable dtTableCollection = new DataTable();
                        TableCollection tableCollection = sqlServer.Databases[database].Tables;
                        // recoveryInfo lists the tables to recover, and its distinct POS_Table
                        // count must equal the number of tables SMO sees in the new database. The
                        // check runs only when both counts are non-zero. Example: 120 tables in
                        // recoveryInfo and 118 in the database shows both counts and drops the
                        // database.
                        SqlDataAdapter _sqlDA = new SqlDataAdapter(@"select distinct POS_Table from recoveryInfo", sqlCon);
                        _sqlDA.Fill(dtTableCollection);

                        if (dtTableCollection.Rows.Count > 0 && tableCollection.Count > 0)
                        {
                            if (dtTableCollection.Rows.Count != tableCollection.Count)
                            {
                                WindowsHelper.ShowMessage(string.Format("There is a mismatch in table count between recovery metadata and the tables in database created just now." + Environment.NewLine +
                                    "Table count in Recovery MetaData = {0}" + Environment.NewLine +
                                    "Table count in Database = {1}", dtTableCollection.Rows.Count, tableCollection.Count),
                                    MessageBoxIcon.Error);
                                // Besides dropping, DropDataBase clears the grid and the
                                // residual-task log and returns the wizard to its first tab.
                                DropDataBase();
                                lblValidatingWeb.Text = "Database dropped.";
                                Application.DoEvents();
                                return;
                            }
                        }
                    }
                    pBarViewProgress.Visible = false;
                    lblProgressStatus.Visible = false;
                    MessageBox.Show(database + " database created.", "HO Recovery", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                ShowDBDetails();
                // The expected data file path is the server's DefaultFile folder followed by
                // <database>.mdf; the file itself is not checked.
                txtDataFileCurrentLoc.Text = sqlServer.DefaultFile + database + ".mdf";
            }
            catch (Exception ex)
            {
                lblValidatingWeb.Text = "Database creation failed.";
                pBarViewProgress.Visible = false;
                // The inner exception's message is preferred because SMO wraps the server's own
                // error.
                string innerException = (ex.InnerException != null) ? ex.InnerException.Message : ex.Message;
                CPOSMain.Logger.LogToFile("Database creation failed.\n\nReason: " + innerException);
                WindowsHelper.ShowMessage("Database creation failed.\n\nReason:" + innerException, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Runs TestLocalDB; any exception it throws is only logged, and no message is shown.
        /// </summary>
        private void btnHOConnect_Click(object sender, EventArgs e)
        {
            try
            {
                TestLocalDB();
            }
            catch (Exception ex)
            {
                CPOSMain.Logger.LogToFile("Local database connection failed.\n\nReason:" + ex.Message);
            }
        }

        /// <summary>
        /// Maps 1 to 12 to three-letter month names for series codes; any other number returns an
        /// empty string, so the month is left out of the code.
        /// </summary>
        private string ConvertToAbbereviatedMonth(int month)
        {
            switch (month)
            {
                case 1: return "Jan";
                case 2: return "Feb";
                case 3: return "Mar";
                case 4: return "Apr";
                case 5: return "May";
                case 6: return "Jun";
                case 7: return "Jul";
                case 8: return "Aug";
                case 9: return "Sep";
                case 10: return "Oct";
                case 11: return "Nov";
                case 12: return "Dec";
                default: return "";
            }
        }

        #endregion
    }
}
