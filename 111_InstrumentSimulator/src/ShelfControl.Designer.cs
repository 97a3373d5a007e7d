namespace InstrumentSimulator
{
	partial class ShelfControl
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
		    if (disposing && (components != null)) {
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
			this.components = new System.ComponentModel.Container();
			this._label = new System.Windows.Forms.Label();
			this._series1RackMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this._reagAMenu = new System.Windows.Forms.ToolStripMenuItem();
			this._reagBMenu = new System.Windows.Forms.ToolStripMenuItem();
			this._reagNoneMenu = new System.Windows.Forms.ToolStripMenuItem();
			this._separatorMenu = new System.Windows.Forms.ToolStripSeparator();
			this._lockSamplePlateMenu = new System.Windows.Forms.ToolStripMenuItem();
			this._lockReagentRackMenu = new System.Windows.Forms.ToolStripMenuItem();
			this._reagLockLabel = new System.Windows.Forms.Label();
			this._trayLabel = new System.Windows.Forms.Label();
			this._toggleButton = new System.Windows.Forms.Button();
			this._plateLockLabel = new System.Windows.Forms.Label();
			this._series1RackMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// _label
			// 
			this._label.AutoSize = true;
			this._label.Location = new System.Drawing.Point(6, 3);
			this._label.Name = "_label";
			this._label.Size = new System.Drawing.Size(98, 13);
			this._label.TabIndex = 0;
			this._label.Text = "Upper tray: Present";
			// 
			// _series1RackMenu
			// 
			this._series1RackMenu.ImageScalingSize = new System.Drawing.Size(24, 24);
			this._series1RackMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._reagAMenu,
            this._reagBMenu,
            this._reagNoneMenu,
            this._separatorMenu,
            this._lockSamplePlateMenu,
            this._lockReagentRackMenu});
			this._series1RackMenu.Name = "_series1RackMenu";
			this._series1RackMenu.Size = new System.Drawing.Size(174, 120);
			this._series1RackMenu.Opening += new System.ComponentModel.CancelEventHandler(this._series1RackMenu_Opening);
			// 
			// _reagAMenu
			// 
			this._reagAMenu.Name = "_reagAMenu";
			this._reagAMenu.Size = new System.Drawing.Size(173, 22);
			this._reagAMenu.Text = "Reag A";
			this._reagAMenu.Click += new System.EventHandler(this._reagAMenu_Click);
			// 
			// _reagBMenu
			// 
			this._reagBMenu.Name = "_reagBMenu";
			this._reagBMenu.Size = new System.Drawing.Size(173, 22);
			this._reagBMenu.Text = "Reag B";
			this._reagBMenu.Click += new System.EventHandler(this._reagBMenu_Click);
			// 
			// _reagNoneMenu
			// 
			this._reagNoneMenu.Name = "_reagNoneMenu";
			this._reagNoneMenu.Size = new System.Drawing.Size(173, 22);
			this._reagNoneMenu.Text = "None";
			this._reagNoneMenu.Click += new System.EventHandler(this._reagNoneMenu_Click);
			// 
			// _separatorMenu
			// 
			this._separatorMenu.Name = "_separatorMenu";
			this._separatorMenu.Size = new System.Drawing.Size(170, 6);
			// 
			// _lockSamplePlateMenu
			// 
			this._lockSamplePlateMenu.Name = "_lockSamplePlateMenu";
			this._lockSamplePlateMenu.Size = new System.Drawing.Size(173, 22);
			this._lockSamplePlateMenu.Text = "Lock Sample Plate";
			this._lockSamplePlateMenu.Click += new System.EventHandler(this._lockSamplePlateMenu_Click);
			// 
			// _lockReagentRackMenu
			// 
			this._lockReagentRackMenu.Name = "_lockReagentRackMenu";
			this._lockReagentRackMenu.Size = new System.Drawing.Size(173, 22);
			this._lockReagentRackMenu.Text = "Lock Reagent Rack";
			this._lockReagentRackMenu.Click += new System.EventHandler(this._lockReagentRackMenu_Click);
			// 
			// _reagLockLabel
			// 
			this._reagLockLabel.Image = global::InstrumentSimulator.Properties.Resources.LockWarning;
			this._reagLockLabel.Location = new System.Drawing.Point(165, 42);
			this._reagLockLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this._reagLockLabel.Name = "_reagLockLabel";
			this._reagLockLabel.Size = new System.Drawing.Size(16, 16);
			this._reagLockLabel.TabIndex = 3;
			this._reagLockLabel.Visible = false;
			// 
			// _trayLabel
			// 
			this._trayLabel.Image = global::InstrumentSimulator.Properties.Resources.TimyTray;
			this._trayLabel.Location = new System.Drawing.Point(3, 19);
			this._trayLabel.Name = "_trayLabel";
			this._trayLabel.Size = new System.Drawing.Size(176, 31);
			this._trayLabel.TabIndex = 2;
			this._trayLabel.Click += new System.EventHandler(this._trayLabel_Click);
			// 
			// _toggleButton
			// 
			this._toggleButton.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this._toggleButton.Image = global::InstrumentSimulator.Properties.Resources.TimyTray;
			this._toggleButton.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this._toggleButton.Location = new System.Drawing.Point(3, 19);
			this._toggleButton.Name = "_toggleButton";
			this._toggleButton.Size = new System.Drawing.Size(176, 36);
			this._toggleButton.TabIndex = 1;
			this._toggleButton.Text = "Unload Tray";
			this._toggleButton.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this._toggleButton.UseVisualStyleBackColor = true;
			this._toggleButton.Click += new System.EventHandler(this._toggleButton_Click);
			// 
			// _plateLockLabel
			// 
			this._plateLockLabel.Image = global::InstrumentSimulator.Properties.Resources.LockWarning;
			this._plateLockLabel.Location = new System.Drawing.Point(6, 42);
			this._plateLockLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this._plateLockLabel.Name = "_plateLockLabel";
			this._plateLockLabel.Size = new System.Drawing.Size(16, 16);
			this._plateLockLabel.TabIndex = 4;
			this._plateLockLabel.Visible = false;
			// 
			// ShelfControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.Controls.Add(this._trayLabel);
			this.Controls.Add(this._plateLockLabel);
			this.Controls.Add(this._reagLockLabel);
			this.Controls.Add(this._label);
			this.Controls.Add(this._toggleButton);
			this.Name = "ShelfControl";
			this.Size = new System.Drawing.Size(182, 58);
			this.Load += new System.EventHandler(this.Shelf_Load);
			this._series1RackMenu.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
