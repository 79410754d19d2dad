namespace POSRecoveryManager
{
    partial class POSRecoveryManager
    {
        private DevExpress.XtraEditors.SimpleButton btnWebDBTest;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.tabHORecovery = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.btnWizardPrevious = new DevExpress.XtraEditors.SimpleButton();
            this.btnWizardNext = new DevExpress.XtraEditors.SimpleButton();
            this.grpConnectSource = new DevExpress.XtraEditors.GroupControl();
            this.labelControl21 = new DevExpress.XtraEditors.LabelControl();
            this.txtOracleHost = new DevExpress.XtraEditors.TextEdit();
            this.labelControl22 = new DevExpress.XtraEditors.LabelControl();
            this.txtOraclePort = new DevExpress.XtraEditors.TextEdit();
            this.labelControl23 = new DevExpress.XtraEditors.LabelControl();
            this.txtOracleUser = new DevExpress.XtraEditors.TextEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.txtOraclePassword = new DevExpress.XtraEditors.TextEdit();
            this.btnHOConnect = new DevExpress.XtraEditors.SimpleButton();
            this.lblValidatingLocal = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.lblOracleVersion = new DevExpress.XtraEditors.LabelControl();
            this.labelControl14 = new DevExpress.XtraEditors.LabelControl();
            this.lblHOVersion = new DevExpress.XtraEditors.LabelControl();
            this.labelControl26 = new DevExpress.XtraEditors.LabelControl();
            this.lblHOCP = new DevExpress.XtraEditors.LabelControl();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            this.txtStoreCUID = new DevExpress.XtraEditors.TextEdit();
            this.btnSites = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
            this.lblStoreName = new DevExpress.XtraEditors.LabelControl();
            this.labelControl29 = new DevExpress.XtraEditors.LabelControl();
            this.lblDxReceiveId = new DevExpress.XtraEditors.LabelControl();
            this.labelControl30 = new DevExpress.XtraEditors.LabelControl();
            this.lblLastReceivedOn = new DevExpress.XtraEditors.LabelControl();
            this.labelControl31 = new DevExpress.XtraEditors.LabelControl();
            this.lblLocalDXreceiveStatus = new DevExpress.XtraEditors.LabelControl();
            this.lblWebDXreceiveStatus = new DevExpress.XtraEditors.LabelControl();
            this.labelControl34 = new DevExpress.XtraEditors.LabelControl();
            this.lblDxSendId = new DevExpress.XtraEditors.LabelControl();
            this.labelControl35 = new DevExpress.XtraEditors.LabelControl();
            this.lblLastSentOn = new DevExpress.XtraEditors.LabelControl();
            this.labelControl44 = new DevExpress.XtraEditors.LabelControl();
            this.lblLocalSendStatus = new DevExpress.XtraEditors.LabelControl();
            this.lblWebSendStatus = new DevExpress.XtraEditors.LabelControl();
            this.grpResolvePOSVersion = new DevExpress.XtraEditors.GroupControl();
            this.btnResolvePOSVersion = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl32 = new DevExpress.XtraEditors.LabelControl();
            this.lblVersion = new DevExpress.XtraEditors.LabelControl();
            this.labelControl36 = new DevExpress.XtraEditors.LabelControl();
            this.lblPatchDownloadStatus = new System.Windows.Forms.Label();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
            this.txtWebDBHost = new DevExpress.XtraEditors.TextEdit();
            this.labelControl19 = new DevExpress.XtraEditors.LabelControl();
            this.txtWebDBUserName = new DevExpress.XtraEditors.TextEdit();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.txtWebDBPassword = new DevExpress.XtraEditors.TextEdit();
            this.labelControl24 = new DevExpress.XtraEditors.LabelControl();
            this.txtWebDBDatabase = new DevExpress.XtraEditors.TextEdit();
            this.btnWebDBTest = new DevExpress.XtraEditors.SimpleButton();
            this.btnCreate = new DevExpress.XtraEditors.SimpleButton();
            this.lblValidatingWeb = new DevExpress.XtraEditors.LabelControl();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.lblSqlServerVersion = new DevExpress.XtraEditors.LabelControl();
            this.lblProgressStatus = new System.Windows.Forms.Label();
            this.pBarViewProgress = new System.Windows.Forms.ProgressBar();
            this.gridProgress = new DevExpress.XtraGrid.GridControl();
            this.labelControl38 = new DevExpress.XtraEditors.LabelControl();
            this.txtResidualTasks = new System.Windows.Forms.TextBox();
            this.lblFullScreen = new System.Windows.Forms.LinkLabel();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.gridFilter = new DevExpress.XtraGrid.GridControl();
            this.btnUpdateDocSeries = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl39 = new DevExpress.XtraEditors.LabelControl();
            this.lblTaskDocSeriesUpdate = new DevExpress.XtraEditors.LabelControl();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.labelControl40 = new DevExpress.XtraEditors.LabelControl();
            this.txtDataFileCurrentLoc = new DevExpress.XtraEditors.TextEdit();
            this.labelControl41 = new DevExpress.XtraEditors.LabelControl();
            this.txtDataFileCopiedLocation = new DevExpress.XtraEditors.TextEdit();
            this.btnCreateStoreDataFile = new DevExpress.XtraEditors.SimpleButton();
            this.btnStockVerification = new System.Windows.Forms.LinkLabel();
            this.tabHORecovery.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.grpConnectSource.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.grpResolvePOSVersion.SuspendLayout();
            this.groupControl1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabHORecovery
            // 
            this.tabHORecovery.Controls.Add(this.tabPage1);
            this.tabHORecovery.Controls.Add(this.tabPage2);
            this.tabHORecovery.Controls.Add(this.tabPage3);
            this.tabHORecovery.Location = new System.Drawing.Point(8, 8);
            this.tabHORecovery.Name = "tabHORecovery";
            this.tabHORecovery.Size = new System.Drawing.Size(744, 470);
            this.tabHORecovery.SelectedIndexChanged += new System.EventHandler(this.tabHORecovery_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.grpConnectSource);
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Controls.Add(this.grpResolvePOSVersion);
            this.tabPage1.Controls.Add(this.groupControl1);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Text = "HO and Recovery Database";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.gridProgress);
            this.tabPage2.Controls.Add(this.labelControl38);
            this.tabPage2.Controls.Add(this.txtResidualTasks);
            this.tabPage2.Controls.Add(this.lblFullScreen);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Text = "Progress";
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.groupBox4);
            this.tabPage3.Controls.Add(this.groupBox5);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Text = "Document Series and Data File";
            // 
            // btnWizardPrevious
            // 
            this.btnWizardPrevious.Location = new System.Drawing.Point(572, 486);
            this.btnWizardPrevious.Name = "btnWizardPrevious";
            this.btnWizardPrevious.Size = new System.Drawing.Size(85, 25);
            this.btnWizardPrevious.Text = "< Previous";
            this.btnWizardPrevious.Click += new System.EventHandler(this.btnWizardPrevious_Click);
            // 
            // btnWizardNext
            // 
            this.btnWizardNext.Location = new System.Drawing.Point(667, 486);
            this.btnWizardNext.Name = "btnWizardNext";
            this.btnWizardNext.Size = new System.Drawing.Size(85, 25);
            this.btnWizardNext.Text = "Next >";
            this.btnWizardNext.Click += new System.EventHandler(this.btnWizardNext_Click);
            // 
            // grpConnectSource
            // 
            this.grpConnectSource.Controls.Add(this.labelControl21);
            this.grpConnectSource.Controls.Add(this.txtOracleHost);
            this.grpConnectSource.Controls.Add(this.labelControl22);
            this.grpConnectSource.Controls.Add(this.txtOraclePort);
            this.grpConnectSource.Controls.Add(this.labelControl23);
            this.grpConnectSource.Controls.Add(this.txtOracleUser);
            this.grpConnectSource.Controls.Add(this.labelControl2);
            this.grpConnectSource.Controls.Add(this.txtOraclePassword);
            this.grpConnectSource.Controls.Add(this.btnHOConnect);
            this.grpConnectSource.Controls.Add(this.lblValidatingLocal);
            this.grpConnectSource.Controls.Add(this.labelControl1);
            this.grpConnectSource.Controls.Add(this.lblOracleVersion);
            this.grpConnectSource.Controls.Add(this.labelControl14);
            this.grpConnectSource.Controls.Add(this.lblHOVersion);
            this.grpConnectSource.Controls.Add(this.labelControl26);
            this.grpConnectSource.Controls.Add(this.lblHOCP);
            this.grpConnectSource.Location = new System.Drawing.Point(6, 6);
            this.grpConnectSource.Name = "grpConnectSource";
            this.grpConnectSource.Size = new System.Drawing.Size(360, 205);
            this.grpConnectSource.Text = "HO Database";
            // 
            // labelControl21
            // 
            this.labelControl21.Location = new System.Drawing.Point(12, 27);
            this.labelControl21.Name = "labelControl21";
            this.labelControl21.Text = "Host";
            // 
            // txtOracleHost
            // 
            this.txtOracleHost.Location = new System.Drawing.Point(100, 24);
            this.txtOracleHost.Name = "txtOracleHost";
            this.txtOracleHost.Size = new System.Drawing.Size(150, 20);
            // 
            // labelControl22
            // 
            this.labelControl22.Location = new System.Drawing.Point(12, 53);
            this.labelControl22.Name = "labelControl22";
            this.labelControl22.Text = "Port";
            // 
            // txtOraclePort
            // 
            this.txtOraclePort.Location = new System.Drawing.Point(100, 50);
            this.txtOraclePort.Name = "txtOraclePort";
            this.txtOraclePort.Size = new System.Drawing.Size(60, 20);
            // 
            // labelControl23
            // 
            this.labelControl23.Location = new System.Drawing.Point(12, 79);
            this.labelControl23.Name = "labelControl23";
            this.labelControl23.Text = "User";
            // 
            // txtOracleUser
            // 
            this.txtOracleUser.Location = new System.Drawing.Point(100, 76);
            this.txtOracleUser.Name = "txtOracleUser";
            this.txtOracleUser.Size = new System.Drawing.Size(150, 20);
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(12, 105);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Text = "Password";
            // 
            // txtOraclePassword
            // 
            this.txtOraclePassword.Location = new System.Drawing.Point(100, 102);
            this.txtOraclePassword.Name = "txtOraclePassword";
            this.txtOraclePassword.Size = new System.Drawing.Size(150, 20);
            this.txtOraclePassword.PasswordChar = '*';
            // 
            // btnHOConnect
            // 
            this.btnHOConnect.Location = new System.Drawing.Point(262, 100);
            this.btnHOConnect.Name = "btnHOConnect";
            this.btnHOConnect.Size = new System.Drawing.Size(85, 25);
            this.btnHOConnect.Text = "Connect";
            this.btnHOConnect.Click += new System.EventHandler(this.btnHOConnect_Click);
            // 
            // lblValidatingLocal
            // 
            this.lblValidatingLocal.Location = new System.Drawing.Point(100, 128);
            this.lblValidatingLocal.Name = "lblValidatingLocal";
            this.lblValidatingLocal.Text = "";
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(12, 150);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Text = "Database";
            // 
            // lblOracleVersion
            // 
            this.lblOracleVersion.Location = new System.Drawing.Point(100, 150);
            this.lblOracleVersion.Name = "lblOracleVersion";
            this.lblOracleVersion.Text = "";
            // 
            // labelControl14
            // 
            this.labelControl14.Location = new System.Drawing.Point(12, 172);
            this.labelControl14.Name = "labelControl14";
            this.labelControl14.Text = "HO POS Version";
            // 
            // lblHOVersion
            // 
            this.lblHOVersion.Location = new System.Drawing.Point(100, 172);
            this.lblHOVersion.Name = "lblHOVersion";
            this.lblHOVersion.Text = "";
            // 
            // labelControl26
            // 
            this.labelControl26.Location = new System.Drawing.Point(200, 172);
            this.labelControl26.Name = "labelControl26";
            this.labelControl26.Text = "CP";
            // 
            // lblHOCP
            // 
            this.lblHOCP.Location = new System.Drawing.Point(230, 172);
            this.lblHOCP.Name = "lblHOCP";
            this.lblHOCP.Text = "";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.labelControl10);
            this.groupBox1.Controls.Add(this.txtStoreCUID);
            this.groupBox1.Controls.Add(this.btnSites);
            this.groupBox1.Controls.Add(this.labelControl11);
            this.groupBox1.Controls.Add(this.lblStoreName);
            this.groupBox1.Controls.Add(this.labelControl29);
            this.groupBox1.Controls.Add(this.lblDxReceiveId);
            this.groupBox1.Controls.Add(this.labelControl30);
            this.groupBox1.Controls.Add(this.lblLastReceivedOn);
            this.groupBox1.Controls.Add(this.labelControl31);
            this.groupBox1.Controls.Add(this.lblLocalDXreceiveStatus);
            this.groupBox1.Controls.Add(this.lblWebDXreceiveStatus);
            this.groupBox1.Controls.Add(this.labelControl34);
            this.groupBox1.Controls.Add(this.lblDxSendId);
            this.groupBox1.Controls.Add(this.labelControl35);
            this.groupBox1.Controls.Add(this.lblLastSentOn);
            this.groupBox1.Controls.Add(this.labelControl44);
            this.groupBox1.Controls.Add(this.lblLocalSendStatus);
            this.groupBox1.Controls.Add(this.lblWebSendStatus);
            this.groupBox1.Location = new System.Drawing.Point(6, 216);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(360, 220);
            this.groupBox1.Text = "Store";
            // 
            // labelControl10
            // 
            this.labelControl10.Location = new System.Drawing.Point(12, 24);
            this.labelControl10.Name = "labelControl10";
            this.labelControl10.Text = "CUID";
            // 
            // txtStoreCUID
            // 
            this.txtStoreCUID.Location = new System.Drawing.Point(100, 21);
            this.txtStoreCUID.Name = "txtStoreCUID";
            this.txtStoreCUID.Size = new System.Drawing.Size(150, 20);
            this.txtStoreCUID.ReadOnly = true;
            // 
            // btnSites
            // 
            this.btnSites.Location = new System.Drawing.Point(262, 19);
            this.btnSites.Name = "btnSites";
            this.btnSites.Size = new System.Drawing.Size(85, 25);
            this.btnSites.Text = "Stores...";
            this.btnSites.Click += new System.EventHandler(this.btnSites_Click);
            // 
            // labelControl11
            // 
            this.labelControl11.Location = new System.Drawing.Point(12, 50);
            this.labelControl11.Name = "labelControl11";
            this.labelControl11.Text = "Name";
            // 
            // lblStoreName
            // 
            this.lblStoreName.Location = new System.Drawing.Point(100, 50);
            this.lblStoreName.Name = "lblStoreName";
            this.lblStoreName.Text = "";
            // 
            // labelControl29
            // 
            this.labelControl29.Location = new System.Drawing.Point(12, 76);
            this.labelControl29.Name = "labelControl29";
            this.labelControl29.Text = "Last DX receive";
            // 
            // lblDxReceiveId
            // 
            this.lblDxReceiveId.Location = new System.Drawing.Point(120, 76);
            this.lblDxReceiveId.Name = "lblDxReceiveId";
            this.lblDxReceiveId.Text = "";
            // 
            // labelControl30
            // 
            this.labelControl30.Location = new System.Drawing.Point(12, 96);
            this.labelControl30.Name = "labelControl30";
            this.labelControl30.Text = "Received on";
            // 
            // lblLastReceivedOn
            // 
            this.lblLastReceivedOn.Location = new System.Drawing.Point(120, 96);
            this.lblLastReceivedOn.Name = "lblLastReceivedOn";
            this.lblLastReceivedOn.Text = "";
            // 
            // labelControl31
            // 
            this.labelControl31.Location = new System.Drawing.Point(12, 116);
            this.labelControl31.Name = "labelControl31";
            this.labelControl31.Text = "Local / web status";
            // 
            // lblLocalDXreceiveStatus
            // 
            this.lblLocalDXreceiveStatus.Location = new System.Drawing.Point(120, 116);
            this.lblLocalDXreceiveStatus.Name = "lblLocalDXreceiveStatus";
            this.lblLocalDXreceiveStatus.Text = "";
            // 
            // lblWebDXreceiveStatus
            // 
            this.lblWebDXreceiveStatus.Location = new System.Drawing.Point(230, 116);
            this.lblWebDXreceiveStatus.Name = "lblWebDXreceiveStatus";
            this.lblWebDXreceiveStatus.Text = "";
            // 
            // labelControl34
            // 
            this.labelControl34.Location = new System.Drawing.Point(12, 146);
            this.labelControl34.Name = "labelControl34";
            this.labelControl34.Text = "Last DX send";
            // 
            // lblDxSendId
            // 
            this.lblDxSendId.Location = new System.Drawing.Point(120, 146);
            this.lblDxSendId.Name = "lblDxSendId";
            this.lblDxSendId.Text = "";
            // 
            // labelControl35
            // 
            this.labelControl35.Location = new System.Drawing.Point(12, 166);
            this.labelControl35.Name = "labelControl35";
            this.labelControl35.Text = "Sent on";
            // 
            // lblLastSentOn
            // 
            this.lblLastSentOn.Location = new System.Drawing.Point(120, 166);
            this.lblLastSentOn.Name = "lblLastSentOn";
            this.lblLastSentOn.Text = "";
            // 
            // labelControl44
            // 
            this.labelControl44.Location = new System.Drawing.Point(12, 186);
            this.labelControl44.Name = "labelControl44";
            this.labelControl44.Text = "Local / web status";
            // 
            // lblLocalSendStatus
            // 
            this.lblLocalSendStatus.Location = new System.Drawing.Point(120, 186);
            this.lblLocalSendStatus.Name = "lblLocalSendStatus";
            this.lblLocalSendStatus.Text = "";
            // 
            // lblWebSendStatus
            // 
            this.lblWebSendStatus.Location = new System.Drawing.Point(230, 186);
            this.lblWebSendStatus.Name = "lblWebSendStatus";
            this.lblWebSendStatus.Text = "";
            // 
            // grpResolvePOSVersion
            // 
            this.grpResolvePOSVersion.Controls.Add(this.btnResolvePOSVersion);
            this.grpResolvePOSVersion.Controls.Add(this.labelControl32);
            this.grpResolvePOSVersion.Controls.Add(this.lblVersion);
            this.grpResolvePOSVersion.Controls.Add(this.labelControl36);
            this.grpResolvePOSVersion.Controls.Add(this.lblPatchDownloadStatus);
            this.grpResolvePOSVersion.Location = new System.Drawing.Point(372, 6);
            this.grpResolvePOSVersion.Name = "grpResolvePOSVersion";
            this.grpResolvePOSVersion.Size = new System.Drawing.Size(356, 90);
            this.grpResolvePOSVersion.Text = "POS Version";
            // 
            // btnResolvePOSVersion
            // 
            this.btnResolvePOSVersion.Location = new System.Drawing.Point(12, 22);
            this.btnResolvePOSVersion.Name = "btnResolvePOSVersion";
            this.btnResolvePOSVersion.Size = new System.Drawing.Size(120, 25);
            this.btnResolvePOSVersion.Text = "Resolve POS Version";
            this.btnResolvePOSVersion.Click += new System.EventHandler(this.btnResolvePOSVersion_Click);
            // 
            // labelControl32
            // 
            this.labelControl32.Location = new System.Drawing.Point(145, 27);
            this.labelControl32.Name = "labelControl32";
            this.labelControl32.Text = "Version";
            // 
            // lblVersion
            // 
            this.lblVersion.Location = new System.Drawing.Point(215, 27);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Text = "";
            // 
            // labelControl36
            // 
            this.labelControl36.Location = new System.Drawing.Point(145, 55);
            this.labelControl36.Name = "labelControl36";
            this.labelControl36.Text = "Scripts";
            // 
            // lblPatchDownloadStatus
            // 
            this.lblPatchDownloadStatus.Location = new System.Drawing.Point(215, 55);
            this.lblPatchDownloadStatus.Name = "lblPatchDownloadStatus";
            this.lblPatchDownloadStatus.Size = new System.Drawing.Size(130, 20);
            this.lblPatchDownloadStatus.Text = "";
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.labelControl12);
            this.groupControl1.Controls.Add(this.txtWebDBHost);
            this.groupControl1.Controls.Add(this.labelControl19);
            this.groupControl1.Controls.Add(this.txtWebDBUserName);
            this.groupControl1.Controls.Add(this.labelControl7);
            this.groupControl1.Controls.Add(this.txtWebDBPassword);
            this.groupControl1.Controls.Add(this.labelControl24);
            this.groupControl1.Controls.Add(this.txtWebDBDatabase);
            this.groupControl1.Controls.Add(this.btnWebDBTest);
            this.groupControl1.Controls.Add(this.btnCreate);
            this.groupControl1.Controls.Add(this.lblValidatingWeb);
            this.groupControl1.Controls.Add(this.labelControl9);
            this.groupControl1.Controls.Add(this.lblSqlServerVersion);
            this.groupControl1.Controls.Add(this.lblProgressStatus);
            this.groupControl1.Controls.Add(this.pBarViewProgress);
            this.groupControl1.Location = new System.Drawing.Point(372, 102);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(356, 334);
            this.groupControl1.Text = "Recovery Database (SQL Server)";
            // 
            // labelControl12
            // 
            this.labelControl12.Location = new System.Drawing.Point(12, 27);
            this.labelControl12.Name = "labelControl12";
            this.labelControl12.Text = "Host";
            // 
            // txtWebDBHost
            // 
            this.txtWebDBHost.Location = new System.Drawing.Point(100, 24);
            this.txtWebDBHost.Name = "txtWebDBHost";
            this.txtWebDBHost.Size = new System.Drawing.Size(150, 20);
            // 
            // labelControl19
            // 
            this.labelControl19.Location = new System.Drawing.Point(12, 53);
            this.labelControl19.Name = "labelControl19";
            this.labelControl19.Text = "User";
            // 
            // txtWebDBUserName
            // 
            this.txtWebDBUserName.Location = new System.Drawing.Point(100, 50);
            this.txtWebDBUserName.Name = "txtWebDBUserName";
            this.txtWebDBUserName.Size = new System.Drawing.Size(150, 20);
            // 
            // labelControl7
            // 
            this.labelControl7.Location = new System.Drawing.Point(12, 79);
            this.labelControl7.Name = "labelControl7";
            this.labelControl7.Text = "Password";
            // 
            // txtWebDBPassword
            // 
            this.txtWebDBPassword.Location = new System.Drawing.Point(100, 76);
            this.txtWebDBPassword.Name = "txtWebDBPassword";
            this.txtWebDBPassword.Size = new System.Drawing.Size(150, 20);
            this.txtWebDBPassword.PasswordChar = '*';
            // 
            // labelControl24
            // 
            this.labelControl24.Location = new System.Drawing.Point(12, 105);
            this.labelControl24.Name = "labelControl24";
            this.labelControl24.Text = "Database";
            // 
            // txtWebDBDatabase
            // 
            this.txtWebDBDatabase.Location = new System.Drawing.Point(100, 102);
            this.txtWebDBDatabase.Name = "txtWebDBDatabase";
            this.txtWebDBDatabase.Size = new System.Drawing.Size(150, 20);
            this.txtWebDBDatabase.Text = "NPOS";
            // 
            // btnWebDBTest
            // 
            this.btnWebDBTest.Location = new System.Drawing.Point(262, 22);
            this.btnWebDBTest.Name = "btnWebDBTest";
            this.btnWebDBTest.Size = new System.Drawing.Size(85, 25);
            this.btnWebDBTest.Text = "Test";
            this.btnWebDBTest.Click += new System.EventHandler(this.btnWebDBTest_Click);
            // 
            // btnCreate
            // 
            this.btnCreate.Location = new System.Drawing.Point(262, 100);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(85, 25);
            this.btnCreate.Text = "Create";
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // lblValidatingWeb
            // 
            this.lblValidatingWeb.Location = new System.Drawing.Point(100, 130);
            this.lblValidatingWeb.Name = "lblValidatingWeb";
            this.lblValidatingWeb.Text = "";
            // 
            // labelControl9
            // 
            this.labelControl9.Location = new System.Drawing.Point(12, 155);
            this.labelControl9.Name = "labelControl9";
            this.labelControl9.Text = "SQL Server";
            // 
            // lblSqlServerVersion
            // 
            this.lblSqlServerVersion.Location = new System.Drawing.Point(100, 155);
            this.lblSqlServerVersion.Name = "lblSqlServerVersion";
            this.lblSqlServerVersion.Text = "";
            // 
            // lblProgressStatus
            // 
            this.lblProgressStatus.Location = new System.Drawing.Point(12, 185);
            this.lblProgressStatus.Name = "lblProgressStatus";
            this.lblProgressStatus.Size = new System.Drawing.Size(330, 20);
            this.lblProgressStatus.Text = "";
            this.lblProgressStatus.Visible = false;
            // 
            // pBarViewProgress
            // 
            this.pBarViewProgress.Location = new System.Drawing.Point(12, 208);
            this.pBarViewProgress.Name = "pBarViewProgress";
            this.pBarViewProgress.Size = new System.Drawing.Size(330, 20);
            this.pBarViewProgress.Visible = false;
            // 
            // gridProgress
            // 
            this.gridProgress.Location = new System.Drawing.Point(6, 6);
            this.gridProgress.Name = "gridProgress";
            this.gridProgress.Size = new System.Drawing.Size(722, 280);
            // 
            // labelControl38
            // 
            this.labelControl38.Location = new System.Drawing.Point(6, 295);
            this.labelControl38.Name = "labelControl38";
            this.labelControl38.Text = "Residual tasks";
            // 
            // txtResidualTasks
            // 
            this.txtResidualTasks.Location = new System.Drawing.Point(6, 314);
            this.txtResidualTasks.Name = "txtResidualTasks";
            this.txtResidualTasks.Size = new System.Drawing.Size(722, 100);
            this.txtResidualTasks.Multiline = true;
            this.txtResidualTasks.ReadOnly = true;
            this.txtResidualTasks.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            // 
            // lblFullScreen
            // 
            this.lblFullScreen.Location = new System.Drawing.Point(6, 420);
            this.lblFullScreen.Name = "lblFullScreen";
            this.lblFullScreen.Size = new System.Drawing.Size(150, 20);
            this.lblFullScreen.Text = "View log file";
            this.lblFullScreen.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblFullScreen_LinkClicked);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.gridFilter);
            this.groupBox4.Controls.Add(this.btnUpdateDocSeries);
            this.groupBox4.Controls.Add(this.labelControl39);
            this.groupBox4.Controls.Add(this.lblTaskDocSeriesUpdate);
            this.groupBox4.Location = new System.Drawing.Point(6, 6);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(722, 260);
            this.groupBox4.Text = "Document Series";
            // 
            // gridFilter
            // 
            this.gridFilter.Location = new System.Drawing.Point(10, 20);
            this.gridFilter.Name = "gridFilter";
            this.gridFilter.Size = new System.Drawing.Size(702, 200);
            // 
            // btnUpdateDocSeries
            // 
            this.btnUpdateDocSeries.Location = new System.Drawing.Point(10, 226);
            this.btnUpdateDocSeries.Name = "btnUpdateDocSeries";
            this.btnUpdateDocSeries.Size = new System.Drawing.Size(85, 25);
            this.btnUpdateDocSeries.Text = "Update";
            this.btnUpdateDocSeries.Click += new System.EventHandler(this.btnUpdateDocSeries_Click);
            // 
            // labelControl39
            // 
            this.labelControl39.Location = new System.Drawing.Point(110, 231);
            this.labelControl39.Name = "labelControl39";
            this.labelControl39.Text = "Status";
            // 
            // lblTaskDocSeriesUpdate
            // 
            this.lblTaskDocSeriesUpdate.Location = new System.Drawing.Point(160, 231);
            this.lblTaskDocSeriesUpdate.Name = "lblTaskDocSeriesUpdate";
            this.lblTaskDocSeriesUpdate.Text = "";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.labelControl40);
            this.groupBox5.Controls.Add(this.txtDataFileCurrentLoc);
            this.groupBox5.Controls.Add(this.labelControl41);
            this.groupBox5.Controls.Add(this.txtDataFileCopiedLocation);
            this.groupBox5.Controls.Add(this.btnCreateStoreDataFile);
            this.groupBox5.Controls.Add(this.btnStockVerification);
            this.groupBox5.Location = new System.Drawing.Point(6, 272);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(722, 160);
            this.groupBox5.Text = "Store Data File";
            // 
            // labelControl40
            // 
            this.labelControl40.Location = new System.Drawing.Point(12, 27);
            this.labelControl40.Name = "labelControl40";
            this.labelControl40.Text = "Data file";
            // 
            // txtDataFileCurrentLoc
            // 
            this.txtDataFileCurrentLoc.Location = new System.Drawing.Point(130, 24);
            this.txtDataFileCurrentLoc.Name = "txtDataFileCurrentLoc";
            this.txtDataFileCurrentLoc.Size = new System.Drawing.Size(480, 20);
            this.txtDataFileCurrentLoc.ReadOnly = true;
            // 
            // labelControl41
            // 
            this.labelControl41.Location = new System.Drawing.Point(12, 53);
            this.labelControl41.Name = "labelControl41";
            this.labelControl41.Text = "Copy to folder";
            // 
            // txtDataFileCopiedLocation
            // 
            this.txtDataFileCopiedLocation.Location = new System.Drawing.Point(130, 50);
            this.txtDataFileCopiedLocation.Name = "txtDataFileCopiedLocation";
            this.txtDataFileCopiedLocation.Size = new System.Drawing.Size(480, 20);
            // 
            // btnCreateStoreDataFile
            // 
            this.btnCreateStoreDataFile.Location = new System.Drawing.Point(130, 80);
            this.btnCreateStoreDataFile.Name = "btnCreateStoreDataFile";
            this.btnCreateStoreDataFile.Size = new System.Drawing.Size(150, 25);
            this.btnCreateStoreDataFile.Text = "Create Store Data File";
            this.btnCreateStoreDataFile.Enabled = false;
            this.btnCreateStoreDataFile.Click += new System.EventHandler(this.btnCreateStoreDataFile_Click);
            // 
            // btnStockVerification
            // 
            this.btnStockVerification.Location = new System.Drawing.Point(130, 120);
            this.btnStockVerification.Name = "btnStockVerification";
            this.btnStockVerification.Size = new System.Drawing.Size(150, 20);
            this.btnStockVerification.Text = "Stock verification";
            this.btnStockVerification.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.btnStockVerification_LinkClicked);
            // 
            // POSRecoveryManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(760, 520);
            this.Controls.Add(this.tabHORecovery);
            this.Controls.Add(this.btnWizardPrevious);
            this.Controls.Add(this.btnWizardNext);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "POSRecoveryManager";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "POS Recovery Manager";
            this.Load += new System.EventHandler(this.POSRecoveryManager_Load);
            this.tabHORecovery.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.grpConnectSource.ResumeLayout(false);
            this.grpConnectSource.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.grpResolvePOSVersion.ResumeLayout(false);
            this.grpResolvePOSVersion.PerformLayout();
            this.groupControl1.ResumeLayout(false);
            this.groupControl1.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
