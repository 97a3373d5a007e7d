using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Solrato.InstrumentTerminal.Plot
{
	partial class CurvesPlotForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose (bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose ();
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
			this._stopButton = new System.Windows.Forms.Button();
			this._showButton = new System.Windows.Forms.Button();
			this._openInExcelButton = new System.Windows.Forms.Button();
			this._unzoomButtom = new System.Windows.Forms.Button();
			this._chart = new ChartControl();
			this._legendCheckBox = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// _stopButton
			// 
			this._stopButton.Location = new System.Drawing.Point(192, 8);
			this._stopButton.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this._stopButton.Name = "_stopButton";
			this._stopButton.Size = new System.Drawing.Size(88, 23);
			this._stopButton.TabIndex = 3;
			this._stopButton.Text = "Stop";
			this._stopButton.UseVisualStyleBackColor = true;
			this._stopButton.Click += new System.EventHandler(_stopButton_Click);
			// 
			// _showButton
			// 
			this._showButton.Location = new System.Drawing.Point(8, 8);
			this._showButton.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this._showButton.Name = "_showButton";
			this._showButton.Size = new System.Drawing.Size(88, 23);
			this._showButton.TabIndex = 1;
			this._showButton.Text = "&Show Curves...";
			this._showButton.UseVisualStyleBackColor = true;
			this._showButton.Click += new System.EventHandler(_showButton_Click);
			// 
			// _openInExcelButton
			// 
			this._openInExcelButton.Location = new System.Drawing.Point(100, 8);
			this._openInExcelButton.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this._openInExcelButton.Name = "_openInExcelButton";
			this._openInExcelButton.Size = new System.Drawing.Size(88, 23);
			this._openInExcelButton.TabIndex = 2;
			this._openInExcelButton.Text = "&Open In Excel";
			this._openInExcelButton.UseVisualStyleBackColor = true;
			this._openInExcelButton.Click += new System.EventHandler(_openInExcelButton_Click);
			// 
			// _unzoomButtom
			// 
			this._unzoomButtom.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._unzoomButtom.Enabled = false;
			this._unzoomButtom.Location = new System.Drawing.Point(711, 8);
			this._unzoomButtom.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this._unzoomButtom.Name = "_unzoomButtom";
			this._unzoomButtom.Size = new System.Drawing.Size(88, 23);
			this._unzoomButtom.TabIndex = 4;
			this._unzoomButtom.Text = "&Unzoom";
			this._unzoomButtom.UseVisualStyleBackColor = true;
			this._unzoomButtom.Click += new System.EventHandler(_unzoomButtom_Click);
			// 
			// _chart
			// 
			this._chart.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._chart.Location = new System.Drawing.Point(8, 35);
			this._chart.Margin = new System.Windows.Forms.Padding(1, 1, 1, 1);
			this._chart.Name = "_chart";
			this._chart.Size = new System.Drawing.Size(791, 482);
			this._chart.TabIndex = 0;
			this._chart.XAxisLabel = "Time (s)";
			this._chart.YAxisLabel = "";
			// 
			// _legendCheckBox
			// 
			this._legendCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._legendCheckBox.AutoSize = true;
			this._legendCheckBox.Checked = true;
			this._legendCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this._legendCheckBox.Location = new System.Drawing.Point(644, 12);
			this._legendCheckBox.Name = "_legendCheckBox";
			this._legendCheckBox.Size = new System.Drawing.Size(62, 17);
			this._legendCheckBox.TabIndex = 5;
			this._legendCheckBox.Text = "Legend";
			this._legendCheckBox.UseVisualStyleBackColor = true;
			this._legendCheckBox.CheckedChanged += new System.EventHandler(_legendCheckBox_CheckedChanged);
			// 
			// CurvesPlotForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(807, 525);
			this.Controls.Add(this._legendCheckBox);
			this.Controls.Add(this._unzoomButtom);
			this.Controls.Add(this._openInExcelButton);
			this.Controls.Add(this._showButton);
			this.Controls.Add(this._chart);
			this.Controls.Add(this._stopButton);
			this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this.Name = "CurvesPlotForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Dips / Sensorgrams / Curves Plot";
			this.FormClosing += new FormClosingEventHandler(CurvesPlotForm_FormClosing);
			this.FormClosed += new FormClosedEventHandler(CurvesPlotForm_FormClosed);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private System.Windows.Forms.Button _stopButton;
		private ChartControl _chart;
		private System.Windows.Forms.Button _showButton;
		private System.Windows.Forms.Button _openInExcelButton;
		private System.Windows.Forms.Button _unzoomButtom;
		private System.Windows.Forms.CheckBox _legendCheckBox;
	}
}
