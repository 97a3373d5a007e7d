#nullable enable
using System.Drawing;
using System.Windows.Forms;

namespace InstrumentSimulator{
    partial class SimulateSensorgramDisturbancesDialog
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
            _noiseTextBox = new TextBox();
            label2 = new Label();
            label3 = new Label();
            _driftTextBox = new TextBox();
            label4 = new Label();
            _cancelButton = new Button();
            _okButton = new Button();
            _applyButton = new Button();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(12, 21);
            label1.Name = "label1";
            label1.Size = new Size(88, 20);
            label1.TabIndex = 0;
            label1.Text = "&Noise level:";
            // 
            // _noiseTextBox
            // 
            _noiseTextBox.Location = new Point(125, 18);
            _noiseTextBox.Name = "_noiseTextBox";
            _noiseTextBox.Size = new Size(108, 26);
            _noiseTextBox.TabIndex = 1;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(239, 21);
            label2.Name = "label2";
            label2.Size = new Size(43, 20);
            label2.TabIndex = 2;
            label2.Text = "(RU)";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(12, 64);
            label3.Name = "label3";
            label3.Size = new Size(78, 20);
            label3.TabIndex = 3;
            label3.Text = "&Drift level:";
            // 
            // _driftTextBox
            // 
            _driftTextBox.Location = new Point(125, 61);
            _driftTextBox.Name = "_driftTextBox";
            _driftTextBox.Size = new Size(108, 26);
            _driftTextBox.TabIndex = 4;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(239, 64);
            label4.Name = "label4";
            label4.Size = new Size(55, 20);
            label4.TabIndex = 5;
            label4.Text = "(RU/s)";
            // 
            // _cancelButton
            // 
            _cancelButton.DialogResult = DialogResult.Cancel;
            _cancelButton.Location = new Point(323, 57);
            _cancelButton.Margin = new Padding(4, 5, 4, 5);
            _cancelButton.Name = "_cancelButton";
            _cancelButton.Size = new Size(112, 35);
            _cancelButton.TabIndex = 7;
            _cancelButton.Text = "Cancel";
            _cancelButton.UseVisualStyleBackColor = true;
            // 
            // _okButton
            // 
            _okButton.Location = new Point(323, 12);
            _okButton.Margin = new Padding(4, 5, 4, 5);
            _okButton.Name = "_okButton";
            _okButton.Size = new Size(112, 35);
            _okButton.TabIndex = 6;
            _okButton.Text = "OK";
            _okButton.UseVisualStyleBackColor = true;
            _okButton.Click += _okButton_Click;
            // 
            // _applyButton
            // 
            _applyButton.Location = new Point(323, 112);
            _applyButton.Name = "_applyButton";
            _applyButton.Size = new Size(112, 32);
            _applyButton.TabIndex = 8;
            _applyButton.Text = "&Apply";
            _applyButton.UseVisualStyleBackColor = true;
            _applyButton.Click += _applyButton_Click;
            // 
            // SimulateSensorgramDisturbancesDialog
            // 
            AcceptButton = _okButton;
            AutoScaleDimensions = new SizeF(9F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = _cancelButton;
            ClientSize = new Size(451, 159);
            Controls.Add(_applyButton);
            Controls.Add(_cancelButton);
            Controls.Add(_okButton);
            Controls.Add(label4);
            Controls.Add(_driftTextBox);
            Controls.Add(label3);
            Controls.Add(label2);
            Controls.Add(_noiseTextBox);
            Controls.Add(label1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SimulateSensorgramDisturbancesDialog";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Simulate Sensorgram Disturbances";
            ResumeLayout(false);
            PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox _noiseTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox _driftTextBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.Button _applyButton;
    }
}
