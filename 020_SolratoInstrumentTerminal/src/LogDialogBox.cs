/*
 * Edits logging options in a modal form: which message categories to log, whether to log to a file
 * and/or the debug console, extra per-line details, and the log file name and size limit. The
 * constructor fills the controls from the live debug settings and from the persisted application
 * settings, and UpdateUI then enables only the controls that matter for the chosen destinations.
 * OK validates the entries, may offer to delete an existing log file, writes the choices back to
 * both settings stores, saves the persisted ones and applies the live ones before closing. Cancel
 * closes without applying or saving anything.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Solrato.InstrumentCommunication;

namespace Solrato.InstrumentTerminal
{
	internal class LogDialogBox : System.Windows.Forms.Form
	{
	    /// <summary>
	    /// 2^20, so sizes are shown in binary megabytes: 5 MB in the text box becomes 5242880
	    /// bytes.
	    /// </summary>
	    private const double BytesPerMegaByte = 1048576.0;
	    private const double MinFileSizeMb = 0.01;
	    /// <summary>
	    /// About 2048 MB, the largest size whose byte count still fits in an int after multiplying
	    /// by BytesPerMegaByte.
	    /// </summary>
	    private const double MaxFileSizeMb = int.MaxValue / BytesPerMegaByte;
        private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox _statusCheckBox;
		private System.Windows.Forms.CheckBox _errorsCheckBox;
		private System.Windows.Forms.CheckBox _outputCheckBox;
		private System.Windows.Forms.CheckBox _inputCheckBox;
		private System.Windows.Forms.CheckBox _headersCheckBox;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckBox _debugConsoleCheckBox;
		private System.Windows.Forms.CheckBox _fileCheckBox;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Button _selectFileNameButton;
		/// <summary>
		/// Holds the chosen log path; OK reads the file name from this label's text, not from the
		/// save dialog.
		/// </summary>
		private System.Windows.Forms.Label _logFileNameLabel;
		private System.Windows.Forms.Label _fileNameTitleLabel;
		private System.Windows.Forms.Button _cancelButton;
		private System.Windows.Forms.Button _okButton;
		private System.Windows.Forms.SaveFileDialog _logFileDialog;
		private System.Windows.Forms.CheckBox _deploymentCheckBox;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.CheckBox _timestampsCheckBox;
		private System.Windows.Forms.CheckBox _linkIdsCheckBox;
		private System.Windows.Forms.Label _maxFileSizeUnitLabel;
		private System.Windows.Forms.TextBox _maxFileSizeTextBox;
		private System.Windows.Forms.Label _maxFileSizeTitleLabel;
		private CheckBox _replyThreadCheckBox;

		public LogDialogBox()
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();

			// Category and detail flags come from the live debug settings, while file name, size
			// and destinations below come from the persisted application settings.
			DebugSettings settings = Settings.Default.Debug;
			_inputCheckBox.Checked = settings.LogInput;
			_outputCheckBox.Checked = settings.LogOutput;
			_headersCheckBox.Checked = settings.LogPacketInfo;
			_errorsCheckBox.Checked = settings.LogErrors;
			_statusCheckBox.Checked = settings.LogStatus;
			_deploymentCheckBox.Checked = settings.LogDeployment;
			_replyThreadCheckBox.Checked = settings.LogReplyThread;

			_timestampsCheckBox.Checked = settings.IncludeTimestamps;
			_linkIdsCheckBox.Checked = settings.IncludeLinkIds;

			string fileName = Properties.Settings.Default.LogFileName;
			_logFileNameLabel.Text = fileName;

			// The stored byte count is clamped into the allowed range, so a stored 0 is shown as
			// 0.01.
			double maxFileSize = Properties.Settings.Default.LogFileMaxSize / BytesPerMegaByte;
			maxFileSize = Math.Max(MinFileSizeMb, Math.Min(MaxFileSizeMb, maxFileSize));
			_maxFileSizeTextBox.Text = maxFileSize.ToString(System.Globalization.NumberFormatInfo.CurrentInfo);


			_fileCheckBox.Checked = Properties.Settings.Default.LogToFile;
			_debugConsoleCheckBox.Checked = Properties.Settings.Default.LogToConsole;

			// Must run after the destination boxes are set so the enabled state matches them on
			// first display.
			UpdateUI();
		}

		private void UpdateUI()
		{
			// Category and detail boxes stay usable only while at least one destination is chosen;
			// the file name and size controls only while File is checked.
			bool checkedLogType = _fileCheckBox.Checked || _debugConsoleCheckBox.Checked;
			_inputCheckBox.Enabled = checkedLogType;
			_outputCheckBox.Enabled = checkedLogType;
			_errorsCheckBox.Enabled = checkedLogType;
			_statusCheckBox.Enabled = checkedLogType;
			_deploymentCheckBox.Enabled = checkedLogType;
			_headersCheckBox.Enabled = checkedLogType;
			_replyThreadCheckBox.Enabled = checkedLogType;
			_timestampsCheckBox.Enabled = checkedLogType;
			_linkIdsCheckBox.Enabled = checkedLogType;

			bool checkedFile = _fileCheckBox.Checked;
			_logFileNameLabel.Enabled = checkedFile;
			_selectFileNameButton.Enabled = checkedFile;
			_fileNameTitleLabel.Enabled = checkedFile;
			_maxFileSizeTitleLabel.Enabled = checkedFile;
			_maxFileSizeTextBox.Enabled = checkedFile;
			_maxFileSizeUnitLabel.Enabled = checkedFile;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this._deploymentCheckBox = new System.Windows.Forms.CheckBox();
            this._headersCheckBox = new System.Windows.Forms.CheckBox();
            this._statusCheckBox = new System.Windows.Forms.CheckBox();
            this._errorsCheckBox = new System.Windows.Forms.CheckBox();
            this._outputCheckBox = new System.Windows.Forms.CheckBox();
            this._inputCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this._debugConsoleCheckBox = new System.Windows.Forms.CheckBox();
            this._fileCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this._maxFileSizeUnitLabel = new System.Windows.Forms.Label();
            this._maxFileSizeTextBox = new System.Windows.Forms.TextBox();
            this._maxFileSizeTitleLabel = new System.Windows.Forms.Label();
            this._selectFileNameButton = new System.Windows.Forms.Button();
            this._logFileNameLabel = new System.Windows.Forms.Label();
            this._fileNameTitleLabel = new System.Windows.Forms.Label();
            this._cancelButton = new System.Windows.Forms.Button();
            this._okButton = new System.Windows.Forms.Button();
            this._logFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this._linkIdsCheckBox = new System.Windows.Forms.CheckBox();
            this._timestampsCheckBox = new System.Windows.Forms.CheckBox();
            this._replyThreadCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.groupBox1.Controls.Add(this._replyThreadCheckBox);
            this.groupBox1.Controls.Add(this._deploymentCheckBox);
            this.groupBox1.Controls.Add(this._headersCheckBox);
            this.groupBox1.Controls.Add(this._statusCheckBox);
            this.groupBox1.Controls.Add(this._errorsCheckBox);
            this.groupBox1.Controls.Add(this._outputCheckBox);
            this.groupBox1.Controls.Add(this._inputCheckBox);
            this.groupBox1.Location = new System.Drawing.Point(8, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(183, 189);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "What";
            // 
            // _deploymentCheckBox
            // 
            this._deploymentCheckBox.AutoSize = true;
            this._deploymentCheckBox.Location = new System.Drawing.Point(14, 115);
            this._deploymentCheckBox.Name = "_deploymentCheckBox";
            this._deploymentCheckBox.Size = new System.Drawing.Size(82, 17);
            this._deploymentCheckBox.TabIndex = 4;
            this._deploymentCheckBox.Text = "Deplo&yment";
            this._deploymentCheckBox.UseVisualStyleBackColor = true;
            this._deploymentCheckBox.CheckedChanged += new System.EventHandler(this.OnCheckedChanged);
            // 
            // _headersCheckBox
            // 
            this._headersCheckBox.AutoSize = true;
            this._headersCheckBox.Location = new System.Drawing.Point(14, 138);
            this._headersCheckBox.Name = "_headersCheckBox";
            this._headersCheckBox.Size = new System.Drawing.Size(101, 17);
            this._headersCheckBox.TabIndex = 4;
            this._headersCheckBox.Text = "Packet &headers";
            this._headersCheckBox.UseVisualStyleBackColor = true;
            this._headersCheckBox.CheckedChanged += new System.EventHandler(this.OnCheckedChanged);
            // 
            // _statusCheckBox
            // 
            this._statusCheckBox.AutoSize = true;
            this._statusCheckBox.Location = new System.Drawing.Point(15, 91);
            this._statusCheckBox.Name = "_statusCheckBox";
            this._statusCheckBox.Size = new System.Drawing.Size(56, 17);
            this._statusCheckBox.TabIndex = 3;
            this._statusCheckBox.Text = "&Status";
            this._statusCheckBox.UseVisualStyleBackColor = true;
            this._statusCheckBox.CheckedChanged += new System.EventHandler(this.OnCheckedChanged);
            // 
            // _errorsCheckBox
            // 
            this._errorsCheckBox.AutoSize = true;
            this._errorsCheckBox.Location = new System.Drawing.Point(15, 68);
            this._errorsCheckBox.Name = "_errorsCheckBox";
            this._errorsCheckBox.Size = new System.Drawing.Size(53, 17);
            this._errorsCheckBox.TabIndex = 2;
            this._errorsCheckBox.Text = "&Errors";
            this._errorsCheckBox.UseVisualStyleBackColor = true;
            this._errorsCheckBox.CheckedChanged += new System.EventHandler(this.OnCheckedChanged);
            // 
            // _outputCheckBox
            // 
            this._outputCheckBox.AutoSize = true;
            this._outputCheckBox.Location = new System.Drawing.Point(15, 45);
            this._outputCheckBox.Name = "_outputCheckBox";
            this._outputCheckBox.Size = new System.Drawing.Size(58, 17);
            this._outputCheckBox.TabIndex = 1;
            this._outputCheckBox.Text = "&Output";
            this._outputCheckBox.UseVisualStyleBackColor = true;
            this._outputCheckBox.CheckedChanged += new System.EventHandler(this.OnCheckedChanged);
            // 
            // _inputCheckBox
            // 
            this._inputCheckBox.AutoSize = true;
            this._inputCheckBox.Location = new System.Drawing.Point(15, 22);
            this._inputCheckBox.Name = "_inputCheckBox";
            this._inputCheckBox.Size = new System.Drawing.Size(50, 17);
            this._inputCheckBox.TabIndex = 0;
            this._inputCheckBox.Text = "&Input";
            this._inputCheckBox.UseVisualStyleBackColor = true;
            this._inputCheckBox.CheckedChanged += new System.EventHandler(this.OnCheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.groupBox2.Controls.Add(this._debugConsoleCheckBox);
            this.groupBox2.Controls.Add(this._fileCheckBox);
            this.groupBox2.Location = new System.Drawing.Point(203, 6);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(186, 189);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Where";
            // 
            // _debugConsoleCheckBox
            // 
            this._debugConsoleCheckBox.AutoSize = true;
            this._debugConsoleCheckBox.Location = new System.Drawing.Point(15, 44);
            this._debugConsoleCheckBox.Name = "_debugConsoleCheckBox";
            this._debugConsoleCheckBox.Size = new System.Drawing.Size(98, 17);
            this._debugConsoleCheckBox.TabIndex = 1;
            this._debugConsoleCheckBox.Text = "&Debug console";
            this._debugConsoleCheckBox.UseVisualStyleBackColor = true;
            this._debugConsoleCheckBox.CheckedChanged += new System.EventHandler(this.OnCheckedChanged);
            // 
            // _fileCheckBox
            // 
            this._fileCheckBox.AutoSize = true;
            this._fileCheckBox.Location = new System.Drawing.Point(15, 21);
            this._fileCheckBox.Name = "_fileCheckBox";
            this._fileCheckBox.Size = new System.Drawing.Size(42, 17);
            this._fileCheckBox.TabIndex = 0;
            this._fileCheckBox.Text = "&File";
            this._fileCheckBox.UseVisualStyleBackColor = true;
            this._fileCheckBox.CheckedChanged += new System.EventHandler(this.OnCheckedChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox3.Controls.Add(this._maxFileSizeUnitLabel);
            this.groupBox3.Controls.Add(this._maxFileSizeTextBox);
            this.groupBox3.Controls.Add(this._maxFileSizeTitleLabel);
            this.groupBox3.Controls.Add(this._selectFileNameButton);
            this.groupBox3.Controls.Add(this._logFileNameLabel);
            this.groupBox3.Controls.Add(this._fileNameTitleLabel);
            this.groupBox3.Location = new System.Drawing.Point(8, 201);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(381, 83);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Log file settings";
            // 
            // _maxFileSizeUnitLabel
            // 
            this._maxFileSizeUnitLabel.AutoSize = true;
            this._maxFileSizeUnitLabel.Location = new System.Drawing.Point(168, 52);
            this._maxFileSizeUnitLabel.Name = "_maxFileSizeUnitLabel";
            this._maxFileSizeUnitLabel.Size = new System.Drawing.Size(23, 13);
            this._maxFileSizeUnitLabel.TabIndex = 5;
            this._maxFileSizeUnitLabel.Text = "MB";
            // 
            // _maxFileSizeTextBox
            // 
            this._maxFileSizeTextBox.Location = new System.Drawing.Point(65, 49);
            this._maxFileSizeTextBox.Name = "_maxFileSizeTextBox";
            this._maxFileSizeTextBox.Size = new System.Drawing.Size(99, 20);
            this._maxFileSizeTextBox.TabIndex = 4;
            // 
            // _maxFileSizeTitleLabel
            // 
            this._maxFileSizeTitleLabel.AutoSize = true;
            this._maxFileSizeTitleLabel.Location = new System.Drawing.Point(8, 52);
            this._maxFileSizeTitleLabel.Name = "_maxFileSizeTitleLabel";
            this._maxFileSizeTitleLabel.Size = new System.Drawing.Size(51, 13);
            this._maxFileSizeTitleLabel.TabIndex = 3;
            this._maxFileSizeTitleLabel.Text = "Max size:";
            // 
            // _selectFileNameButton
            // 
            this._selectFileNameButton.Location = new System.Drawing.Point(341, 20);
            this._selectFileNameButton.Name = "_selectFileNameButton";
            this._selectFileNameButton.Size = new System.Drawing.Size(30, 23);
            this._selectFileNameButton.TabIndex = 2;
            this._selectFileNameButton.Text = "...";
            this._selectFileNameButton.UseVisualStyleBackColor = true;
            this._selectFileNameButton.Click += new System.EventHandler(this._selectFileNameButton_Click);
            // 
            // _logFileNameLabel
            // 
            this._logFileNameLabel.Location = new System.Drawing.Point(63, 25);
            this._logFileNameLabel.Name = "_logFileNameLabel";
            this._logFileNameLabel.Size = new System.Drawing.Size(272, 23);
            this._logFileNameLabel.TabIndex = 1;
            this._logFileNameLabel.Text = "_logFileNameLabel";
            this._logFileNameLabel.UseMnemonic = false;
            // 
            // _fileNameTitleLabel
            // 
            this._fileNameTitleLabel.AutoSize = true;
            this._fileNameTitleLabel.Location = new System.Drawing.Point(8, 25);
            this._fileNameTitleLabel.Name = "_fileNameTitleLabel";
            this._fileNameTitleLabel.Size = new System.Drawing.Size(55, 13);
            this._fileNameTitleLabel.TabIndex = 0;
            this._fileNameTitleLabel.Text = "File name:";
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(232, 293);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(75, 23);
            this._cancelButton.TabIndex = 3;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
            // 
            // _okButton
            // 
            this._okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._okButton.Location = new System.Drawing.Point(315, 293);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(75, 23);
            this._okButton.TabIndex = 4;
            this._okButton.Text = "OK";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this._okButton_Click);
            // 
            // _logFileDialog
            // 
            this._logFileDialog.DefaultExt = "log";
            this._logFileDialog.Filter = "Log files (*.log)|*.log|All files (*.*)|*.*";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this._linkIdsCheckBox);
            this.groupBox4.Controls.Add(this._timestampsCheckBox);
            this.groupBox4.Location = new System.Drawing.Point(210, 82);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(173, 86);
            this.groupBox4.TabIndex = 5;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Information";
            // 
            // _linkIdsCheckBox
            // 
            this._linkIdsCheckBox.AutoSize = true;
            this._linkIdsCheckBox.Location = new System.Drawing.Point(14, 45);
            this._linkIdsCheckBox.Name = "_linkIdsCheckBox";
            this._linkIdsCheckBox.Size = new System.Drawing.Size(62, 17);
            this._linkIdsCheckBox.TabIndex = 1;
            this._linkIdsCheckBox.Text = "Link ids";
            this._linkIdsCheckBox.UseVisualStyleBackColor = true;
            // 
            // _timestampsCheckBox
            // 
            this._timestampsCheckBox.AutoSize = true;
            this._timestampsCheckBox.Location = new System.Drawing.Point(14, 21);
            this._timestampsCheckBox.Name = "_timestampsCheckBox";
            this._timestampsCheckBox.Size = new System.Drawing.Size(82, 17);
            this._timestampsCheckBox.TabIndex = 0;
            this._timestampsCheckBox.Text = "&Timestamps";
            this._timestampsCheckBox.UseVisualStyleBackColor = true;
            this._timestampsCheckBox.CheckedChanged += new System.EventHandler(this._timestampsCheckBox_CheckedChanged);
            // 
            // _replyThreadCheckBox
            // 
            this._replyThreadCheckBox.AutoSize = true;
            this._replyThreadCheckBox.Location = new System.Drawing.Point(14, 161);
            this._replyThreadCheckBox.Name = "_replyThreadCheckBox";
            this._replyThreadCheckBox.Size = new System.Drawing.Size(86, 17);
            this._replyThreadCheckBox.TabIndex = 5;
            this._replyThreadCheckBox.Text = "Reply thread";
            this._replyThreadCheckBox.UseVisualStyleBackColor = true;
            // 
            // LogDialogBox
            // 
            this.AcceptButton = this._okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new System.Drawing.Size(402, 330);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this._okButton);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LogDialogBox";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Log Settings";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

        private void _cancelButton_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Shared by the category and destination boxes; it recomputes every control's enabled
		/// state on each change.
		/// </summary>
		private void OnCheckedChanged(object sender, System.EventArgs e)
		{
			UpdateUI();
		}

		/// <summary>
		/// The chooser starts from the persisted name, and a chosen path is written into the
		/// in-memory settings at once; it reaches disk only when OK calls Save.
		/// </summary>
		private void _selectFileNameButton_Click(object sender, System.EventArgs e)
		{
			string logFileName = Properties.Settings.Default.LogFileName;
			_logFileDialog.FileName = logFileName;

			if (_logFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				logFileName = _logFileDialog.FileName;
				_logFileNameLabel.Text = logFileName;

				Properties.Settings.Default.LogFileName = _logFileDialog.FileName;
			}
		}

		private void _okButton_Click(object sender, System.EventArgs e)
		{
			int maxFileSizeInBytes = 0;
			if (_fileCheckBox.Checked)
			{
				if (String.IsNullOrWhiteSpace(_logFileNameLabel.Text))
				{
					_selectFileNameButton.Focus();
					MessageBox.Show(this, "Invalid file name", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					// Reopens the file chooser directly; the handler ignores its sender and event
					// arguments, so nulls are accepted.
					_selectFileNameButton_Click(null, null);
					return;
				}
				double fileSizeMb;
				// Parses with the current culture, matching how the constructor formatted the
				// value, so "1,5" round-trips where the comma is the decimal separator. A failed
				// parse becomes -1 so it falls into the too-small branch below.
				if (!double.TryParse(_maxFileSizeTextBox.Text, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.CurrentInfo, out fileSizeMb))
					fileSizeMb = -1;
				
				if ((fileSizeMb < MinFileSizeMb) || (fileSizeMb > MaxFileSizeMb))
				{
					_maxFileSizeTextBox.Focus();
					MessageBox.Show(this, "Invalid file size", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					// Replaces the bad entry with the nearest limit and returns, leaving the
					// dialog open for another try.
					if (fileSizeMb < MinFileSizeMb)
						_maxFileSizeTextBox.Text = MinFileSizeMb.ToString(System.Globalization.NumberFormatInfo.CurrentInfo);
					else if (fileSizeMb > MaxFileSizeMb)
						_maxFileSizeTextBox.Text = MaxFileSizeMb.ToString(System.Globalization.NumberFormatInfo.CurrentInfo);

					return;
				}
				// Truncates toward zero: 0.01 MB gives 10485.76, stored as 10485 bytes.
				maxFileSizeInBytes = (int)(fileSizeMb * BytesPerMegaByte);
			}

			// Only the seven category boxes count; Timestamps and Link ids alone do not satisfy
			// this check.
			if ((_fileCheckBox.Checked || _debugConsoleCheckBox.Checked) &&
				(!_inputCheckBox.Checked && !_outputCheckBox.Checked && !_headersCheckBox.Checked && !_deploymentCheckBox.Checked && !_errorsCheckBox.Checked && !_statusCheckBox.Checked && !_replyThreadCheckBox.Checked))
			{
				MessageBox.Show(this, "Select what to include in the log", "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
				_inputCheckBox.Focus();
				return;
			}

		    // Runs before any new values are written, so the prompt and any deletion happen with
		    // the previous debug settings still in effect.
		    if (_fileCheckBox.Checked)
		    {
                QueryClearLog(_logFileNameLabel.Text);
            }

            DebugSettings settings = Settings.Default.Debug;
			
			settings.LogInput = _inputCheckBox.Checked;
			settings.LogOutput = _outputCheckBox.Checked;
			settings.LogPacketInfo = _headersCheckBox.Checked;
			settings.LogDeployment = _deploymentCheckBox.Checked;
			settings.LogErrors = _errorsCheckBox.Checked;
			settings.LogStatus = _statusCheckBox.Checked;
			settings.LogReplyThread = _replyThreadCheckBox.Checked;

			settings.IncludeTimestamps = _timestampsCheckBox.Checked;
			settings.IncludeLinkIds = _linkIdsCheckBox.Checked;

			settings.Output.ToConsole = _debugConsoleCheckBox.Checked;

			if (_fileCheckBox.Checked)
			{
				settings.Output.ToFileName = _logFileNameLabel.Text;
				settings.Output.MaxFileSize = maxFileSizeInBytes;

				// The persisted name and size are updated only while file output is on; otherwise
				// the earlier values are kept for the next time File is checked.
				Properties.Settings.Default.LogFileName = _logFileNameLabel.Text;
				Properties.Settings.Default.LogFileMaxSize = maxFileSizeInBytes;
			}
			else
			{
				settings.Output.ToFileName = "";
			}

			Properties.Settings.Default.LogToFile = _fileCheckBox.Checked;
			Properties.Settings.Default.LogToConsole = _debugConsoleCheckBox.Checked;
			Properties.Settings.Default.LogInput = settings.LogInput;
			Properties.Settings.Default.LogOutput = settings.LogOutput;
			// The live flag LogPacketInfo is stored under the persisted name LogPacketHeaders.
			Properties.Settings.Default.LogPacketHeaders = settings.LogPacketInfo;
			Properties.Settings.Default.LogDeployment = settings.LogDeployment;
			Properties.Settings.Default.LogErrors = settings.LogErrors;
			Properties.Settings.Default.LogStatus = settings.LogStatus;
			Properties.Settings.Default.LogReplyThread = settings.LogReplyThread;
			Properties.Settings.Default.LogIncludeTimestamps = settings.IncludeTimestamps;
			Properties.Settings.Default.LogIncludeLinkIds = settings.IncludeLinkIds;
			Properties.Settings.Default.Save();

		    if (!_fileCheckBox.Checked)
		    {
		        settings.Output.ToFileName = "";
		    }

		    // Pushes the updated debug settings into effect; if QueryClearLog blanked the file
		    // name, this points file output back at the chosen name.
		    settings.Apply();
			// Setting the result closes the form when it is shown modally.
			DialogResult = DialogResult.OK;
		}

        /// <summary>
        /// Asks only when the file already exists. On Yes, file output is switched off and applied
        /// before the delete, and it is turned on again later by the final Apply in the OK handler.
        /// </summary>
        private void QueryClearLog(string fileName)
        {
            if (!System.IO.File.Exists(fileName))
                return;

            var reply = MessageBox.Show(string.Format("Clear log \"{0}\"?", fileName), "Clear", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            if (reply == DialogResult.Yes)
            {
                var settings = Settings.Default.Debug;
                settings.Output.ToFileName = "";  // Disable logging to file during deletion of log file.
                settings.Apply();

                System.IO.File.Delete(fileName);
            }
        }

        private void _timestampsCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            
        }
    }
}
