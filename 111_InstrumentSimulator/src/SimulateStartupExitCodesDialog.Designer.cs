#nullable enable
using System.Drawing;
using System.Windows.Forms;

namespace InstrumentSimulator{
    partial class SimulateStartupExitCodesDialog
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
            label1 = new Label();
            _startupExitCodeListTextBox = new TextBox();
            _cancelButton = new Button();
            _okButton = new Button();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(11, 12);
            label1.Name = "label1";
            label1.Size = new Size(226, 13);
            label1.TabIndex = 0;
            label1.Text = "Startup exit code(s), in a comma separated list:";
            // 
            // _startupExitCodeListTextBox
            // 
            _startupExitCodeListTextBox.Location = new Point(13, 31);
            _startupExitCodeListTextBox.Name = "_startupExitCodeListTextBox";
            _startupExitCodeListTextBox.Size = new Size(303, 20);
            _startupExitCodeListTextBox.TabIndex = 1;
            // 
            // _cancelButton
            // 
            _cancelButton.DialogResult = DialogResult.Cancel;
            _cancelButton.Location = new Point(332, 41);
            _cancelButton.Name = "_cancelButton";
            _cancelButton.Size = new Size(75, 23);
            _cancelButton.TabIndex = 6;
            _cancelButton.Text = "Cancel";
            _cancelButton.UseVisualStyleBackColor = true;
            _cancelButton.Click += _cancelButton_Click;
            // 
            // _okButton
            // 
            _okButton.Location = new Point(332, 12);
            _okButton.Name = "_okButton";
            _okButton.Size = new Size(75, 23);
            _okButton.TabIndex = 5;
            _okButton.Text = "OK";
            _okButton.UseVisualStyleBackColor = true;
            _okButton.Click += _okButton_Click;
            // 
            // SimulateStartupExitCodesDialog
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(418, 80);
            Controls.Add(_cancelButton);
            Controls.Add(_okButton);
            Controls.Add(_startupExitCodeListTextBox);
            Controls.Add(label1);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SimulateStartupExitCodesDialog";
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Show;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Reboot with Startup ExitCodes";
            Load += SimulateStartupExitCodesDialog_Load;
            ResumeLayout(false);
            PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox _startupExitCodeListTextBox;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.Button _okButton;
    }
}
