namespace InstrumentSimulator
{
    partial class Main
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._menuStrip = new System.Windows.Forms.MenuStrip();
            this._simulatorMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._rebootMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._rebootInSafeModeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._rebootWithStartupExitCodesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._resetToDefaultStateMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._exitSeparator = new System.Windows.Forms.ToolStripSeparator();
            this._exitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._hotelMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._doorMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._simulateMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._sensorgramDisturbancesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._remainingStandbyTimeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._upperShelf = new InstrumentSimulator.ShelfControl();
            this._lowerShelf = new InstrumentSimulator.ShelfControl();
            this._sampleCompartment = new InstrumentSimulator.SampleCompartmentControl();
            this._statusControl = new InstrumentSimulator.StatusControl();
            this._bufferControl = new InstrumentSimulator.BufferControl();
            this._statusStrip = new System.Windows.Forms.StatusStrip();
            this._connectionLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this._menuStrip.SuspendLayout();
            this._statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _menuStrip
            // 
            this._menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._simulatorMenuItem,
            this._hotelMenuItem,
            this._simulateMenuItem});
            this._menuStrip.Location = new System.Drawing.Point(0, 0);
            this._menuStrip.Name = "_menuStrip";
            this._menuStrip.Size = new System.Drawing.Size(548, 24);
            this._menuStrip.TabIndex = 0;
            // 
            // _simulatorMenuItem
            // 
            this._simulatorMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._rebootMenuItem,
            this._rebootInSafeModeMenuItem,
            this._rebootWithStartupExitCodesMenuItem,
            this._resetToDefaultStateMenuItem,
            this._exitSeparator,
            this._exitMenuItem});
            this._simulatorMenuItem.Name = "_simulatorMenuItem";
            this._simulatorMenuItem.Size = new System.Drawing.Size(70, 20);
            this._simulatorMenuItem.Text = "&Simulator";
            // 
            // _rebootMenuItem
            // 
            this._rebootMenuItem.Name = "_rebootMenuItem";
            this._rebootMenuItem.Size = new System.Drawing.Size(250, 22);
            this._rebootMenuItem.Text = "&Reboot";
            this._rebootMenuItem.Click += new System.EventHandler(this.RebootMenuItem_Click);
            // 
            // _rebootInSafeModeMenuItem
            // 
            this._rebootInSafeModeMenuItem.Name = "_rebootInSafeModeMenuItem";
            this._rebootInSafeModeMenuItem.Size = new System.Drawing.Size(250, 22);
            this._rebootInSafeModeMenuItem.Text = "Reboot in &safe mode";
            this._rebootInSafeModeMenuItem.Click += new System.EventHandler(this.RebootInSafeModeMenuItem_Click);
            // 
            // _rebootWithStartupExitCodesMenuItem
            // 
            this._rebootWithStartupExitCodesMenuItem.Name = "_rebootWithStartupExitCodesMenuItem";
            this._rebootWithStartupExitCodesMenuItem.Size = new System.Drawing.Size(250, 22);
            this._rebootWithStartupExitCodesMenuItem.Text = "Reboot with startup &exit codes...";
            this._rebootWithStartupExitCodesMenuItem.Click += new System.EventHandler(this.RebootWithStartupExitCodesMenuItem_Click);
            // 
            // _resetToDefaultStateMenuItem
            // 
            this._resetToDefaultStateMenuItem.Name = "_resetToDefaultStateMenuItem";
            this._resetToDefaultStateMenuItem.Size = new System.Drawing.Size(250, 22);
            this._resetToDefaultStateMenuItem.Text = "Reset to &default state";
            this._resetToDefaultStateMenuItem.Click += new System.EventHandler(this.ResetToDefaultStateMenuItem_Click);
            // 
            // _exitSeparator
            // 
            this._exitSeparator.Name = "_exitSeparator";
            this._exitSeparator.Size = new System.Drawing.Size(247, 6);
            // 
            // _exitMenuItem
            // 
            this._exitMenuItem.Name = "_exitMenuItem";
            this._exitMenuItem.Size = new System.Drawing.Size(250, 22);
            this._exitMenuItem.Text = "E&xit";
            this._exitMenuItem.Click += new System.EventHandler(this.ExitMenuItem_Click);
            // 
            // _hotelMenuItem
            // 
            this._hotelMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._doorMenuItem});
            this._hotelMenuItem.Name = "_hotelMenuItem";
            this._hotelMenuItem.Size = new System.Drawing.Size(49, 20);
            this._hotelMenuItem.Text = "&Hotel";
            // 
            // _doorMenuItem
            // 
            this._doorMenuItem.Name = "_doorMenuItem";
            this._doorMenuItem.Size = new System.Drawing.Size(150, 22);
            this._doorMenuItem.Text = "&Door open";
            this._doorMenuItem.Click += new System.EventHandler(this.DoorMenuItem_Click);
            // 
            // _simulateMenuItem
            // 
            this._simulateMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._sensorgramDisturbancesMenuItem,
            this._remainingStandbyTimeMenuItem});
            this._simulateMenuItem.Name = "_simulateMenuItem";
            this._simulateMenuItem.Size = new System.Drawing.Size(65, 20);
            this._simulateMenuItem.Text = "S&imulate";
            // 
            // _sensorgramDisturbancesMenuItem
            // 
            this._sensorgramDisturbancesMenuItem.Name = "_sensorgramDisturbancesMenuItem";
            this._sensorgramDisturbancesMenuItem.Size = new System.Drawing.Size(230, 22);
            this._sensorgramDisturbancesMenuItem.Text = "Sensorgram &disturbances...";
            this._sensorgramDisturbancesMenuItem.Click += new System.EventHandler(this.SensorgramDisturbancesMenuItem_Click);
            // 
            // _remainingStandbyTimeMenuItem
            // 
            this._remainingStandbyTimeMenuItem.Name = "_remainingStandbyTimeMenuItem";
            this._remainingStandbyTimeMenuItem.Size = new System.Drawing.Size(230, 22);
            this._remainingStandbyTimeMenuItem.Text = "Remaining &standby time...";
            this._remainingStandbyTimeMenuItem.Click += new System.EventHandler(this.RemainingStandbyTimeMenuItem_Click);
            // 
            // _upperShelf
            // 
            this._upperShelf.Location = new System.Drawing.Point(12, 32);
            this._upperShelf.Name = "_upperShelf";
            this._upperShelf.Size = new System.Drawing.Size(182, 58);
            this._upperShelf.TabIndex = 1;
            this._upperShelf.Text = "Upper tray";
            this._upperShelf.ToggleTray += new System.EventHandler(this.Shelf_ToggleTray);
            this._upperShelf.ChangedRack += new System.EventHandler(this.Shelf_ChangedRack);
            this._upperShelf.LockRackChanged += new System.EventHandler(this.Shelf_LockRackChanged);
            // 
            // _lowerShelf
            // 
            this._lowerShelf.Location = new System.Drawing.Point(12, 96);
            this._lowerShelf.Name = "_lowerShelf";
            this._lowerShelf.Size = new System.Drawing.Size(182, 58);
            this._lowerShelf.TabIndex = 2;
            this._lowerShelf.Text = "Lower tray";
            this._lowerShelf.ToggleTray += new System.EventHandler(this.Shelf_ToggleTray);
            this._lowerShelf.ChangedRack += new System.EventHandler(this.Shelf_ChangedRack);
            this._lowerShelf.LockRackChanged += new System.EventHandler(this.Shelf_LockRackChanged);
            // 
            // _sampleCompartment
            // 
            this._sampleCompartment.Location = new System.Drawing.Point(200, 32);
            this._sampleCompartment.Name = "_sampleCompartment";
            this._sampleCompartment.Size = new System.Drawing.Size(269, 81);
            this._sampleCompartment.TabIndex = 3;
            // 
            // _statusControl
            // 
            this._statusControl.Location = new System.Drawing.Point(200, 119);
            this._statusControl.Name = "_statusControl";
            this._statusControl.Size = new System.Drawing.Size(174, 114);
            this._statusControl.TabIndex = 4;
            // 
            // _bufferControl
            // 
            this._bufferControl.Location = new System.Drawing.Point(475, 32);
            this._bufferControl.Name = "_bufferControl";
            this._bufferControl.Size = new System.Drawing.Size(60, 155);
            this._bufferControl.TabIndex = 5;
            // 
            // _statusStrip
            // 
            this._statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._connectionLabel});
            this._statusStrip.Location = new System.Drawing.Point(0, 240);
            this._statusStrip.Name = "_statusStrip";
            this._statusStrip.Size = new System.Drawing.Size(548, 22);
            this._statusStrip.TabIndex = 6;
            // 
            // _connectionLabel
            // 
            this._connectionLabel.Name = "_connectionLabel";
            this._connectionLabel.Size = new System.Drawing.Size(0, 17);
            // 
            // Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(548, 262);
            this.Controls.Add(this._bufferControl);
            this.Controls.Add(this._statusControl);
            this.Controls.Add(this._sampleCompartment);
            this.Controls.Add(this._lowerShelf);
            this.Controls.Add(this._upperShelf);
            this.Controls.Add(this._statusStrip);
            this.Controls.Add(this._menuStrip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MainMenuStrip = this._menuStrip;
            this.MaximizeBox = false;
            this.Name = "Main";
            this.Text = "Instrument Simulator";
            this._menuStrip.ResumeLayout(false);
            this._menuStrip.PerformLayout();
            this._statusStrip.ResumeLayout(false);
            this._statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip _menuStrip;
        private System.Windows.Forms.ToolStripMenuItem _simulatorMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _rebootMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _rebootInSafeModeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _rebootWithStartupExitCodesMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _resetToDefaultStateMenuItem;
        private System.Windows.Forms.ToolStripSeparator _exitSeparator;
        private System.Windows.Forms.ToolStripMenuItem _exitMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _hotelMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _doorMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _simulateMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _sensorgramDisturbancesMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _remainingStandbyTimeMenuItem;
        private InstrumentSimulator.ShelfControl _upperShelf;
        private InstrumentSimulator.ShelfControl _lowerShelf;
        private InstrumentSimulator.SampleCompartmentControl _sampleCompartment;
        private InstrumentSimulator.StatusControl _statusControl;
        private InstrumentSimulator.BufferControl _bufferControl;
        private System.Windows.Forms.StatusStrip _statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel _connectionLabel;
    }
}
