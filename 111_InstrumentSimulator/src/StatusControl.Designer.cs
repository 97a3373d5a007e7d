using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace InstrumentSimulator
{
    partial class StatusControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StatusControl));
            this.label1 = new System.Windows.Forms.Label();
            this._standbyStateLabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this._tempTargetLabel = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this._tempTrayTargetLabel = new System.Windows.Forms.Label();
            this._tempLabel = new System.Windows.Forms.Label();
            this._tempTrayLabel = new System.Windows.Forms.Label();
            this._standbyTimeLabel = new System.Windows.Forms.Label();
            this._standbySpinner = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this._standbySpinner)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 59);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Standby:";
            // 
            // _standbyStateLabel
            // 
            this._standbyStateLabel.AutoSize = true;
            this._standbyStateLabel.Location = new System.Drawing.Point(13, 72);
            this._standbyStateLabel.Name = "_standbyStateLabel";
            this._standbyStateLabel.Size = new System.Drawing.Size(47, 13);
            this._standbyStateLabel.TabIndex = 1;
            this._standbyStateLabel.Text = "Running";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 7);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(37, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Temp:";
            // 
            // _tempTargetLabel
            // 
            this._tempTargetLabel.AutoSize = true;
            this._tempTargetLabel.Location = new System.Drawing.Point(13, 20);
            this._tempTargetLabel.Name = "_tempTargetLabel";
            this._tempTargetLabel.Size = new System.Drawing.Size(52, 13);
            this._tempTargetLabel.TabIndex = 3;
            this._tempTargetLabel.Text = "25.12345";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(87, 7);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(63, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Temp (tray):";
            // 
            // _tempTrayTargetLabel
            // 
            this._tempTrayTargetLabel.AutoSize = true;
            this._tempTrayTargetLabel.Location = new System.Drawing.Point(87, 20);
            this._tempTrayTargetLabel.Name = "_tempTrayTargetLabel";
            this._tempTrayTargetLabel.Size = new System.Drawing.Size(46, 13);
            this._tempTrayTargetLabel.TabIndex = 5;
            this._tempTrayTargetLabel.Text = "25.1235";
            // 
            // _tempLabel
            // 
            this._tempLabel.AutoSize = true;
            this._tempLabel.Location = new System.Drawing.Point(13, 33);
            this._tempLabel.Name = "_tempLabel";
            this._tempLabel.Size = new System.Drawing.Size(52, 13);
            this._tempLabel.TabIndex = 3;
            this._tempLabel.Text = "25.12345";
            // 
            // _tempTrayLabel
            // 
            this._tempTrayLabel.AutoSize = true;
            this._tempTrayLabel.Location = new System.Drawing.Point(87, 33);
            this._tempTrayLabel.Name = "_tempTrayLabel";
            this._tempTrayLabel.Size = new System.Drawing.Size(46, 13);
            this._tempTrayLabel.TabIndex = 5;
            this._tempTrayLabel.Text = "25.1235";
            // 
            // _standbyTimeLabel
            // 
            this._standbyTimeLabel.AutoSize = true;
            this._standbyTimeLabel.Location = new System.Drawing.Point(13, 85);
            this._standbyTimeLabel.Name = "_standbyTimeLabel";
            this._standbyTimeLabel.Size = new System.Drawing.Size(13, 13);
            this._standbyTimeLabel.TabIndex = 1;
            this._standbyTimeLabel.Text = "0";
            // 
            // _standbySpinner
            // 
            this._standbySpinner.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this._standbySpinner.Image = ((System.Drawing.Image)(resources.GetObject("_standbySpinner.Image")));
            this._standbySpinner.Location = new System.Drawing.Point(92, 65);
            this._standbySpinner.Name = "_standbySpinner";
            this._standbySpinner.Size = new System.Drawing.Size(43, 39);
            this._standbySpinner.TabIndex = 6;
            this._standbySpinner.TabStop = false;
            // 
            // StatusControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this._standbySpinner);
            this.Controls.Add(this._tempTrayLabel);
            this.Controls.Add(this._tempTrayTargetLabel);
            this.Controls.Add(this.label3);
            this.Controls.Add(this._tempLabel);
            this.Controls.Add(this._tempTargetLabel);
            this.Controls.Add(this.label2);
            this.Controls.Add(this._standbyTimeLabel);
            this.Controls.Add(this._standbyStateLabel);
            this.Controls.Add(this.label1);
            this.Name = "StatusControl";
            this.Size = new System.Drawing.Size(174, 114);
            ((System.ComponentModel.ISupportInitialize)(this._standbySpinner)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Label label1;
        private Label _standbyStateLabel;
        private Label label2;
        private Label _tempTargetLabel;
        private Label label3;
        private Label _tempTrayTargetLabel;
        private Label _tempLabel;
        private Label _tempTrayLabel;
        private Label _standbyTimeLabel;
        private PictureBox _standbySpinner;
    }
}
