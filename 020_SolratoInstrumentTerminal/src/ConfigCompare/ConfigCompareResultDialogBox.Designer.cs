namespace Solrato.InstrumentTerminal.ConfigCompare
{
	partial class ConfigCompareResultDialogBox
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigCompareResultDialogBox));
			this._leftListBox = new System.Windows.Forms.ListBox();
			this._rightListBox = new System.Windows.Forms.ListBox();
			this.timer = new System.Windows.Forms.Timer(this.components);
			this._leftPanel = new System.Windows.Forms.Panel();
			this._leftBodyPanel = new System.Windows.Forms.Panel();
			this._leftHeaderPanel = new System.Windows.Forms.Panel();
			this._leftLabel = new System.Windows.Forms.TextBox();
			this._openLeftButton = new System.Windows.Forms.Button();
			this._refreshButton = new System.Windows.Forms.Button();
			this._editLeftButton = new System.Windows.Forms.Button();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this._rightPanel = new System.Windows.Forms.Panel();
			this._rightBodyPanel = new System.Windows.Forms.Panel();
			this._rightHeaderPanel = new System.Windows.Forms.Panel();
			this._editRightButton = new System.Windows.Forms.Button();
			this._openRightButton = new System.Windows.Forms.Button();
			this._rightLabel = new System.Windows.Forms.TextBox();
			this._ignoreSpacesCheckbox = new System.Windows.Forms.CheckBox();
			this._ignoreValueCaseCheckbox = new System.Windows.Forms.CheckBox();
			this._leftPanel.SuspendLayout();
			this._leftBodyPanel.SuspendLayout();
			this._leftHeaderPanel.SuspendLayout();
			this._rightPanel.SuspendLayout();
			this._rightBodyPanel.SuspendLayout();
			this._rightHeaderPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _leftListBox
			// 
			this._leftListBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._leftListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this._leftListBox.FormattingEnabled = true;
			this._leftListBox.Location = new System.Drawing.Point(0, 0);
			this._leftListBox.Name = "_leftListBox";
			this._leftListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this._leftListBox.Size = new System.Drawing.Size(500, 580);
			this._leftListBox.TabIndex = 0;
			this._leftListBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.OnDrawItem);
			this._leftListBox.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.OnMeasureItem);
			this._leftListBox.SelectedIndexChanged += new System.EventHandler(this._leftListBox_SelectedIndexChanged);
			this._leftListBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
			// 
			// _rightListBox
			// 
			this._rightListBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._rightListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this._rightListBox.FormattingEnabled = true;
			this._rightListBox.Location = new System.Drawing.Point(0, 0);
			this._rightListBox.Name = "_rightListBox";
			this._rightListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this._rightListBox.Size = new System.Drawing.Size(511, 580);
			this._rightListBox.TabIndex = 0;
			this._rightListBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.OnDrawItem);
			this._rightListBox.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.OnMeasureItem);
			this._rightListBox.SelectedIndexChanged += new System.EventHandler(this._rightListBox_SelectedIndexChanged);
			this._rightListBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
			// 
			// timer
			// 
			this.timer.Enabled = true;
			this.timer.Tick += new System.EventHandler(this.timer_Tick);
			// 
			// _leftPanel
			// 
			this._leftPanel.Controls.Add(this._leftBodyPanel);
			this._leftPanel.Controls.Add(this._leftHeaderPanel);
			this._leftPanel.Dock = System.Windows.Forms.DockStyle.Left;
			this._leftPanel.Location = new System.Drawing.Point(0, 0);
			this._leftPanel.Name = "_leftPanel";
			this._leftPanel.Size = new System.Drawing.Size(500, 645);
			this._leftPanel.TabIndex = 4;
			this._leftPanel.Paint += new System.Windows.Forms.PaintEventHandler(this._leftPanel_Paint);
			// 
			// _leftBodyPanel
			// 
			this._leftBodyPanel.Controls.Add(this._leftListBox);
			this._leftBodyPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._leftBodyPanel.Location = new System.Drawing.Point(0, 65);
			this._leftBodyPanel.Name = "_leftBodyPanel";
			this._leftBodyPanel.Size = new System.Drawing.Size(500, 580);
			this._leftBodyPanel.TabIndex = 3;
			// 
			// _leftHeaderPanel
			// 
			this._leftHeaderPanel.Controls.Add(this._ignoreValueCaseCheckbox);
			this._leftHeaderPanel.Controls.Add(this._ignoreSpacesCheckbox);
			this._leftHeaderPanel.Controls.Add(this._leftLabel);
			this._leftHeaderPanel.Controls.Add(this._openLeftButton);
			this._leftHeaderPanel.Controls.Add(this._refreshButton);
			this._leftHeaderPanel.Controls.Add(this._editLeftButton);
			this._leftHeaderPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._leftHeaderPanel.Location = new System.Drawing.Point(0, 0);
			this._leftHeaderPanel.Name = "_leftHeaderPanel";
			this._leftHeaderPanel.Size = new System.Drawing.Size(500, 65);
			this._leftHeaderPanel.TabIndex = 0;
			// 
			// _leftLabel
			// 
			this._leftLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this._leftLabel.Location = new System.Drawing.Point(3, 42);
			this._leftLabel.Name = "_leftLabel";
			this._leftLabel.ReadOnly = true;
			this._leftLabel.Size = new System.Drawing.Size(490, 20);
			this._leftLabel.TabIndex = 3;
			// 
			// _openLeftButton
			// 
			this._openLeftButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._openLeftButton.BackgroundImage = global::Solrato.InstrumentTerminal.Properties.Resources.Folder_Open;
			this._openLeftButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this._openLeftButton.Location = new System.Drawing.Point(398, 4);
			this._openLeftButton.Name = "_openLeftButton";
			this._openLeftButton.Size = new System.Drawing.Size(46, 36);
			this._openLeftButton.TabIndex = 1;
			this._openLeftButton.Text = "Left";
			this._openLeftButton.UseVisualStyleBackColor = true;
			this._openLeftButton.Click += new System.EventHandler(this.OnOpenFileButton);
			// 
			// _refreshButton
			// 
			this._refreshButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._refreshButton.BackgroundImage = global::Solrato.InstrumentTerminal.Properties.Resources.RefreshArrow_Green_32x32_72;
			this._refreshButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this._refreshButton.Location = new System.Drawing.Point(3, 3);
			this._refreshButton.Name = "_refreshButton";
			this._refreshButton.Size = new System.Drawing.Size(46, 36);
			this._refreshButton.TabIndex = 0;
			this._refreshButton.UseVisualStyleBackColor = true;
			this._refreshButton.Click += new System.EventHandler(this._refreshButton_Click);
			// 
			// _editLeftButton
			// 
			this._editLeftButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._editLeftButton.BackgroundImage = global::Solrato.InstrumentTerminal.Properties.Resources.Edit_32x32_72;
			this._editLeftButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this._editLeftButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this._editLeftButton.Location = new System.Drawing.Point(447, 3);
			this._editLeftButton.Name = "_editLeftButton";
			this._editLeftButton.Size = new System.Drawing.Size(46, 36);
			this._editLeftButton.TabIndex = 2;
			this._editLeftButton.Text = "Left";
			this._editLeftButton.UseVisualStyleBackColor = true;
			this._editLeftButton.Click += new System.EventHandler(this.OnEditFile);
			// 
			// splitter1
			// 
			this.splitter1.Location = new System.Drawing.Point(500, 0);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(10, 645);
			this.splitter1.TabIndex = 5;
			this.splitter1.TabStop = false;
			// 
			// _rightPanel
			// 
			this._rightPanel.Controls.Add(this._rightBodyPanel);
			this._rightPanel.Controls.Add(this._rightHeaderPanel);
			this._rightPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._rightPanel.Location = new System.Drawing.Point(510, 0);
			this._rightPanel.Name = "_rightPanel";
			this._rightPanel.Size = new System.Drawing.Size(511, 645);
			this._rightPanel.TabIndex = 6;
			// 
			// _rightBodyPanel
			// 
			this._rightBodyPanel.Controls.Add(this._rightListBox);
			this._rightBodyPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._rightBodyPanel.Location = new System.Drawing.Point(0, 65);
			this._rightBodyPanel.Name = "_rightBodyPanel";
			this._rightBodyPanel.Size = new System.Drawing.Size(511, 580);
			this._rightBodyPanel.TabIndex = 5;
			// 
			// _rightHeaderPanel
			// 
			this._rightHeaderPanel.Controls.Add(this._editRightButton);
			this._rightHeaderPanel.Controls.Add(this._openRightButton);
			this._rightHeaderPanel.Controls.Add(this._rightLabel);
			this._rightHeaderPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._rightHeaderPanel.Location = new System.Drawing.Point(0, 0);
			this._rightHeaderPanel.Name = "_rightHeaderPanel";
			this._rightHeaderPanel.Size = new System.Drawing.Size(511, 65);
			this._rightHeaderPanel.TabIndex = 0;
			// 
			// _editRightButton
			// 
			this._editRightButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._editRightButton.BackgroundImage = global::Solrato.InstrumentTerminal.Properties.Resources.Edit_32x32_72;
			this._editRightButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this._editRightButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this._editRightButton.Location = new System.Drawing.Point(453, 3);
			this._editRightButton.Name = "_editRightButton";
			this._editRightButton.Size = new System.Drawing.Size(46, 36);
			this._editRightButton.TabIndex = 1;
			this._editRightButton.Text = "Right";
			this._editRightButton.UseVisualStyleBackColor = true;
			this._editRightButton.Click += new System.EventHandler(this.OnEditFile);
			// 
			// _openRightButton
			// 
			this._openRightButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._openRightButton.BackgroundImage = global::Solrato.InstrumentTerminal.Properties.Resources.Folder_Open;
			this._openRightButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this._openRightButton.Location = new System.Drawing.Point(405, 3);
			this._openRightButton.Name = "_openRightButton";
			this._openRightButton.Size = new System.Drawing.Size(46, 36);
			this._openRightButton.TabIndex = 0;
			this._openRightButton.Text = "Right";
			this._openRightButton.UseVisualStyleBackColor = true;
			this._openRightButton.Click += new System.EventHandler(this.OnOpenFileButton);
			// 
			// _rightLabel
			// 
			this._rightLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this._rightLabel.Location = new System.Drawing.Point(6, 42);
			this._rightLabel.Name = "_rightLabel";
			this._rightLabel.ReadOnly = true;
			this._rightLabel.Size = new System.Drawing.Size(493, 20);
			this._rightLabel.TabIndex = 2;
			// 
			// _ignoreSpacesCheckbox
			// 
			this._ignoreSpacesCheckbox.AutoSize = true;
			this._ignoreSpacesCheckbox.Location = new System.Drawing.Point(55, 4);
			this._ignoreSpacesCheckbox.Name = "_ignoreSpacesCheckbox";
			this._ignoreSpacesCheckbox.Size = new System.Drawing.Size(93, 17);
			this._ignoreSpacesCheckbox.TabIndex = 4;
			this._ignoreSpacesCheckbox.Text = "Ignore spaces";
			this._ignoreSpacesCheckbox.UseVisualStyleBackColor = true;
			this._ignoreSpacesCheckbox.CheckedChanged += new System.EventHandler(this._ignoreSpacesCheckbox_CheckedChanged);
			// 
			// _ignoreValueCaseCheckbox
			// 
			this._ignoreValueCaseCheckbox.AutoSize = true;
			this._ignoreValueCaseCheckbox.Location = new System.Drawing.Point(155, 3);
			this._ignoreValueCaseCheckbox.Name = "_ignoreValueCaseCheckbox";
			this._ignoreValueCaseCheckbox.Size = new System.Drawing.Size(111, 17);
			this._ignoreValueCaseCheckbox.TabIndex = 6;
			this._ignoreValueCaseCheckbox.Text = "Ignore value case";
			this._ignoreValueCaseCheckbox.UseVisualStyleBackColor = true;
			this._ignoreValueCaseCheckbox.CheckedChanged += new System.EventHandler(this._ignoreValueCaseCheckbox_CheckedChanged);
			// 
			// ConfigCompareResultDialogBox
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1021, 645);
			this.Controls.Add(this._rightPanel);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this._leftPanel);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ConfigCompareResultDialogBox";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Compare Instrument Configurations";
			this._leftPanel.ResumeLayout(false);
			this._leftBodyPanel.ResumeLayout(false);
			this._leftHeaderPanel.ResumeLayout(false);
			this._leftHeaderPanel.PerformLayout();
			this._rightPanel.ResumeLayout(false);
			this._rightBodyPanel.ResumeLayout(false);
			this._rightHeaderPanel.ResumeLayout(false);
			this._rightHeaderPanel.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.ListBox _leftListBox;
		private System.Windows.Forms.ListBox _rightListBox;
		private System.Windows.Forms.Timer timer;
		private System.Windows.Forms.Panel _leftPanel;
		private System.Windows.Forms.Panel _leftHeaderPanel;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel _rightPanel;
		private System.Windows.Forms.Panel _rightHeaderPanel;
		private System.Windows.Forms.Button _refreshButton;
		private System.Windows.Forms.Panel _leftBodyPanel;
		private System.Windows.Forms.Panel _rightBodyPanel;
		private System.Windows.Forms.TextBox _leftLabel;
		private System.Windows.Forms.TextBox _rightLabel;
		private System.Windows.Forms.Button _editLeftButton;
		private System.Windows.Forms.Button _editRightButton;
		private System.Windows.Forms.Button _openLeftButton;
		private System.Windows.Forms.Button _openRightButton;
		private System.Windows.Forms.CheckBox _ignoreSpacesCheckbox;
		private System.Windows.Forms.CheckBox _ignoreValueCaseCheckbox;
	}
}
