namespace Solrato.InstrumentTerminal
{
    partial class TerminalForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TerminalForm));
            this._statusStrip = new System.Windows.Forms.StatusStrip();
            this._connectionStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this._statusProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this._startupErrorsStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this._toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this._deviceStateStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this._instrumentTypeStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this._instrumentIdStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this._productVersionStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this._firmwareTypeStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this._macAddressStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this._flagsStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this._connectionErrorsStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this._menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._connectMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.logMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this._takeSnapshotMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._captureOutputMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripSeparator();
            this._newFirmwarePackageMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openFirmwarePackageMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._deployFirmwareMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
            this._downloadMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._uploadMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editPopupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._copyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._pasteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripSeparator();
            this._editInstrumentConfigurationMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.clearMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._viewPopupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._instrumentExitCodeDescriptionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._instrumentExitCodeListMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._findExitCodeDescriptionForEndUserMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem14 = new System.Windows.Forms.ToolStripSeparator();
            this._viewBootLogMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._viewErrorLogMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this._viewDeploymentLogMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._viewCommunicationLogMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this._viewStatusMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._viewStatusPlotMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._viewDipsSensorgramsOrCurvesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
            this._viewSimulatorRootDirectoryMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.GetTIFFImageMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._toolsPopupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._compareInstrumentConfigurationFilesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._settingsSeparatorMenuItem = new System.Windows.Forms.ToolStripSeparator();
            this._settingsPopupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.connectionPreferencesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._disableConnectionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this._editCommunicationSettingsFileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._saveCommunicationSettingsSchemaFileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem15 = new System.Windows.Forms.ToolStripSeparator();
            this._toolsSettingsMeasureRunTimesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this._terminalFontMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripSeparator();
            this._toolsInstrumentPopupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._checkInstrumentTimeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._synchronizeInstrumentTimeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem16 = new System.Windows.Forms.ToolStripSeparator();
            this._startSimulatorMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._stopSimulatorMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._stopCommandsSeparatorMenuItem = new System.Windows.Forms.ToolStripSeparator();
            this._stopCommandsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._clearBootErrorSeparatorMenuItem = new System.Windows.Forms.ToolStripSeparator();
            this._clearBootErrorsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._debugPopupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._commandLogMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._debugLogMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._serverLogMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._usbMasterLogMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._socketMasterLogMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._serialMasterLogMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._FPGALogMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._expressionEvaluatorLogMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._pauseLogMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._usageAlertsLogMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._detectorLogMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._spiDebugMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._belvitraComDebugMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._elphoExpressPopupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.protocolLogMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.westernBlotLogMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._instrumentPlatformHelpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this._aboutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._connectionErrorToolTip = new System.Windows.Forms.ToolTip(this.components);
            this._hideConnectionErrorTimer = new System.Windows.Forms.Timer(this.components);
            this._safeBootTimer = new System.Windows.Forms.Timer(this.components);
            this._terminalEditor = new Solrato.InstrumentTerminal.TerminalTextBox();
            this._statusStrip.SuspendLayout();
            this._menuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _statusStrip
            // 
            this._statusStrip.AllowItemReorder = true;
            this._statusStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
            this._statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._connectionStatusLabel,
            this._statusProgressBar,
            this._startupErrorsStatusLabel,
            this._toolStripStatusLabel,
            this._deviceStateStatusLabel,
            this._instrumentTypeStatusLabel,
            this._instrumentIdStatusLabel,
            this._productVersionStatusLabel,
            this._firmwareTypeStatusLabel,
            this._macAddressStatusLabel,
            this._flagsStatusLabel,
            this._connectionErrorsStatusLabel});
            this._statusStrip.Location = new System.Drawing.Point(0, 874);
            this._statusStrip.Name = "_statusStrip";
            this._statusStrip.Padding = new System.Windows.Forms.Padding(2, 0, 21, 0);
            this._statusStrip.ShowItemToolTips = true;
            this._statusStrip.Size = new System.Drawing.Size(1556, 32);
            this._statusStrip.TabIndex = 1;
            this._statusStrip.Text = "_statusStrip";
            // 
            // _connectionStatusLabel
            // 
            this._connectionStatusLabel.Name = "_connectionStatusLabel";
            this._connectionStatusLabel.Size = new System.Drawing.Size(195, 25);
            this._connectionStatusLabel.Text = "_connectionStatusLabel";
            // 
            // _statusProgressBar
            // 
            this._statusProgressBar.Name = "_statusProgressBar";
            this._statusProgressBar.Size = new System.Drawing.Size(300, 35);
            this._statusProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this._statusProgressBar.Visible = false;
            // 
            // _startupErrorsStatusLabel
            // 
            this._startupErrorsStatusLabel.AutoToolTip = true;
            this._startupErrorsStatusLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._startupErrorsStatusLabel.Image = global::Solrato.InstrumentTerminal.Properties.Resources.ErrorHS;
            this._startupErrorsStatusLabel.Name = "_startupErrorsStatusLabel";
            this._startupErrorsStatusLabel.Size = new System.Drawing.Size(24, 25);
            this._startupErrorsStatusLabel.ToolTipText = "Instrument startup errors detected. Click to show";
            this._startupErrorsStatusLabel.Click += new System.EventHandler(this._startupErrorsStatusLabel_Click);
            // 
            // _toolStripStatusLabel
            // 
            this._toolStripStatusLabel.Name = "_toolStripStatusLabel";
            this._toolStripStatusLabel.Size = new System.Drawing.Size(176, 25);
            this._toolStripStatusLabel.Text = "_toolStripStatusLabel";
            // 
            // _deviceStateStatusLabel
            // 
            this._deviceStateStatusLabel.Name = "_deviceStateStatusLabel";
            this._deviceStateStatusLabel.Size = new System.Drawing.Size(197, 25);
            this._deviceStateStatusLabel.Text = "_deviceStateStatusLabel";
            this._deviceStateStatusLabel.Visible = false;
            // 
            // _instrumentTypeStatusLabel
            // 
            this._instrumentTypeStatusLabel.Name = "_instrumentTypeStatusLabel";
            this._instrumentTypeStatusLabel.Size = new System.Drawing.Size(230, 25);
            this._instrumentTypeStatusLabel.Text = "_instrumentTypeStatusLabel";
            // 
            // _instrumentIdStatusLabel
            // 
            this._instrumentIdStatusLabel.Name = "_instrumentIdStatusLabel";
            this._instrumentIdStatusLabel.Size = new System.Drawing.Size(209, 25);
            this._instrumentIdStatusLabel.Text = "_instrumentIdStatusLabel";
            // 
            // _productVersionStatusLabel
            // 
            this._productVersionStatusLabel.Name = "_productVersionStatusLabel";
            this._productVersionStatusLabel.Size = new System.Drawing.Size(229, 25);
            this._productVersionStatusLabel.Text = "_productVersionStatusLabel";
            // 
            // _firmwareTypeStatusLabel
            // 
            this._firmwareTypeStatusLabel.Name = "_firmwareTypeStatusLabel";
            this._firmwareTypeStatusLabel.Size = new System.Drawing.Size(214, 25);
            this._firmwareTypeStatusLabel.Text = "_firmwareTypeStatusLabel";
            // 
            // _macAddressStatusLabel
            // 
            this._macAddressStatusLabel.Name = "_macAddressStatusLabel";
            this._macAddressStatusLabel.Size = new System.Drawing.Size(206, 25);
            this._macAddressStatusLabel.Text = "_macAddressStatusLabel";
            // 
            // _flagsStatusLabel
            // 
            this._flagsStatusLabel.Name = "_flagsStatusLabel";
            this._flagsStatusLabel.Size = new System.Drawing.Size(146, 25);
            this._flagsStatusLabel.Text = "_flagsStatusLabel";
            // 
            // _connectionErrorsStatusLabel
            // 
            this._connectionErrorsStatusLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._connectionErrorsStatusLabel.Image = ((System.Drawing.Image)(resources.GetObject("_connectionErrorsStatusLabel.Image")));
            this._connectionErrorsStatusLabel.Name = "_connectionErrorsStatusLabel";
            this._connectionErrorsStatusLabel.Size = new System.Drawing.Size(24, 24);
            this._connectionErrorsStatusLabel.Text = "_connectionErrorsStatusLabel";
            this._connectionErrorsStatusLabel.Click += new System.EventHandler(this._connectionErrorsStatusLabel_Click);
            // 
            // _menuStrip
            // 
            this._menuStrip.GripMargin = new System.Windows.Forms.Padding(2, 2, 0, 2);
            this._menuStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
            this._menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editPopupMenuItem,
            this._viewPopupMenuItem,
            this._toolsPopupMenuItem,
            this._debugPopupMenuItem,
            this._helpToolStripMenuItem});
            this._menuStrip.Location = new System.Drawing.Point(0, 0);
            this._menuStrip.Name = "_menuStrip";
            this._menuStrip.Size = new System.Drawing.Size(2334, 54);
            this._menuStrip.TabIndex = 2;
            this._menuStrip.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._connectMenuItem,
            this.logMenuItem,
            this.toolStripMenuItem2,
            this._takeSnapshotMenuItem,
            this._captureOutputMenuItem,
            this.toolStripMenuItem11,
            this._newFirmwarePackageMenuItem,
            this.openFirmwarePackageMenuItem,
            this._deployFirmwareMenuItem,
            this.toolStripMenuItem9,
            this._downloadMenuItem,
            this._uploadMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(54, 29);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // _connectMenuItem
            // 
            this._connectMenuItem.Name = "_connectMenuItem";
            this._connectMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
            this._connectMenuItem.Size = new System.Drawing.Size(370, 34);
            this._connectMenuItem.Text = "&New Connection...";
            this._connectMenuItem.Click += new System.EventHandler(this._connectMenuItem_Click);
            // 
            // logMenuItem
            // 
            this.logMenuItem.Name = "logMenuItem";
            this.logMenuItem.Size = new System.Drawing.Size(370, 34);
            this.logMenuItem.Text = "Log...";
            this.logMenuItem.Click += new System.EventHandler(this.logMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(367, 6);
            // 
            // _takeSnapshotMenuItem
            // 
            this._takeSnapshotMenuItem.Name = "_takeSnapshotMenuItem";
            this._takeSnapshotMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this._takeSnapshotMenuItem.Size = new System.Drawing.Size(370, 34);
            this._takeSnapshotMenuItem.Text = "Take &Snapshot";
            this._takeSnapshotMenuItem.Click += new System.EventHandler(this._takeSnapshotMenuItem_Click);
            // 
            // _captureOutputMenuItem
            // 
            this._captureOutputMenuItem.Name = "_captureOutputMenuItem";
            this._captureOutputMenuItem.Size = new System.Drawing.Size(370, 34);
            this._captureOutputMenuItem.Text = "Capture Output...";
            this._captureOutputMenuItem.Click += new System.EventHandler(this._captureOutputMenuItem_Click);
            // 
            // toolStripMenuItem11
            // 
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            this.toolStripMenuItem11.Size = new System.Drawing.Size(367, 6);
            // 
            // _newFirmwarePackageMenuItem
            // 
            this._newFirmwarePackageMenuItem.Name = "_newFirmwarePackageMenuItem";
            this._newFirmwarePackageMenuItem.Size = new System.Drawing.Size(370, 34);
            this._newFirmwarePackageMenuItem.Text = "New Firmware Package...";
            this._newFirmwarePackageMenuItem.Click += new System.EventHandler(this._newFirmwarePackageMenuItem_Click);
            // 
            // openFirmwarePackageMenuItem
            // 
            this.openFirmwarePackageMenuItem.Name = "openFirmwarePackageMenuItem";
            this.openFirmwarePackageMenuItem.Size = new System.Drawing.Size(370, 34);
            this.openFirmwarePackageMenuItem.Text = "&Open Firmware Package...";
            this.openFirmwarePackageMenuItem.Click += new System.EventHandler(this.openFirmwarePackageMenuItem_Click);
            // 
            // _deployFirmwareMenuItem
            // 
            this._deployFirmwareMenuItem.Name = "_deployFirmwareMenuItem";
            this._deployFirmwareMenuItem.Size = new System.Drawing.Size(370, 34);
            this._deployFirmwareMenuItem.Text = "Deploy Firmware...";
            this._deployFirmwareMenuItem.Click += new System.EventHandler(this._deployFirmwareMenuItem_Click);
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(367, 6);
            // 
            // _downloadMenuItem
            // 
            this._downloadMenuItem.Name = "_downloadMenuItem";
            this._downloadMenuItem.Size = new System.Drawing.Size(370, 34);
            this._downloadMenuItem.Text = "&Download File(s) to Instrument...";
            this._downloadMenuItem.Click += new System.EventHandler(this._downloadMenuItem_Click);
            // 
            // _uploadMenuItem
            // 
            this._uploadMenuItem.Name = "_uploadMenuItem";
            this._uploadMenuItem.Size = new System.Drawing.Size(370, 34);
            this._uploadMenuItem.Text = "&Upload File(s) from Instrument...";
            this._uploadMenuItem.Click += new System.EventHandler(this._uploadMenuItem_Click);
            // 
            // editPopupMenuItem
            // 
            this.editPopupMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._copyMenuItem,
            this._pasteMenuItem,
            this.toolStripMenuItem10,
            this._editInstrumentConfigurationMenuItem,
            this.toolStripMenuItem4,
            this.clearMenuItem});
            this.editPopupMenuItem.Name = "editPopupMenuItem";
            this.editPopupMenuItem.Size = new System.Drawing.Size(58, 29);
            this.editPopupMenuItem.Text = "&Edit";
            this.editPopupMenuItem.DropDownOpening += new System.EventHandler(this.editPopupMenuItem_DropDownOpening);
            // 
            // _copyMenuItem
            // 
            this._copyMenuItem.Name = "_copyMenuItem";
            this._copyMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this._copyMenuItem.Size = new System.Drawing.Size(361, 34);
            this._copyMenuItem.Text = "&Copy";
            this._copyMenuItem.Click += new System.EventHandler(this._copyMenuItem_Click);
            // 
            // _pasteMenuItem
            // 
            this._pasteMenuItem.Name = "_pasteMenuItem";
            this._pasteMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this._pasteMenuItem.Size = new System.Drawing.Size(361, 34);
            this._pasteMenuItem.Text = "&Paste";
            this._pasteMenuItem.Click += new System.EventHandler(this._pasteMenuItem_Click);
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            this.toolStripMenuItem10.Size = new System.Drawing.Size(358, 6);
            // 
            // _editInstrumentConfigurationMenuItem
            // 
            this._editInstrumentConfigurationMenuItem.Name = "_editInstrumentConfigurationMenuItem";
            this._editInstrumentConfigurationMenuItem.Size = new System.Drawing.Size(361, 34);
            this._editInstrumentConfigurationMenuItem.Text = "&Edit Instrument Configuration...";
            this._editInstrumentConfigurationMenuItem.Click += new System.EventHandler(this._editInstrumentConfigurationMenuItem_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(358, 6);
            // 
            // clearMenuItem
            // 
            this.clearMenuItem.Name = "clearMenuItem";
            this.clearMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Delete)));
            this.clearMenuItem.Size = new System.Drawing.Size(361, 34);
            this.clearMenuItem.Text = "Clear";
            this.clearMenuItem.Click += new System.EventHandler(this.clearMenuItem_Click);
            // 
            // _viewPopupMenuItem
            // 
            this._viewPopupMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._instrumentExitCodeDescriptionMenuItem,
            this._instrumentExitCodeListMenuItem,
            this._findExitCodeDescriptionForEndUserMenuItem,
            this.toolStripMenuItem14,
            this._viewBootLogMenuItem,
            this._viewErrorLogMenuItem,
            this.toolStripMenuItem8,
            this._viewDeploymentLogMenuItem,
            this._viewCommunicationLogMenuItem,
            this.toolStripMenuItem5,
            this._viewStatusMenuItem,
            this._viewStatusPlotMenuItem,
            this._viewDipsSensorgramsOrCurvesMenuItem,
            this.toolStripMenuItem12,
            this._viewSimulatorRootDirectoryMenu,
            this.toolStripMenuItem6,
            this.GetTIFFImageMenuItem});
            this._viewPopupMenuItem.Name = "_viewPopupMenuItem";
            this._viewPopupMenuItem.Size = new System.Drawing.Size(65, 29);
            this._viewPopupMenuItem.Text = "&View";
            this._viewPopupMenuItem.DropDownOpening += new System.EventHandler(this._viewPopupMenuItem_DropDownOpening);
            // 
            // _instrumentExitCodeDescriptionMenuItem
            // 
            this._instrumentExitCodeDescriptionMenuItem.Name = "_instrumentExitCodeDescriptionMenuItem";
            this._instrumentExitCodeDescriptionMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E)));
            this._instrumentExitCodeDescriptionMenuItem.Size = new System.Drawing.Size(430, 34);
            this._instrumentExitCodeDescriptionMenuItem.Text = "Exit code description...";
            this._instrumentExitCodeDescriptionMenuItem.Click += new System.EventHandler(this._instrumentExitCodeDescriptionMenuItem_Click);
            // 
            // _instrumentExitCodeListMenuItem
            // 
            this._instrumentExitCodeListMenuItem.Name = "_instrumentExitCodeListMenuItem";
            this._instrumentExitCodeListMenuItem.Size = new System.Drawing.Size(430, 34);
            this._instrumentExitCodeListMenuItem.Text = "Exit code list";
            this._instrumentExitCodeListMenuItem.Click += new System.EventHandler(this._instrumentExitCodeListMenuItem_Click);
            // 
            // _findExitCodeDescriptionForEndUserMenuItem
            // 
            this._findExitCodeDescriptionForEndUserMenuItem.Name = "_findExitCodeDescriptionForEndUserMenuItem";
            this._findExitCodeDescriptionForEndUserMenuItem.Size = new System.Drawing.Size(430, 34);
            this._findExitCodeDescriptionForEndUserMenuItem.Text = "Find exit code description for end user...";
            this._findExitCodeDescriptionForEndUserMenuItem.Click += new System.EventHandler(this._findExitCodeDescriptionForUserMenuItem_Click);
            // 
            // toolStripMenuItem14
            // 
            this.toolStripMenuItem14.Name = "toolStripMenuItem14";
            this.toolStripMenuItem14.Size = new System.Drawing.Size(427, 6);
            // 
            // _viewBootLogMenuItem
            // 
            this._viewBootLogMenuItem.Name = "_viewBootLogMenuItem";
            this._viewBootLogMenuItem.Size = new System.Drawing.Size(430, 34);
            this._viewBootLogMenuItem.Text = "Boot log";
            this._viewBootLogMenuItem.Click += new System.EventHandler(this._viewBootLogMenuItem_Click);
            // 
            // _viewErrorLogMenuItem
            // 
            this._viewErrorLogMenuItem.Name = "_viewErrorLogMenuItem";
            this._viewErrorLogMenuItem.Size = new System.Drawing.Size(430, 34);
            this._viewErrorLogMenuItem.Text = "Error log";
            this._viewErrorLogMenuItem.Click += new System.EventHandler(this._viewErrorLogMenuItem_Click);
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(427, 6);
            // 
            // _viewDeploymentLogMenuItem
            // 
            this._viewDeploymentLogMenuItem.Name = "_viewDeploymentLogMenuItem";
            this._viewDeploymentLogMenuItem.Size = new System.Drawing.Size(430, 34);
            this._viewDeploymentLogMenuItem.Text = "Deployment log";
            this._viewDeploymentLogMenuItem.Click += new System.EventHandler(this._viewDeploymentLogMenuItem_Click);
            // 
            // _viewCommunicationLogMenuItem
            // 
            this._viewCommunicationLogMenuItem.Name = "_viewCommunicationLogMenuItem";
            this._viewCommunicationLogMenuItem.Size = new System.Drawing.Size(430, 34);
            this._viewCommunicationLogMenuItem.Text = "Communication log";
            this._viewCommunicationLogMenuItem.Click += new System.EventHandler(this._viewCommunicationLogMenuItem_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(427, 6);
            // 
            // _viewStatusMenuItem
            // 
            this._viewStatusMenuItem.Name = "_viewStatusMenuItem";
            this._viewStatusMenuItem.Size = new System.Drawing.Size(430, 34);
            this._viewStatusMenuItem.Text = "Instrument Status";
            this._viewStatusMenuItem.Click += new System.EventHandler(this._viewStatusMenuItem_Click);
            // 
            // _viewStatusPlotMenuItem
            // 
            this._viewStatusPlotMenuItem.Name = "_viewStatusPlotMenuItem";
            this._viewStatusPlotMenuItem.Size = new System.Drawing.Size(430, 34);
            this._viewStatusPlotMenuItem.Text = "Status &Plot...";
            this._viewStatusPlotMenuItem.Click += new System.EventHandler(this._viewStatusPlotMenuItem_Click);
            // 
            // _viewDipsSensorgramsOrCurvesMenuItem
            // 
            this._viewDipsSensorgramsOrCurvesMenuItem.Name = "_viewDipsSensorgramsOrCurvesMenuItem";
            this._viewDipsSensorgramsOrCurvesMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D)));
            this._viewDipsSensorgramsOrCurvesMenuItem.Size = new System.Drawing.Size(430, 34);
            this._viewDipsSensorgramsOrCurvesMenuItem.Text = "Dips / Sensorgrams / Curves...";
            this._viewDipsSensorgramsOrCurvesMenuItem.Click += new System.EventHandler(this._viewDipsSensorgramsOrCurvesMenuItem_Click);
            // 
            // toolStripMenuItem12
            // 
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            this.toolStripMenuItem12.Size = new System.Drawing.Size(427, 6);
            // 
            // _viewSimulatorRootDirectoryMenu
            // 
            this._viewSimulatorRootDirectoryMenu.Name = "_viewSimulatorRootDirectoryMenu";
            this._viewSimulatorRootDirectoryMenu.Size = new System.Drawing.Size(430, 34);
            this._viewSimulatorRootDirectoryMenu.Text = "Simulator root directory";
            this._viewSimulatorRootDirectoryMenu.Visible = false;
            this._viewSimulatorRootDirectoryMenu.Click += new System.EventHandler(this._viewSimulatorRootDirectoryMenu_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(427, 6);
            // 
            // GetTIFFImageMenuItem
            // 
            this.GetTIFFImageMenuItem.Name = "GetTIFFImageMenuItem";
            this.GetTIFFImageMenuItem.Size = new System.Drawing.Size(430, 34);
            this.GetTIFFImageMenuItem.Text = "Get TIFF Image...";
            this.GetTIFFImageMenuItem.Click += new System.EventHandler(this.GetTIFFImageMenuItem_Click);
            // 
            // _toolsPopupMenuItem
            // 
            this._toolsPopupMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._compareInstrumentConfigurationFilesMenuItem,
            this._settingsSeparatorMenuItem,
            this._settingsPopupMenuItem,
            this.toolStripMenuItem13,
            this._toolsInstrumentPopupMenuItem,
            this.toolStripMenuItem16,
            this._startSimulatorMenuItem,
            this._stopSimulatorMenuItem,
            this._stopCommandsSeparatorMenuItem,
            this._stopCommandsMenuItem,
            this._clearBootErrorSeparatorMenuItem,
            this._clearBootErrorsMenuItem});
            this._toolsPopupMenuItem.Name = "_toolsPopupMenuItem";
            this._toolsPopupMenuItem.Size = new System.Drawing.Size(69, 29);
            this._toolsPopupMenuItem.Text = "&Tools";
            this._toolsPopupMenuItem.DropDownOpening += new System.EventHandler(this._toolsPopupMenuItem_DropDownOpening);
            // 
            // _compareInstrumentConfigurationFilesMenuItem
            // 
            this._compareInstrumentConfigurationFilesMenuItem.Name = "_compareInstrumentConfigurationFilesMenuItem";
            this._compareInstrumentConfigurationFilesMenuItem.Size = new System.Drawing.Size(443, 34);
            this._compareInstrumentConfigurationFilesMenuItem.Text = "&Compare Instrument Configuration Files...";
            this._compareInstrumentConfigurationFilesMenuItem.Click += new System.EventHandler(this.compareInstrumentConfigurationFilesMenuItem_Click);
            // 
            // _settingsSeparatorMenuItem
            // 
            this._settingsSeparatorMenuItem.Name = "_settingsSeparatorMenuItem";
            this._settingsSeparatorMenuItem.Size = new System.Drawing.Size(440, 6);
            // 
            // _settingsPopupMenuItem
            // 
            this._settingsPopupMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.connectionPreferencesToolStripMenuItem,
            this._disableConnectionMenuItem,
            this.toolStripMenuItem3,
            this._editCommunicationSettingsFileMenuItem,
            this._saveCommunicationSettingsSchemaFileMenuItem,
            this.toolStripMenuItem15,
            this._toolsSettingsMeasureRunTimesMenuItem,
            this.toolStripMenuItem1,
            this._terminalFontMenuItem});
            this._settingsPopupMenuItem.Name = "_settingsPopupMenuItem";
            this._settingsPopupMenuItem.Size = new System.Drawing.Size(443, 34);
            this._settingsPopupMenuItem.Text = "Settings";
            this._settingsPopupMenuItem.DropDownOpening += new System.EventHandler(this._settingsPopupMenuItem_DropDownOpening);
            // 
            // connectionPreferencesToolStripMenuItem
            // 
            this.connectionPreferencesToolStripMenuItem.Name = "connectionPreferencesToolStripMenuItem";
            this.connectionPreferencesToolStripMenuItem.Size = new System.Drawing.Size(461, 34);
            this.connectionPreferencesToolStripMenuItem.Text = "Connection &Preferences...";
            this.connectionPreferencesToolStripMenuItem.Click += new System.EventHandler(this.connectionPreferencesToolStripMenuItem_Click);
            // 
            // _disableConnectionMenuItem
            // 
            this._disableConnectionMenuItem.Name = "_disableConnectionMenuItem";
            this._disableConnectionMenuItem.Size = new System.Drawing.Size(461, 34);
            this._disableConnectionMenuItem.Text = "Disable Connection";
            this._disableConnectionMenuItem.Click += new System.EventHandler(this._disableConnectionMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(458, 6);
            // 
            // _editCommunicationSettingsFileMenuItem
            // 
            this._editCommunicationSettingsFileMenuItem.Name = "_editCommunicationSettingsFileMenuItem";
            this._editCommunicationSettingsFileMenuItem.Size = new System.Drawing.Size(461, 34);
            this._editCommunicationSettingsFileMenuItem.Text = "Edit Communication Settings File...";
            this._editCommunicationSettingsFileMenuItem.Click += new System.EventHandler(this._editCommunicationSettingsFileMenuItem_Click);
            // 
            // _saveCommunicationSettingsSchemaFileMenuItem
            // 
            this._saveCommunicationSettingsSchemaFileMenuItem.Name = "_saveCommunicationSettingsSchemaFileMenuItem";
            this._saveCommunicationSettingsSchemaFileMenuItem.Size = new System.Drawing.Size(461, 34);
            this._saveCommunicationSettingsSchemaFileMenuItem.Text = "Save Communication Settings Schema File...";
            this._saveCommunicationSettingsSchemaFileMenuItem.Click += new System.EventHandler(this._saveCommunicationSettingsSchemaFileMenuItem_Click);
            // 
            // toolStripMenuItem15
            // 
            this.toolStripMenuItem15.Name = "toolStripMenuItem15";
            this.toolStripMenuItem15.Size = new System.Drawing.Size(458, 6);
            // 
            // _toolsSettingsMeasureRunTimesMenuItem
            // 
            this._toolsSettingsMeasureRunTimesMenuItem.Name = "_toolsSettingsMeasureRunTimesMenuItem";
            this._toolsSettingsMeasureRunTimesMenuItem.Size = new System.Drawing.Size(461, 34);
            this._toolsSettingsMeasureRunTimesMenuItem.Text = "Measure Run Times";
            this._toolsSettingsMeasureRunTimesMenuItem.Click += new System.EventHandler(this._toolsSettingsMeasureRunTimesMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(458, 6);
            // 
            // _terminalFontMenuItem
            // 
            this._terminalFontMenuItem.Name = "_terminalFontMenuItem";
            this._terminalFontMenuItem.Size = new System.Drawing.Size(461, 34);
            this._terminalFontMenuItem.Text = "Terminal Font...";
            this._terminalFontMenuItem.Click += new System.EventHandler(this._terminalFontMenuItem_Click);
            // 
            // toolStripMenuItem13
            // 
            this.toolStripMenuItem13.Name = "toolStripMenuItem13";
            this.toolStripMenuItem13.Size = new System.Drawing.Size(440, 6);
            // 
            // _toolsInstrumentPopupMenuItem
            // 
            this._toolsInstrumentPopupMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._checkInstrumentTimeMenuItem,
            this._synchronizeInstrumentTimeMenuItem});
            this._toolsInstrumentPopupMenuItem.Name = "_toolsInstrumentPopupMenuItem";
            this._toolsInstrumentPopupMenuItem.Size = new System.Drawing.Size(443, 34);
            this._toolsInstrumentPopupMenuItem.Text = "Instrument";
            // 
            // _checkInstrumentTimeMenuItem
            // 
            this._checkInstrumentTimeMenuItem.Name = "_checkInstrumentTimeMenuItem";
            this._checkInstrumentTimeMenuItem.Size = new System.Drawing.Size(251, 34);
            this._checkInstrumentTimeMenuItem.Text = "Check Time";
            this._checkInstrumentTimeMenuItem.Click += new System.EventHandler(this._checkInstrumentTimeMenuItem_Click);
            // 
            // _synchronizeInstrumentTimeMenuItem
            // 
            this._synchronizeInstrumentTimeMenuItem.Name = "_synchronizeInstrumentTimeMenuItem";
            this._synchronizeInstrumentTimeMenuItem.Size = new System.Drawing.Size(251, 34);
            this._synchronizeInstrumentTimeMenuItem.Text = "Synchronize Time";
            this._synchronizeInstrumentTimeMenuItem.Click += new System.EventHandler(this._synchronizeInstrumentTimeMenuItem_Click);
            // 
            // toolStripMenuItem16
            // 
            this.toolStripMenuItem16.Name = "toolStripMenuItem16";
            this.toolStripMenuItem16.Size = new System.Drawing.Size(440, 6);
            // 
            // _startSimulatorMenuItem
            // 
            this._startSimulatorMenuItem.Name = "_startSimulatorMenuItem";
            this._startSimulatorMenuItem.Size = new System.Drawing.Size(443, 34);
            this._startSimulatorMenuItem.Text = "Start Simulator...";
            this._startSimulatorMenuItem.Click += new System.EventHandler(this._startSimulatorMenuItem_Click);
            // 
            // _stopSimulatorMenuItem
            // 
            this._stopSimulatorMenuItem.Name = "_stopSimulatorMenuItem";
            this._stopSimulatorMenuItem.Size = new System.Drawing.Size(443, 34);
            this._stopSimulatorMenuItem.Text = "Stop Simulator";
            this._stopSimulatorMenuItem.Visible = false;
            this._stopSimulatorMenuItem.Click += new System.EventHandler(this._stopSimulatorMenuItem_Click);
            // 
            // _stopCommandsSeparatorMenuItem
            // 
            this._stopCommandsSeparatorMenuItem.Name = "_stopCommandsSeparatorMenuItem";
            this._stopCommandsSeparatorMenuItem.Size = new System.Drawing.Size(440, 6);
            // 
            // _stopCommandsMenuItem
            // 
            this._stopCommandsMenuItem.Name = "_stopCommandsMenuItem";
            this._stopCommandsMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Pause)));
            this._stopCommandsMenuItem.Size = new System.Drawing.Size(443, 34);
            this._stopCommandsMenuItem.Text = "Stop Commands";
            this._stopCommandsMenuItem.Click += new System.EventHandler(this._stopCommandsMenuItem_Click);
            // 
            // _clearBootErrorSeparatorMenuItem
            // 
            this._clearBootErrorSeparatorMenuItem.Name = "_clearBootErrorSeparatorMenuItem";
            this._clearBootErrorSeparatorMenuItem.Size = new System.Drawing.Size(440, 6);
            // 
            // _clearBootErrorsMenuItem
            // 
            this._clearBootErrorsMenuItem.Name = "_clearBootErrorsMenuItem";
            this._clearBootErrorsMenuItem.Size = new System.Drawing.Size(443, 34);
            this._clearBootErrorsMenuItem.Text = "Clear/Ignore Instrument Startup Errors";
            this._clearBootErrorsMenuItem.Click += new System.EventHandler(this._clearBootErrorsMenuItem_Click);
            // 
            // _debugPopupMenuItem
            // 
            this._debugPopupMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._commandLogMenuItem,
            this._debugLogMenuItem,
            this._serverLogMenuItem,
            this._usbMasterLogMenuItem,
            this._socketMasterLogMenuItem,
            this._serialMasterLogMenuItem,
            this._FPGALogMenuItem,
            this._expressionEvaluatorLogMenuItem,
            this._pauseLogMenuItem,
            this._usageAlertsLogMenuItem,
            this._detectorLogMenuItem,
            this._spiDebugMenuItem,
            this._belvitraComDebugMenuItem,
            this._elphoExpressPopupMenuItem});
            this._debugPopupMenuItem.Name = "_debugPopupMenuItem";
            this._debugPopupMenuItem.Size = new System.Drawing.Size(82, 29);
            this._debugPopupMenuItem.Text = "&Debug";
            this._debugPopupMenuItem.DropDownOpening += new System.EventHandler(this._debugPopupMenuItem_DropDownOpening);
            // 
            // _commandLogMenuItem
            // 
            this._commandLogMenuItem.Name = "_commandLogMenuItem";
            this._commandLogMenuItem.Size = new System.Drawing.Size(260, 34);
            this._commandLogMenuItem.Text = "Command Log...";
            this._commandLogMenuItem.Click += new System.EventHandler(this._commandLogMenuItem_Click);
            // 
            // _debugLogMenuItem
            // 
            this._debugLogMenuItem.Name = "_debugLogMenuItem";
            this._debugLogMenuItem.Size = new System.Drawing.Size(260, 34);
            this._debugLogMenuItem.Text = "Debug Log...";
            this._debugLogMenuItem.Click += new System.EventHandler(this.debugLogMenuItem_Click);
            // 
            // _serverLogMenuItem
            // 
            this._serverLogMenuItem.Name = "_serverLogMenuItem";
            this._serverLogMenuItem.Size = new System.Drawing.Size(260, 34);
            this._serverLogMenuItem.Text = "Server Log...";
            this._serverLogMenuItem.Click += new System.EventHandler(this._serverLogMenuItem_Click);
            // 
            // _usbMasterLogMenuItem
            // 
            this._usbMasterLogMenuItem.Name = "_usbMasterLogMenuItem";
            this._usbMasterLogMenuItem.Size = new System.Drawing.Size(260, 34);
            this._usbMasterLogMenuItem.Text = "USB Log...";
            this._usbMasterLogMenuItem.Click += new System.EventHandler(this._usbMasterLogMenuItem_Click);
            // 
            // _socketMasterLogMenuItem
            // 
            this._socketMasterLogMenuItem.Name = "_socketMasterLogMenuItem";
            this._socketMasterLogMenuItem.Size = new System.Drawing.Size(260, 34);
            this._socketMasterLogMenuItem.Text = "Socket Log...";
            this._socketMasterLogMenuItem.Click += new System.EventHandler(this._socketMasterLogMenuItem_Click);
            // 
            // _serialMasterLogMenuItem
            // 
            this._serialMasterLogMenuItem.Name = "_serialMasterLogMenuItem";
            this._serialMasterLogMenuItem.Size = new System.Drawing.Size(260, 34);
            this._serialMasterLogMenuItem.Text = "Serial Log...";
            this._serialMasterLogMenuItem.Click += new System.EventHandler(this._serialMasterLogMenuItem_Click);
            // 
            // _FPGALogMenuItem
            // 
            this._FPGALogMenuItem.Name = "_FPGALogMenuItem";
            this._FPGALogMenuItem.Size = new System.Drawing.Size(260, 34);
            this._FPGALogMenuItem.Text = "&FPGA Log...";
            this._FPGALogMenuItem.Click += new System.EventHandler(this._FPGALogMenuItem_Click);
            // 
            // _expressionEvaluatorLogMenuItem
            // 
            this._expressionEvaluatorLogMenuItem.Name = "_expressionEvaluatorLogMenuItem";
            this._expressionEvaluatorLogMenuItem.Size = new System.Drawing.Size(260, 34);
            this._expressionEvaluatorLogMenuItem.Text = "Expression Log...";
            this._expressionEvaluatorLogMenuItem.Click += new System.EventHandler(this._expressionEvaluatorLogMenuItem_Click);
            // 
            // _pauseLogMenuItem
            // 
            this._pauseLogMenuItem.Name = "_pauseLogMenuItem";
            this._pauseLogMenuItem.Size = new System.Drawing.Size(260, 34);
            this._pauseLogMenuItem.Text = "Pause Log...";
            this._pauseLogMenuItem.Click += new System.EventHandler(this._pauseLogMenuItem_Click);
            // 
            // _usageAlertsLogMenuItem
            // 
            this._usageAlertsLogMenuItem.Name = "_usageAlertsLogMenuItem";
            this._usageAlertsLogMenuItem.Size = new System.Drawing.Size(260, 34);
            this._usageAlertsLogMenuItem.Text = "Usage Alerts Log...";
            this._usageAlertsLogMenuItem.Click += new System.EventHandler(this._usageAlertsLogMenuItem_Click);
            // 
            // _detectorLogMenuItem
            // 
            this._detectorLogMenuItem.Name = "_detectorLogMenuItem";
            this._detectorLogMenuItem.Size = new System.Drawing.Size(260, 34);
            this._detectorLogMenuItem.Text = "Detector Log...";
            this._detectorLogMenuItem.Click += new System.EventHandler(this._detectorLogMenuItem_Click);
            // 
            // _spiDebugMenuItem
            // 
            this._spiDebugMenuItem.Name = "_spiDebugMenuItem";
            this._spiDebugMenuItem.Size = new System.Drawing.Size(260, 34);
            this._spiDebugMenuItem.Text = "SPI...";
            this._spiDebugMenuItem.Click += new System.EventHandler(this._spiDebugMenuItem_Click);
            // 
            // _belvitraComDebugMenuItem
            // 
            this._belvitraComDebugMenuItem.Name = "_belvitraComDebugMenuItem";
            this._belvitraComDebugMenuItem.Size = new System.Drawing.Size(260, 34);
            this._belvitraComDebugMenuItem.Text = "BelvitraCom...";
            this._belvitraComDebugMenuItem.Click += new System.EventHandler(this._belvitraComDebugMenuItem_Click);
            // 
            // _elphoExpressPopupMenuItem
            // 
            this._elphoExpressPopupMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.protocolLogMenuItem,
            this.westernBlotLogMenuItem});
            this._elphoExpressPopupMenuItem.Name = "_elphoExpressPopupMenuItem";
            this._elphoExpressPopupMenuItem.Size = new System.Drawing.Size(260, 34);
            this._elphoExpressPopupMenuItem.Text = "Rentevan WB";
            // 
            // protocolLogMenuItem
            // 
            this.protocolLogMenuItem.Name = "protocolLogMenuItem";
            this.protocolLogMenuItem.Size = new System.Drawing.Size(429, 34);
            this.protocolLogMenuItem.Text = "Protocol Command Timing Log...";
            this.protocolLogMenuItem.Click += new System.EventHandler(this.protocolLogMenuItem_Click);
            // 
            // westernBlotLogMenuItem
            // 
            this.westernBlotLogMenuItem.Name = "westernBlotLogMenuItem";
            this.westernBlotLogMenuItem.Size = new System.Drawing.Size(429, 34);
            this.westernBlotLogMenuItem.Text = "Western Blot Unit Communication Log...";
            this.westernBlotLogMenuItem.Click += new System.EventHandler(this.westernBlotLogMenuItem_Click);
            // 
            // _helpToolStripMenuItem
            // 
            this._helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._instrumentPlatformHelpMenuItem,
            this.toolStripMenuItem7,
            this._aboutMenuItem});
            this._helpToolStripMenuItem.Name = "_helpToolStripMenuItem";
            this._helpToolStripMenuItem.Size = new System.Drawing.Size(65, 29);
            this._helpToolStripMenuItem.Text = "Help";
            // 
            // _instrumentPlatformHelpMenuItem
            // 
            this._instrumentPlatformHelpMenuItem.Name = "_instrumentPlatformHelpMenuItem";
            this._instrumentPlatformHelpMenuItem.Size = new System.Drawing.Size(315, 34);
            this._instrumentPlatformHelpMenuItem.Text = "Instrument Platform Help";
            this._instrumentPlatformHelpMenuItem.Click += new System.EventHandler(this._instrumentPlatformHelpMenuItem_Click);
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(312, 6);
            // 
            // _aboutMenuItem
            // 
            this._aboutMenuItem.Name = "_aboutMenuItem";
            this._aboutMenuItem.Size = new System.Drawing.Size(315, 34);
            this._aboutMenuItem.Text = "&About...";
            this._aboutMenuItem.Click += new System.EventHandler(this._aboutMenuItem_Click);
            // 
            // _connectionErrorToolTip
            // 
            this._connectionErrorToolTip.IsBalloon = true;
            this._connectionErrorToolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Warning;
            this._connectionErrorToolTip.ToolTipTitle = "Connection Error";
            // 
            // _hideConnectionErrorTimer
            // 
            this._hideConnectionErrorTimer.Interval = 10000;
            this._hideConnectionErrorTimer.Tick += new System.EventHandler(this._hideConnectionErrorTimer_Tick);
            // 
            // _safeBootTimer
            // 
            this._safeBootTimer.Tick += new System.EventHandler(this._safeBootTimer_Tick);
            // 
            // _terminalEditor
            // 
            this._terminalEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this._terminalEditor.Location = new System.Drawing.Point(0, 81);
            this._terminalEditor.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this._terminalEditor.Name = "_terminalEditor";
            this._terminalEditor.Size = new System.Drawing.Size(2334, 1230);
            this._terminalEditor.TabIndex = 4;
            this._terminalEditor.TerminalFont = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._terminalEditor.StartCommand += new Solrato.InstrumentTerminal.TerminalTextBox.StartCommandEventHandler(this._terminalEditor_StartCommand);
            this._terminalEditor.StopCommands += new System.EventHandler(this._terminalEditor_StopCommands);
            // 
            // TerminalForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1556, 906);
            this.Controls.Add(this._terminalEditor);
            this.Controls.Add(this._statusStrip);
            this.Controls.Add(this._menuStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this._menuStrip;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "TerminalForm";
            this.Text = "Instrument Terminal";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TerminalForm_FormClosing);
            this.Load += new System.EventHandler(this.TerminalForm_Load);
            this._statusStrip.ResumeLayout(false);
            this._statusStrip.PerformLayout();
            this._menuStrip.ResumeLayout(false);
            this._menuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.StatusStrip _statusStrip;
        private System.Windows.Forms.MenuStrip _menuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem logMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _downloadMenuItem;
        private System.Windows.Forms.ToolStripStatusLabel _toolStripStatusLabel;
        private System.Windows.Forms.ToolStripMenuItem _toolsPopupMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _connectMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _uploadMenuItem;
        private System.Windows.Forms.ToolStripStatusLabel _connectionStatusLabel;
        private System.Windows.Forms.ToolStripMenuItem editPopupMenuItem;
        private System.Windows.Forms.ToolStripStatusLabel _instrumentTypeStatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel _instrumentIdStatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel _macAddressStatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel _flagsStatusLabel;
        private System.Windows.Forms.ToolStripMenuItem clearMenuItem;
        private System.Windows.Forms.ToolStripMenuItem connectionPreferencesToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem _takeSnapshotMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _copyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _pasteMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _captureOutputMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _viewPopupMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _viewBootLogMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _viewErrorLogMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _viewStatusMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _debugPopupMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _commandLogMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _serverLogMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _usbMasterLogMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _socketMasterLogMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _editInstrumentConfigurationMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem _elphoExpressPopupMenuItem;
        private System.Windows.Forms.ToolStripMenuItem protocolLogMenuItem;
        private System.Windows.Forms.ToolStripMenuItem westernBlotLogMenuItem;
        private System.Windows.Forms.ToolStripMenuItem GetTIFFImageMenuItem;
        private System.Windows.Forms.ToolStripStatusLabel _connectionErrorsStatusLabel;
        private System.Windows.Forms.ToolTip _connectionErrorToolTip;
        private System.Windows.Forms.Timer _hideConnectionErrorTimer;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem _FPGALogMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _expressionEvaluatorLogMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _aboutMenuItem;
        private System.Windows.Forms.ToolStripStatusLabel _startupErrorsStatusLabel;
        private System.Windows.Forms.ToolStripMenuItem _instrumentPlatformHelpMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
        private System.Windows.Forms.ToolStripMenuItem openFirmwarePackageMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem9;
        private System.Windows.Forms.ToolStripMenuItem _newFirmwarePackageMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _pauseLogMenuItem;
        private System.Windows.Forms.ToolStripProgressBar _statusProgressBar;
        private System.Windows.Forms.ToolStripMenuItem _debugLogMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem8;
        private System.Windows.Forms.ToolStripMenuItem _viewDeploymentLogMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem10;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem11;
        private System.Windows.Forms.ToolStripMenuItem _settingsPopupMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _editCommunicationSettingsFileMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _saveCommunicationSettingsSchemaFileMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _deployFirmwareMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _startSimulatorMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _stopSimulatorMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem12;
        private System.Windows.Forms.ToolStripMenuItem _viewSimulatorRootDirectoryMenu;
        private System.Windows.Forms.ToolStripSeparator _settingsSeparatorMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _usageAlertsLogMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _compareInstrumentConfigurationFilesMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem13;
        private System.Windows.Forms.ToolStripMenuItem _instrumentExitCodeListMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem14;
        private System.Windows.Forms.ToolStripMenuItem _instrumentExitCodeDescriptionMenuItem;
        private System.Windows.Forms.ToolStripStatusLabel _firmwareTypeStatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel _productVersionStatusLabel;
        private System.Windows.Forms.ToolStripMenuItem _findExitCodeDescriptionForEndUserMenuItem;
        private System.Windows.Forms.Timer _safeBootTimer;
        private System.Windows.Forms.ToolStripStatusLabel _deviceStateStatusLabel;
        private System.Windows.Forms.ToolStripSeparator _clearBootErrorSeparatorMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _clearBootErrorsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _viewCommunicationLogMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem15;
        private System.Windows.Forms.ToolStripMenuItem _terminalFontMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem _spiDebugMenuItem;
        private TerminalTextBox _terminalEditor;
        private System.Windows.Forms.ToolStripMenuItem _stopCommandsMenuItem;
        private System.Windows.Forms.ToolStripSeparator _stopCommandsSeparatorMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _viewStatusPlotMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _toolsSettingsMeasureRunTimesMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem _viewDipsSensorgramsOrCurvesMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _belvitraComDebugMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _serialMasterLogMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _detectorLogMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _checkInstrumentTimeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _synchronizeInstrumentTimeMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem16;
        private System.Windows.Forms.ToolStripMenuItem _toolsInstrumentPopupMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _disableConnectionMenuItem;
    }
}
