namespace Solrato.InstrumentTerminal
{
    partial class BrowseForFirmwareDirectoryDialog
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

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this._locationComboBox = new System.Windows.Forms.ComboBox();
            this._browseButton = new System.Windows.Forms.Button();
            this._OKButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this._includeDeployFilesCheckBox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 14);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(350, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Firmware location, i.e. where the instrument .exe and .dll files are located:";
            // 
            // _locationComboBox
            // 
            this._locationComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._locationComboBox.FormattingEnabled = true;
            this._locationComboBox.Location = new System.Drawing.Point(12, 34);
            this._locationComboBox.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this._locationComboBox.Name = "_locationComboBox";
            this._locationComboBox.Size = new System.Drawing.Size(356, 21);
            this._locationComboBox.TabIndex = 1;
            // 
            // _browseButton
            // 
            this._browseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._browseButton.Location = new System.Drawing.Point(368, 34);
            this._browseButton.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this._browseButton.Name = "_browseButton";
            this._browseButton.Size = new System.Drawing.Size(26, 20);
            this._browseButton.TabIndex = 2;
            this._browseButton.Text = "...";
            this._browseButton.UseVisualStyleBackColor = true;
            this._browseButton.Click += new System.EventHandler(this._browseButton_Click);
            // 
            // _OKButton
            // 
            this._OKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._OKButton.Location = new System.Drawing.Point(246, 89);
            this._OKButton.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this._OKButton.Name = "_OKButton";
            this._OKButton.Size = new System.Drawing.Size(71, 25);
            this._OKButton.TabIndex = 3;
            this._OKButton.Text = "OK";
            this._OKButton.UseVisualStyleBackColor = true;
            this._OKButton.Click += new System.EventHandler(this._OKButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(322, 89);
            this._cancelButton.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(71, 25);
            this._cancelButton.TabIndex = 3;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
            // 
            // _includeDeployFilesCheckBox
            // 
            this._includeDeployFilesCheckBox.AutoSize = true;
            this._includeDeployFilesCheckBox.Checked = true;
            this._includeDeployFilesCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this._includeDeployFilesCheckBox.Location = new System.Drawing.Point(12, 60);
            this._includeDeployFilesCheckBox.Name = "_includeDeployFilesCheckBox";
            this._includeDeployFilesCheckBox.Size = new System.Drawing.Size(220, 17);
            this._includeDeployFilesCheckBox.TabIndex = 4;
            this._includeDeployFilesCheckBox.Text = "Include extra product specific deploy files";
            this._includeDeployFilesCheckBox.UseVisualStyleBackColor = true;
            // 
            // BrowseForFirmwareDirectoryDialog
            // 
            this.AcceptButton = this._OKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new System.Drawing.Size(403, 124);
            this.ControlBox = false;
            this.Controls.Add(this._includeDeployFilesCheckBox);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._OKButton);
            this.Controls.Add(this._browseButton);
            this.Controls.Add(this._locationComboBox);
            this.Controls.Add(this.label1);
            this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BrowseForFirmwareDirectoryDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Browse For Firmware";
            this.Load += new System.EventHandler(this.BrowseForFirmwareDirectoryDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox _locationComboBox;
        private System.Windows.Forms.Button _browseButton;
        private System.Windows.Forms.Button _OKButton;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.CheckBox _includeDeployFilesCheckBox;
    }
}
