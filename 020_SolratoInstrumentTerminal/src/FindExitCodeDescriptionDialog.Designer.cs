namespace Solrato.InstrumentTerminal
{
    partial class FindExitCodeDescriptionDialog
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

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this._entryPanel = new System.Windows.Forms.Panel();
            this._closeButton = new System.Windows.Forms.Button();
            this._loadButton = new System.Windows.Forms.Button();
            this._findButton = new System.Windows.Forms.Button();
            this._exitCodeTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this._sourceLabel = new System.Windows.Forms.Label();
            this._descriptionTextBox = new System.Windows.Forms.TextBox();
            this._openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this._entryPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _entryPanel
            // 
            this._entryPanel.Controls.Add(this._closeButton);
            this._entryPanel.Controls.Add(this._loadButton);
            this._entryPanel.Controls.Add(this._findButton);
            this._entryPanel.Controls.Add(this._exitCodeTextBox);
            this._entryPanel.Controls.Add(this.label1);
            this._entryPanel.Controls.Add(this._sourceLabel);
            this._entryPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._entryPanel.Location = new System.Drawing.Point(0, 0);
            this._entryPanel.Name = "_entryPanel";
            this._entryPanel.Size = new System.Drawing.Size(483, 99);
            this._entryPanel.TabIndex = 0;
            // 
            // _closeButton
            // 
            this._closeButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._closeButton.Location = new System.Drawing.Point(398, 68);
            this._closeButton.Name = "_closeButton";
            this._closeButton.Size = new System.Drawing.Size(75, 23);
            this._closeButton.TabIndex = 5;
            this._closeButton.Text = "&Close";
            this._closeButton.UseVisualStyleBackColor = true;
            this._closeButton.Click += new System.EventHandler(this._closeButton_Click);
            // 
            // _loadButton
            // 
            this._loadButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._loadButton.Location = new System.Drawing.Point(398, 9);
            this._loadButton.Name = "_loadButton";
            this._loadButton.Size = new System.Drawing.Size(75, 23);
            this._loadButton.TabIndex = 4;
            this._loadButton.Text = "&Load...";
            this._loadButton.UseVisualStyleBackColor = true;
            this._loadButton.Click += new System.EventHandler(this._loadButton_Click);
            // 
            // _findButton
            // 
            this._findButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._findButton.Location = new System.Drawing.Point(398, 39);
            this._findButton.Name = "_findButton";
            this._findButton.Size = new System.Drawing.Size(75, 23);
            this._findButton.TabIndex = 3;
            this._findButton.Text = "&Find";
            this._findButton.UseVisualStyleBackColor = true;
            this._findButton.Click += new System.EventHandler(this._findButton_Click);
            // 
            // _exitCodeTextBox
            // 
            this._exitCodeTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._exitCodeTextBox.Location = new System.Drawing.Point(72, 41);
            this._exitCodeTextBox.Name = "_exitCodeTextBox";
            this._exitCodeTextBox.Size = new System.Drawing.Size(318, 20);
            this._exitCodeTextBox.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 44);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(54, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "&Exit code:";
            // 
            // _sourceLabel
            // 
            this._sourceLabel.AutoSize = true;
            this._sourceLabel.Location = new System.Drawing.Point(12, 14);
            this._sourceLabel.Name = "_sourceLabel";
            this._sourceLabel.Size = new System.Drawing.Size(323, 13);
            this._sourceLabel.TabIndex = 0;
            this._sourceLabel.Text = "Searching exit codes for: Gallavik, version: 0.2.2.385, date: 10-Sep-2015";
            // 
            // _descriptionTextBox
            // 
            this._descriptionTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._descriptionTextBox.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this._descriptionTextBox.Location = new System.Drawing.Point(14, 105);
            this._descriptionTextBox.Multiline = true;
            this._descriptionTextBox.Name = "_descriptionTextBox";
            this._descriptionTextBox.ReadOnly = true;
            this._descriptionTextBox.Size = new System.Drawing.Size(456, 103);
            this._descriptionTextBox.TabIndex = 1;
            // 
            // _openFileDialog
            // 
            this._openFileDialog.DefaultExt = "txt";
            this._openFileDialog.Filter = "InstrumentExitCodeList*.txt|InstrumentExitCodeList*.txt|Text files (*.txt)|*.txt|All files (*.*)|*.*";
            this._openFileDialog.Title = "Load Instrument Exit Code List";
            // 
            // FindExitCodeDescriptionDialog
            // 
            this.AcceptButton = this._findButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._closeButton;
            this.ClientSize = new System.Drawing.Size(483, 219);
            this.Controls.Add(this._descriptionTextBox);
            this.Controls.Add(this._entryPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FindExitCodeDescriptionDialog";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Find ExitCode Description";
            this._entryPanel.ResumeLayout(false);
            this._entryPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel _entryPanel;
        private System.Windows.Forms.Label _sourceLabel;
        private System.Windows.Forms.Button _loadButton;
        private System.Windows.Forms.Button _findButton;
        private System.Windows.Forms.TextBox _exitCodeTextBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox _descriptionTextBox;
        private System.Windows.Forms.OpenFileDialog _openFileDialog;
        private System.Windows.Forms.Button _closeButton;
    }
}
