#nullable enable
using System.Drawing;
using System.Windows.Forms;

namespace InstrumentSimulator{
    partial class SimulateStandbyTimeDialog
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
            _cancelButton = new Button();
            _okButton = new Button();
            _standbyTimeComboBox = new ComboBox();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(11, 17);
            label1.Name = "label1";
            label1.Size = new Size(71, 13);
            label1.TabIndex = 1;
            label1.Text = "Standby time:";
            // 
            // _cancelButton
            // 
            _cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _cancelButton.DialogResult = DialogResult.Cancel;
            _cancelButton.Location = new Point(287, 41);
            _cancelButton.Name = "_cancelButton";
            _cancelButton.Size = new Size(75, 23);
            _cancelButton.TabIndex = 5;
            _cancelButton.Text = "Cancel";
            _cancelButton.UseVisualStyleBackColor = true;
            // 
            // _okButton
            // 
            _okButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _okButton.Location = new Point(287, 12);
            _okButton.Name = "_okButton";
            _okButton.Size = new Size(75, 23);
            _okButton.TabIndex = 4;
            _okButton.Text = "OK";
            _okButton.UseVisualStyleBackColor = true;
            _okButton.Click += _okButton_Click;
            // 
            // _standbyTimeComboBox
            // 
            _standbyTimeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _standbyTimeComboBox.FormattingEnabled = true;
            _standbyTimeComboBox.Location = new Point(88, 14);
            _standbyTimeComboBox.Name = "_standbyTimeComboBox";
            _standbyTimeComboBox.Size = new Size(179, 21);
            _standbyTimeComboBox.TabIndex = 6;
            // 
            // SimulateStandbyTimeDialog
            // 
            AcceptButton = _okButton;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = _cancelButton;
            ClientSize = new Size(374, 85);
            Controls.Add(_standbyTimeComboBox);
            Controls.Add(_cancelButton);
            Controls.Add(_okButton);
            Controls.Add(label1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SimulateStandbyTimeDialog";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Set Remaining Standby Time";
            Load += SimulateStandbyTimeDialog_Load;
            ResumeLayout(false);
            PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.ComboBox _standbyTimeComboBox;
    }
}
