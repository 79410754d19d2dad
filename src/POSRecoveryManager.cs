/*
 * A form collects connection details for a local Oracle database and a target SQL Server database,
 * checks that the required fields are filled, tries to open each connection, and reports the
 * outcome in labels. On load it reads GinApps.config from the application folder and picks the
 * database type from the DatabaseType setting. For Oracle it fills the host, port, service, user
 * and password fields, opens the stored connection, and shows the database banner and the
 * DB_Version and CP values read from Gateway.Packdef. The connection-string properties are rebuilt
 * from the current text box values on every read, so each test uses whatever is on screen at that
 * moment. The test methods run validation first and attempt a connection only when every required
 * field has a value.
 */
using GinApps.Windows.Forms;
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using Oracle.ManagedDataAccess.Client;
using System.IO;

using Microsoft.SqlServer.Management.Smo;
using System.Configuration;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors;

namespace POSRecoveryManager
{
    public partial class POSRecoveryManager : Form
    {
        /// <summary>
        /// Holds an Oracle connect descriptor with #HOST#, #PORT# and #SERVICE# placeholders. The
        /// constructor sets it, and BuildOracleDataSource fills the placeholders.
        /// </summary>
        private string _oracleConnectionTemplate;

        /// <summary>
        /// Opened in the Load handler. It stays null when GinApps.config is missing, because Load
        /// returns before assigning it.
        /// </summary>
        private Configuration config;
        /// <summary>
        /// Set in Load to Oracle only when the DatabaseType setting reads ORACLE in any letter
        /// case. Any other value selects SQLServer.
        /// </summary>
        private DBTypes _dbType;
        /// <summary>
        /// The stored POSLiteSQL connection string from the config, used for the connection Load
        /// opens. TestOracleConnection builds its own string instead.
        /// </summary>
        private string _oracleConnection;
        /// <summary>
        /// Service name put into the descriptor. Load sets it from the OracleService setting, or to
        /// a fixed default when no stored connection string exists.
        /// </summary>
        private string _oracleService;
        private DownloaderBase _downloader = null;
        private bool _posVersionResolved = false;
        private bool _dataImportSuccessful;
        private string _webConnection;
        private bool _recordCountMismatch = false;
        private string _versionToRestore = "";
        private string _sqlServerVersion = "";

        private LastDXReceiveDetails _lastDxReceiveDetails;
        private LastDXSendDetails _lastDxSendDetails;

        private System.ComponentModel.IContainer components = null;

        private LabelControl lblValidatingWeb;
        private SimpleButton btnRestroFromHO;
        private TextEdit txtOraclePort;
        private System.Windows.Forms.Label label8;
        private LabelControl labelControl3;
        private DevExpress.XtraGrid.GridControl gridFilter;
        private DevExpress.XtraGrid.Views.Grid.GridView gridviewFilter;
        private GridColumn gridColumn1;
        private GridColumn gridColumn2;
        private GridColumn gridColumn3;
        private GridColumn gridColumn4;
        private GridColumn gridColumn5;
        private RepositoryItemCheckEdit repositoryItemCheckEdit2;
        private RepositoryItemComboBox cmbWhen;
        private RepositoryItemComboBox cmbOperator;
        private RepositoryItemButtonEdit repositoryItemButtonEditEvent;
        private RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private System.Windows.Forms.TabControl tabHORecovery;
        private System.Windows.Forms.TabPage tabPage1;
        private LabelControl labelControl28;
        private LabelControl labelControl27;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox1;
        private LabelControl lblValidatingLocal;
        private SimpleButton btnHOConnect;
        private LabelControl labelControl10;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private LabelControl lblDxSendId;
        private LabelControl lblDxReceiveId;
        private LabelControl labelControl35;
        private LabelControl labelControl34;
        private LabelControl lblLastSentOn;
        private LabelControl lblLastReceivedOn;
        private LabelControl labelControl31;
        private LabelControl labelControl30;
        private LabelControl labelControl29;
        private SimpleButton btnSites;
        private LabelControl labelControl38;
        private System.Windows.Forms.GroupBox groupBox3;
        private DevExpress.XtraGrid.GridControl gridProgress;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewProgress;
        private GridColumn gridColumn7;
        private GridColumn gridColumn8;
        private GridColumn gridColumn9;
        private GridColumn gridColumn10;
        private GridColumn gridColumn11;
        private GridColumn gridColumn12;
        private GridColumn gridColumn13;
        private GridColumn gridColumn14;
        private RepositoryItemComboBox repositoryItemComboBox1;
        private RepositoryItemComboBox repositoryItemComboBox2;
        private RepositoryItemButtonEdit repositoryItemButtonEdit1;
        private RepositoryItemCheckEdit repositoryItemCheckEdit4;
        private RepositoryItemCheckEdit repositoryItemCheckEdit3;
        private LabelControl labelControl39;
        private System.Windows.Forms.GroupBox groupBox4;
        private GridColumn gridColumn15;
        private SimpleButton btnUpdateDocSeries;
        private LabelControl labelControl43;
        private LabelControl labelControl42;
        private SimpleButton btnCreateStoreDataFile;
        private TextEdit txtDataFileCopiedLocation;
        private LabelControl labelControl41;
        private TextEdit txtDataFileCurrentLoc;
        private LabelControl labelControl40;
        private LabelControl labelControl25;
        private System.Windows.Forms.GroupBox groupBox5;
        private LabelControl lblOracleVersion;
        private LabelControl labelControl2;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        internal LabelControl lblStoreName;
        internal TextEdit txtStoreCUID;
        private LabelControl lblWebSendStatus;
        private LabelControl lblLocalSendStatus;
        private LabelControl labelControl17;
        private LabelControl labelControl44;
        private LabelControl lblWebDXreceiveStatus;
        private LabelControl lblLocalDXreceiveStatus;
        private LabelControl labelControl5;
        private LabelControl labelControl4;
        private LabelControl labelControl8;
        private System.Windows.Forms.TextBox txtResidualTasks;
        private LabelControl labelControl11;
        private GridColumn gridColumn6;
        private System.Windows.Forms.LinkLabel lblFullScreen;
        private SimpleButton btnWizardNext;
        private SimpleButton btnWizardPrevious;
        private GroupControl grpResolvePOSVersion;
        private LabelControl labelControl26;
        private LabelControl labelControl32;
        private SimpleButton btnResolvePOSVersion;
        private LabelControl lblVersion;
        private LabelControl labelControl36;
        private GroupControl grpConnectSource;
        private TextEdit txtOraclePassword;
        private LabelControl labelControl21;
        private LabelControl labelControl23;
        private TextEdit txtOracleHost;
        private TextEdit txtOracleUser;
        private LabelControl labelControl22;
        private LabelControl lblHOCP;
        private LabelControl labelControl14;
        private LabelControl lblHOVersion;
        private LabelControl labelControl1;
        private GroupControl groupControl1;
        private SimpleButton btnCreate;
        private LabelControl lblSqlServerVersion;
        private LabelControl labelControl9;
        private LabelControl labelControl12;
        private TextEdit txtWebDBHost;
        private TextEdit txtWebDBUserName;
        private LabelControl labelControl19;
        private LabelControl labelControl7;
        private TextEdit txtWebDBPassword;
        private TextEdit txtWebDBDatabase;
        private LabelControl labelControl24;
        private System.Windows.Forms.LinkLabel btnStockVerification;
        private LabelControl lblTaskDocSeriesUpdate;
        private System.Windows.Forms.Label lblPatchDownloadStatus;
        private System.Windows.Forms.Label lblTableCount;
        private System.Windows.Forms.ProgressBar pBarViewProgress;
        private System.Windows.Forms.Label lblProgressStatus;

        public long StoreCode { get; set; }
        public string StoreName { get; set; }
        public string CUID { get; set; }

        System.Data.DataTable _dtDocCollections = null;

        /// <summary>
        /// InitializeComponent must run first because it creates the controls that the following
        /// lines set.
        /// </summary>
        public POSRecoveryManager()
        {
            InitializeComponent();
            _oracleConnectionTemplate = "(DESCRIPTION=(ADDRESS=(PROTOCOL=TCP)(HOST=#HOST#)(PORT=#PORT#))(CONNECT_DATA=(SERVICE_NAME=#SERVICE#)))";
            _dataImportSuccessful = false;
            lblSqlServerVersion.Text = "";
            btnWizardPrevious.Enabled = false;
            // The default destination folder for the data file is the current user's desktop.
            txtDataFileCopiedLocation.Text = System.Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

            
            _lastDxReceiveDetails = new LastDXReceiveDetails();
            _lastDxSendDetails = new LastDXSendDetails();
        }

        /// <summary>
        /// Built from the Oracle host, user and password fields, but in SqlClient key style and
        /// with neither port nor service. For example, host "srv1" and user "pos" give "Data
        /// Source= srv1; Integrated Security=false; User ID=pos;Password=…;".
        /// </summary>
        public string LocalDBConnection
        {
            get
            {
                return
                    "Data Source= " + txtOracleHost.Text + "; Integrated Security=false; User ID=" + txtOracleUser.Text +
                    ";Password=" + txtOraclePassword.Text + ";";
            }
        }

        /// <summary>
        /// For example, host "web1", user "sa" and database "POS" give "Data Source= web1;
        /// Integrated Security=false; User ID=sa;Password=…;Initial Catalog=POS".
        /// </summary>
        public string TargetDBConnection
        {
            get
            {
                return "Data Source= " + txtWebDBHost.Text + "; Integrated Security=false; User ID=" + txtWebDBUserName.Text +
                       ";Password=" + txtWebDBPassword.Text + ";Initial Catalog=" + txtWebDBDatabase.Text;
            }
        }

        /// <summary>
        /// Returns _webConnection unchanged; nothing shown here assigns it.
        /// </summary>
        public string WebDBConnection
        {
            get
            {
                return _webConnection;
            }
        }

        /// <summary>
        /// Shows "Validating..." and calls Application.DoEvents so the label repaints before the
        /// connection attempt blocks the UI thread. Empty fields give "Check values..." and false
        /// without any connection attempt.
        /// </summary>
        private bool TestLocalDB()
        {
            lblValidatingLocal.Text = "Validating...";
            lblValidatingLocal.Show();
            Application.DoEvents();
            if (ValidateLocalDBConnectionData() == false)
            {
                lblValidatingLocal.Text = "Check values...";
                return false;
            }
            if (TestOracleConnection())
            {
                lblValidatingLocal.Text = "Connection Successful";
                return true;
            }
            else
            {
                lblValidatingLocal.Text = "Connection Failed";
                return false;
            }
        }

        /// <summary>
        /// Same flow as TestLocalDB for the SQL Server fields, but the label text is not reset
        /// before the test. The label only has its visibility set, then the UI is pumped.
        /// </summary>
        private bool TestTargetDB()
        {
            lblValidatingWeb.Show();
            Application.DoEvents();
            if (ValidateTargetDBConnectionData() == false)
            {
                lblValidatingWeb.Text = "Check values...";
                return false;
            }
            if (TestSQLConnection())
            {
                lblValidatingWeb.Text = "Successful";
                return true;
            }
            else
            {
                lblValidatingWeb.Text = "Failed";
                return false;
            }
        }

        /// <summary>
        /// Any exception from Open is caught and turned into false, so the caller learns only
        /// success or failure, not the cause. The using block disposes the connection on both
        /// paths.
        /// </summary>
        private bool TestSQLConnection()
        {
            using (SqlConnection sql = new SqlConnection(TargetDBConnection))
            {
                try
                {
                    sql.Open();
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
                finally
                {
                    sql.Close();
                }
            }
        }

        /// <summary>
        /// Uses the descriptor built from the host, port and service plus the typed user and
        /// password, not the stored _oracleConnection. A successful result therefore reflects what
        /// is currently on screen.
        /// </summary>
        private bool TestOracleConnection() 
        {
            using (OracleConnection oracle = new OracleConnection("Data Source=" + BuildOracleDataSource() + ";User Id=" + txtOracleUser.Text + ";Password=" + txtOraclePassword.Text))
            {
                try
                {
                    oracle.Open();
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
                finally
                {
                    oracle.Close();
                }
            }
        }

        /// <summary>
        /// Checks every field rather than stopping at the first gap, so each empty field gets its
        /// own error text in one pass. The port field is not checked here.
        /// </summary>
        private bool ValidateLocalDBConnectionData()
        {
            bool isValid = true;
            if (string.IsNullOrEmpty(txtOracleHost.Text))
            {
                txtOracleHost.ErrorText = "Host (Local DB) is mandatory.";
                isValid = false;
            }

            if (string.IsNullOrEmpty(txtOracleUser.Text))
            {
                txtOracleUser.ErrorText = "Username (Local DB) is mandatory.";
                isValid = false;
            }

            if (string.IsNullOrEmpty(txtOraclePassword.Text))
            {
                txtOraclePassword.ErrorText = "Password (Local DB) is mandatory.";
                isValid = false;
            }
            return isValid;
        }

        /// <summary>
        /// Checks all four target fields in one pass, setting error text on each one that is empty.
        /// </summary>
        private bool ValidateTargetDBConnectionData()
        {
            bool isValid = true;
            if (string.IsNullOrEmpty(txtWebDBHost.Text))
            {
                txtWebDBHost.ErrorText = "Host (Web DB) is mandatory.";
                isValid = false;
            }

            if (string.IsNullOrEmpty(txtWebDBUserName.Text))
            {
                txtWebDBUserName.ErrorText = "Username (Web DB) is mandatory.";
                isValid = false;
            }

            if (string.IsNullOrEmpty(txtWebDBPassword.Text))
            {
                txtWebDBPassword.ErrorText = "Password (Web DB) is mandatory.";
                isValid = false;
            }

            if (string.IsNullOrEmpty(txtWebDBDatabase.Text))
            {
                txtWebDBDatabase.ErrorText = "Database (Web DB) is mandatory.";
                isValid = false;
            }

            return isValid;
        }

        /// <summary>
        /// Covers only the target database; the local Oracle connection is not checked.
        /// TestTargetDB repeats the field validation, so the first call only adds an early exit.
        /// </summary>
        public bool ValidateDBConnections()
        {
            if (ValidateTargetDBConnectionData() == false)
                return false;
            if (TestTargetDB() == false)
                return false;

            return true;
        }

        /// <summary>
        /// Example: host "srv1", port "1521" and service "ORCL" give
        /// "(DESCRIPTION=(ADDRESS=(PROTOCOL=TCP)(HOST=srv1)(PORT=1521))(CONNECT_DATA=(SERVICE_NAME=ORCL)))".
        /// Each placeholder appears once in the template.
        /// </summary>
        private string BuildOracleDataSource()
        {
            var strConn = _oracleConnectionTemplate;
            strConn = strConn.Replace("#HOST#", txtOracleHost.Text);
            strConn = strConn.Replace("#PORT#", txtOraclePort.Text);
            strConn = strConn.Replace("#SERVICE#", _oracleService);
            return strConn;
        }

        /// <summary>
        /// Returns early with an error message when the config file is absent, leaving config
        /// unassigned and _dbType at its default.
        /// </summary>
        private void POSRecoveryManager_Load(object sender, EventArgs e)
        {
            var rootPath = Application.StartupPath;
            var configFile = Path.Combine(rootPath, @"GinApps.config");

            if (!File.Exists(configFile))
            {
                WindowsHelper.ShowMessage(@"GinApps Configuration file does not exist, configuration cannot be saved.", MessageBoxIcon.Error);
                return;
            }

            var configMap = new ExeConfigurationFileMap
            {
                ExeConfigFilename = configFile
            };

            // The opened configuration is kept in the form and is also published through
            // AppContext.CurrentConfiguration for other code to use.
            config = AppContext.CurrentConfiguration = ConfigurationManager.OpenMappedExeConfiguration(configMap, ConfigurationUserLevel.None);

            // The DatabaseType key must be present for .Value to be read. ToUpper makes the
            // comparison case-insensitive, so "oracle" also selects Oracle.
            if (config.AppSettings.Settings["DatabaseType"].Value.ToUpper() == @"ORACLE")
                _dbType = DBTypes.Oracle;
            else
                _dbType = DBTypes.SQLServer;

            if (_dbType == DBTypes.Oracle)
            {
                // An empty POSLiteSQL string selects the default branch below instead of
                // connecting.
                _oracleConnection = config.ConnectionStrings.ConnectionStrings["POSLiteSQL"].ConnectionString;
                if (_oracleConnection.Length > 0)
                {
                    // The builder parses the user ID and password out of the stored string. Host,
                    // port and service come from separate app settings, so they can differ from
                    // the Data Source inside the stored string.
                    OracleConnectionStringBuilder sb = new OracleConnectionStringBuilder(_oracleConnection);
                    txtOracleHost.Text = config.AppSettings.Settings["OracleHost"].Value;
                    txtOraclePort.Text = config.AppSettings.Settings["OraclePort"].Value;
                    _oracleService = config.AppSettings.Settings["OracleService"].Value;
                    txtOracleUser.Text = sb.UserID;
                    txtOraclePassword.Text = sb.Password;

                    using (OracleConnection con = new OracleConnection(_oracleConnection))
                    {
                        try
                        {
                            // On failure only the label changes and Load returns, so the version
                            // labels keep their designer text.
                            con.Open();
                        }
                        catch (Exception)
                        {
                            lblValidatingLocal.Text = "Connection Failed";
                            return;
                        }
                        //This should also give the database version
                        OracleCommand cmd = new OracleCommand("select banner from v$version where upper(banner) like '%DATABASE%'", con);
                        // ExecuteScalar returns the first column of the first matching row.
                        // Convert.ToString turns a null or DBNull result into an empty string, so
                        // no matching banner leaves the label blank.
                        lblOracleVersion.Text = Convert.ToString(cmd.ExecuteScalar());

                        // A second check through the descriptor built from the fields just filled.
                        // "Connected" therefore means the settings-based descriptor also works,
                        // not just the stored string.
                        if (TestOracleConnection())
                            lblValidatingLocal.Text = "Connected";
                        else
                            lblValidatingLocal.Text = "Connection Failed";

                        //Get version of POS at HO
                        var da = new OracleDataAdapter("select DB_Version,CP from Gateway.Packdef", con);
                        DataTable dt = new DataTable();
                        da.Fill(dt);

                        // Only the first row is read. "DB_VERSION" still finds the selected
                        // DB_Version column because DataTable column lookup falls back to a
                        // case-insensitive match. With no rows, both labels keep their designer
                        // text.
                        if (dt.Rows.Count > 0)
                        {
                            lblHOVersion.Text = Convert.ToString(dt.Rows[0]["DB_VERSION"]);
                            lblHOCP.Text = Convert.ToString(dt.Rows[0]["CP"]);
                        }
                    }

                }
                else
                {
                    // The default applies only when no stored connection string exists. User and
                    // password are cleared, while host and port keep whatever they held.
                    _oracleService = "TORDARIX";//Default
                    txtOracleUser.Text = "";
                    txtOraclePassword.Text = "";
                }
            }

        }

        /// <summary>
        /// ShowDBDetails runs whether or not the connection test succeeded. An exception from
        /// either call is shown in an error message box instead of propagating out of the click
        /// handler.
        /// </summary>
        private void btnWebDBTest_Click(object sender, EventArgs e)
        {
            try
            {
                TestTargetDB();
                ShowDBDetails();
            }
            catch (Exception ex)
            {
                WindowsHelper.ShowMessage(string.Format("An error occured.\n\n{0}", ex.Message), MessageBoxIcon.Error);
            }
        }

    }
}
