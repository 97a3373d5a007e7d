using System.ComponentModel;
using System.Windows.Forms;

namespace Solrato.InstrumentTerminal.Plot
{
    partial class SetupCurvesDialogBox
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private RadioButton _sensorgramsRadioButton;
        private Label _deltaTimeLabel;
        private ComboBox _deltaTimeComboBox;
        private RadioButton _customRadioButton;
        private TextBox _customTextBox;
        private Button _okButton;
        private Button _cancelButton;
        private Label _customHint1Label;
        private Label _customHint2Label;
        private RadioButton _activeDipsRadioButton;
        private RadioButton _entireDetectorRadioButton;
        private RadioButton _uncorrecterdRadioButton;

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
			this._sensorgramsRadioButton = new System.Windows.Forms.RadioButton();
			this._deltaTimeLabel = new System.Windows.Forms.Label();
			this._deltaTimeComboBox = new System.Windows.Forms.ComboBox();
			this._customRadioButton = new System.Windows.Forms.RadioButton();
			this._customTextBox = new System.Windows.Forms.TextBox();
			this._okButton = new System.Windows.Forms.Button();
			this._cancelButton = new System.Windows.Forms.Button();
			this._customHint1Label = new System.Windows.Forms.Label();
			this._customHint2Label = new System.Windows.Forms.Label();
			this._activeDipsRadioButton = new System.Windows.Forms.RadioButton();
			this._entireDetectorRadioButton = new System.Windows.Forms.RadioButton();
			this._uncorrecterdRadioButton = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			// 
			// _sensorgramsRadioButton
			// 
			this._sensorgramsRadioButton.AutoSize = true;
			this._sensorgramsRadioButton.Location = new System.Drawing.Point(19, 97);
			this._sensorgramsRadioButton.Margin = new System.Windows.Forms.Padding(2);
			this._sensorgramsRadioButton.Name = "_sensorgramsRadioButton";
			this._sensorgramsRadioButton.Size = new System.Drawing.Size(89, 17);
			this._sensorgramsRadioButton.TabIndex = 3;
			this._sensorgramsRadioButton.TabStop = true;
			this._sensorgramsRadioButton.Text = "&Sensorgrams:";
			this._sensorgramsRadioButton.UseVisualStyleBackColor = true;
			this._sensorgramsRadioButton.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
			// 
			// _deltaTimeLabel
			// 
			this._deltaTimeLabel.AutoSize = true;
			this._deltaTimeLabel.Location = new System.Drawing.Point(37, 118);
			this._deltaTimeLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this._deltaTimeLabel.Name = "_deltaTimeLabel";
			this._deltaTimeLabel.Size = new System.Drawing.Size(71, 13);
			this._deltaTimeLabel.TabIndex = 5;
			this._deltaTimeLabel.Text = "Delta time (s):";
			// 
			// _deltaTimeComboBox
			// 
			this._deltaTimeComboBox.FormattingEnabled = true;
			this._deltaTimeComboBox.Location = new System.Drawing.Point(113, 116);
			this._deltaTimeComboBox.Margin = new System.Windows.Forms.Padding(2);
			this._deltaTimeComboBox.Name = "_deltaTimeComboBox";
			this._deltaTimeComboBox.Size = new System.Drawing.Size(85, 21);
			this._deltaTimeComboBox.TabIndex = 6;
			// 
			// _customRadioButton
			// 
			this._customRadioButton.AutoSize = true;
			this._customRadioButton.Location = new System.Drawing.Point(19, 148);
			this._customRadioButton.Margin = new System.Windows.Forms.Padding(2);
			this._customRadioButton.Name = "_customRadioButton";
			this._customRadioButton.Size = new System.Drawing.Size(147, 17);
			this._customRadioButton.TabIndex = 4;
			this._customRadioButton.TabStop = true;
			this._customRadioButton.Text = "&Custom curve commands:";
			this._customRadioButton.UseVisualStyleBackColor = true;
			this._customRadioButton.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
			// 
			// _customTextBox
			// 
			this._customTextBox.Location = new System.Drawing.Point(40, 167);
			this._customTextBox.Margin = new System.Windows.Forms.Padding(2);
			this._customTextBox.Multiline = true;
			this._customTextBox.Name = "_customTextBox";
			this._customTextBox.Size = new System.Drawing.Size(307, 109);
			this._customTextBox.TabIndex = 7;
			// 
			// _okButton
			// 
			this._okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._okButton.Location = new System.Drawing.Point(277, 8);
			this._okButton.Margin = new System.Windows.Forms.Padding(2);
			this._okButton.Name = "_okButton";
			this._okButton.Size = new System.Drawing.Size(80, 21);
			this._okButton.TabIndex = 10;
			this._okButton.Text = "OK";
			this._okButton.UseVisualStyleBackColor = true;
			this._okButton.Click += new System.EventHandler(this._okButtom_Click);
			// 
			// _cancelButton
			// 
			this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cancelButton.Location = new System.Drawing.Point(277, 34);
			this._cancelButton.Margin = new System.Windows.Forms.Padding(2);
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.Size = new System.Drawing.Size(80, 21);
			this._cancelButton.TabIndex = 11;
			this._cancelButton.Text = "Cancel";
			this._cancelButton.UseVisualStyleBackColor = true;
			this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
			// 
			// _customHint1Label
			// 
			this._customHint1Label.AutoSize = true;
			this._customHint1Label.Location = new System.Drawing.Point(43, 279);
			this._customHint1Label.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this._customHint1Label.Name = "_customHint1Label";
			this._customHint1Label.Size = new System.Drawing.Size(181, 13);
			this._customHint1Label.TabIndex = 8;
			this._customHint1Label.Text = "Use Ctrl+ENTER to insert a new line.";
			// 
			// _customHint2Label
			// 
			this._customHint2Label.AutoSize = true;
			this._customHint2Label.Location = new System.Drawing.Point(43, 299);
			this._customHint2Label.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this._customHint2Label.Name = "_customHint2Label";
			this._customHint2Label.Size = new System.Drawing.Size(304, 13);
			this._customHint2Label.TabIndex = 9;
			this._customHint2Label.Text = "Add -p<text> option to curve commands to help identify curves.";
			// 
			// _activeDipsRadioButton
			// 
			this._activeDipsRadioButton.AutoSize = true;
			this._activeDipsRadioButton.Location = new System.Drawing.Point(19, 11);
			this._activeDipsRadioButton.Margin = new System.Windows.Forms.Padding(2);
			this._activeDipsRadioButton.Name = "_activeDipsRadioButton";
			this._activeDipsRadioButton.Size = new System.Drawing.Size(188, 17);
			this._activeDipsRadioButton.TabIndex = 0;
			this._activeDipsRadioButton.TabStop = true;
			this._activeDipsRadioButton.Text = "&Dips from IFC channels / flow cells";
			this._activeDipsRadioButton.UseVisualStyleBackColor = true;
			this._activeDipsRadioButton.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
			// 
			// _entireDetectorRadioButton
			// 
			this._entireDetectorRadioButton.AutoSize = true;
			this._entireDetectorRadioButton.Location = new System.Drawing.Point(19, 68);
			this._entireDetectorRadioButton.Margin = new System.Windows.Forms.Padding(2);
			this._entireDetectorRadioButton.Name = "_entireDetectorRadioButton";
			this._entireDetectorRadioButton.Size = new System.Drawing.Size(158, 17);
			this._entireDetectorRadioButton.TabIndex = 2;
			this._entireDetectorRadioButton.TabStop = true;
			this._entireDetectorRadioButton.Text = "Dips from the entire detector";
			this._entireDetectorRadioButton.UseVisualStyleBackColor = true;
			this._entireDetectorRadioButton.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
			// 
			// _uncorrecterdRadioButton
			// 
			this._uncorrecterdRadioButton.AutoSize = true;
			this._uncorrecterdRadioButton.Location = new System.Drawing.Point(19, 40);
			this._uncorrecterdRadioButton.Margin = new System.Windows.Forms.Padding(2);
			this._uncorrecterdRadioButton.Name = "_uncorrecterdRadioButton";
			this._uncorrecterdRadioButton.Size = new System.Drawing.Size(248, 17);
			this._uncorrecterdRadioButton.TabIndex = 1;
			this._uncorrecterdRadioButton.TabStop = true;
			this._uncorrecterdRadioButton.Text = "&Uncorrected dips from IFC channels / flow cells";
			this._uncorrecterdRadioButton.UseVisualStyleBackColor = true;
			this._uncorrecterdRadioButton.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
			// 
			// SetupCurvesDialogBox
			// 
			this.AcceptButton = this._okButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this._cancelButton;
			this.ClientSize = new System.Drawing.Size(365, 321);
			this.Controls.Add(this._entireDetectorRadioButton);
			this.Controls.Add(this._uncorrecterdRadioButton);
			this.Controls.Add(this._activeDipsRadioButton);
			this.Controls.Add(this._customHint2Label);
			this.Controls.Add(this._customHint1Label);
			this.Controls.Add(this._cancelButton);
			this.Controls.Add(this._okButton);
			this.Controls.Add(this._customTextBox);
			this.Controls.Add(this._customRadioButton);
			this.Controls.Add(this._deltaTimeComboBox);
			this.Controls.Add(this._deltaTimeLabel);
			this.Controls.Add(this._sensorgramsRadioButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Margin = new System.Windows.Forms.Padding(2);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SetupCurvesDialogBox";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Show Dips / Sensorgrams / Curves";
			this.ResumeLayout(false);
			this.PerformLayout();

        }
        #endregion
    }
}
