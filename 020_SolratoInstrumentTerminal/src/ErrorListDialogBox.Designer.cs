namespace Solrato.InstrumentTerminal
{
    partial class ErrorListDialogBox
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
            this._errorsListBox = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this._detailsTextBox = new System.Windows.Forms.TextBox();
            this._closeButton = new System.Windows.Forms.Button();
            this._titleTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // _errorsListBox
            // 
            this._errorsListBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._errorsListBox.FormattingEnabled = true;
            this._errorsListBox.Location = new System.Drawing.Point(12, 63);
            this._errorsListBox.Name = "_errorsListBox";
            this._errorsListBox.Size = new System.Drawing.Size(507, 121);
            this._errorsListBox.TabIndex = 1;
            this._errorsListBox.SelectedIndexChanged += new System.EventHandler(this._errorsListBox_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 187);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(42, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Details:";
            // 
            // _detailsTextBox
            // 
            this._detailsTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._detailsTextBox.Location = new System.Drawing.Point(12, 203);
            this._detailsTextBox.MaxLength = 100000;
            this._detailsTextBox.Multiline = true;
            this._detailsTextBox.Name = "_detailsTextBox";
            this._detailsTextBox.ReadOnly = true;
            this._detailsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this._detailsTextBox.Size = new System.Drawing.Size(505, 107);
            this._detailsTextBox.TabIndex = 3;
            // 
            // _closeButton
            // 
            this._closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._closeButton.Location = new System.Drawing.Point(443, 321);
            this._closeButton.Name = "_closeButton";
            this._closeButton.Size = new System.Drawing.Size(75, 23);
            this._closeButton.TabIndex = 4;
            this._closeButton.Text = "Close";
            this._closeButton.UseVisualStyleBackColor = true;
            this._closeButton.Click += new System.EventHandler(this._closeButton_Click);
            // 
            // _titleTextBox
            // 
            this._titleTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._titleTextBox.Location = new System.Drawing.Point(12, 9);
            this._titleTextBox.Multiline = true;
            this._titleTextBox.Name = "_titleTextBox";
            this._titleTextBox.ReadOnly = true;
            this._titleTextBox.ShortcutsEnabled = false;
            this._titleTextBox.Size = new System.Drawing.Size(504, 48);
            this._titleTextBox.TabIndex = 5;
            this._titleTextBox.Text = "_titleTextBox";
            // 
            // ErrorListDialogBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(530, 352);
            this.Controls.Add(this._titleTextBox);
            this.Controls.Add(this._closeButton);
            this.Controls.Add(this._detailsTextBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._errorsListBox);
            this.Name = "ErrorListDialogBox";
            this.Text = "ErrorListDialogBox";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ListBox _errorsListBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox _detailsTextBox;
        private System.Windows.Forms.Button _closeButton;
        private System.Windows.Forms.TextBox _titleTextBox;
    }
}
