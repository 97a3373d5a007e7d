/*
 * A WinForms user control that draws one shelf of the simulator: whether a tray is present, the
 * door and light state, a "tray wanted" highlight and, for shelves without a removable tray, a
 * rack image with lock warnings. Every property setter returns early when the value is unchanged;
 * otherwise it stores the field and calls UpdateUI, which rebuilds all visuals from the fields.
 * User actions are passed outward. The toggle button raises ToggleTray. The rack menu items set
 * Series1Rack or flip a lock flag, then raise ChangedRack or LockRackChanged.
 */
namespace InstrumentSimulator
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	public partial class ShelfControl : UserControl
	{
		Label _label;
		Button _toggleButton;
		Label _trayLabel;
		ContextMenuStrip _series1RackMenu;
		ToolStripMenuItem _reagAMenu;
		ToolStripMenuItem _reagBMenu;
		ToolStripMenuItem _reagNoneMenu;
		Label _reagLockLabel;
		ToolStripSeparator _separatorMenu;
		ToolStripMenuItem _lockSamplePlateMenu;
		ToolStripMenuItem _lockReagentRackMenu;
		Label _plateLockLabel;

		public event EventHandler ToggleTray;

		public event EventHandler ChangedRack;

		public event EventHandler LockRackChanged;

		/// <summary>
		/// Refreshes the caption before base raises TextChanged, so subscribers already see the
		/// label showing the new Text.
		/// </summary>
		protected override void OnTextChanged(EventArgs e)
		{
			this.UpdateUI();
			base.OnTextChanged(e);
		}

		bool _isLoaded;
		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Always)]
		[System.ComponentModel.Browsable (true)]
		[System.ComponentModel.DesignerSerializationVisibility (System.ComponentModel.DesignerSerializationVisibility.Visible)]
		[System.ComponentModel.Bindable (true)]
		public bool IsLoaded
		{
			get
			{
				return _isLoaded;
			}
			set
			{
				// Skipping equal values avoids a redundant UpdateUI; the other property setters
				// use the same guard.
				if (_isLoaded == value)
				{
					return ;
				}
				_isLoaded = value;
				this.UpdateUI();
			}
		}

		/// <summary>
		/// Recomputes every visual from the fields, so calls can come in any order. For example,
		/// with Text "Upper tray" and a removable tray, the caption is "Upper tray: Present" when
		/// loaded and "Upper tray: -" when not. A fixed tray gets an empty caption.
		/// </summary>
		void UpdateUI()
		{
			string status = "-";
			if (_isLoaded)
			{
				status = "Present";
			}
			if (_hasRemovableTray)
			{
				_plateLockLabel.Visible = false;
				_reagLockLabel.Visible = false;
				_label.Text = string.Format("{0}: {1}", Text, status);
			}
			else
			{
				_label.Text = "";
			}

			// Change tray image
			_trayLabel.Location = _toggleButton.Location;
			_trayLabel.Size = _toggleButton.Size;
			_toggleButton.Text = _isLoaded ? "Unload Tray" : "Load Tray";
			_toggleButton.TextAlign = _isLoaded ? ContentAlignment.TopCenter : ContentAlignment.BottomCenter;
			_toggleButton.Image = _isLoaded ? InstrumentSimulator.Properties.Resources.TimyTray : null;
			// Lime green for a wanted tray overrides both the yellow (light on) and the dark
			// (light off) backgrounds.
			this.BackColor = _isLightOn ? Color.Yellow : SystemColors.ControlDark;
			if (_isTrayWanted)
			{
				this.BackColor = Color.LimeGreen;
			}
			// The button appears only when the door is open and the tray is removable. The tray
			// label appears only when loaded and the button is hidden, so the two are never shown
			// together.
			_toggleButton.Visible = _isDoorOpen && _hasRemovableTray;
			_trayLabel.Visible = _isLoaded && !_toggleButton.Visible;
			_trayLabel.BackColor = this.BackColor;

			// With the designer sizes (control 182x58, button at 3,19), the width is 182 - 9 = 173
			// and the height is 58 - 19 - 6 = 33.
			_toggleButton.Width = this.Width - _toggleButton.Left * 3;
			_toggleButton.Height = this.Height - _toggleButton.Top - 6;

			// Lock warnings apply only to fixed trays, and only while loaded and unlocked. The
			// plate warning sits at the tray label's bottom-left corner and the reagent warning at
			// its bottom-right.
			if (!_hasRemovableTray)
			{
				if (!_lockedSamplePlate && _isLoaded)
				{
					Point location = _trayLabel.Location;
					location.Offset(0, _trayLabel.Height - _plateLockLabel.Height);
					_plateLockLabel.Location = location;
					_plateLockLabel.Visible = true;
					_plateLockLabel.BringToFront();
				}
				else
				{
					_plateLockLabel.Visible = false;
				}
				if (!_lockedReagentRack && _isLoaded)
				{
					Point location = _trayLabel.Location;
					// Both warning labels are 16 pixels high in the designer, so using the plate
					// label's height keeps the two icons on the same bottom row. With the tray
					// label at 3,19 sized 176x36, this lands at 163,39.
					location.Offset(_trayLabel.Width- _reagLockLabel.Width, _trayLabel.Height - _plateLockLabel.Height);
					_reagLockLabel.Location = location;
					_reagLockLabel.BringToFront();
					_reagLockLabel.Visible = true;
				}
				else
				{
					_reagLockLabel.Visible = false;
				}
			}
		}

		bool _isLightOn;
		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Always)]
		[System.ComponentModel.Browsable (true)]
		[System.ComponentModel.DesignerSerializationVisibility (System.ComponentModel.DesignerSerializationVisibility.Visible)]
		[System.ComponentModel.Bindable (true)]
		public bool IsLightOn
		{
			get
			{
				return _isLightOn;
			}
			set
			{
				if (_isLightOn == value)
				{
					return ;
				}
				_isLightOn = value;
				this.UpdateUI();
			}
		}

		bool _isTrayWanted;
		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Always)]
		[System.ComponentModel.Browsable (true)]
		[System.ComponentModel.DesignerSerializationVisibility (System.ComponentModel.DesignerSerializationVisibility.Visible)]
		[System.ComponentModel.Bindable (true)]
		public bool IsTrayWanted
		{
			get
			{
				return _isTrayWanted;
			}
			set
			{
				if (_isTrayWanted == value)
				{
					return ;
				}
				_isTrayWanted = value;
				this.UpdateUI();
			}
		}

		/// <summary>
		/// Starts open, so with a removable tray the toggle button is visible from the first
		/// UpdateUI.
		/// </summary>
		bool _isDoorOpen = true;
		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Always)]
		[System.ComponentModel.Browsable (true)]
		[System.ComponentModel.DesignerSerializationVisibility (System.ComponentModel.DesignerSerializationVisibility.Visible)]
		[System.ComponentModel.Bindable (true)]
		public bool IsDoorOpen
		{
			get
			{
				return _isDoorOpen;
			}
			set
			{
				if (_isDoorOpen == value)
				{
					return ;
				}
				_isDoorOpen = value;
				this.UpdateUI();
			}
		}

		/// <summary>
		/// Starts true, so the control begins with the tray image set in the designer;
		/// HasRemovableTray swaps images when this changes.
		/// </summary>
		bool _hasRemovableTray = true;

		/// <summary>
		/// Any value other than ReagA or ReagB, including None, maps to the Series1None image.
		/// </summary>
		private Bitmap GetSeries1RackImage(Series1Rack rack)
		{
			switch (rack)
			{
				case Series1Rack.ReagA:
					return InstrumentSimulator.Properties.Resources.Series1ReagA;
				case Series1Rack.ReagB:
					return InstrumentSimulator.Properties.Resources.Series1ReagB;
				default:
					return InstrumentSimulator.Properties.Resources.Series1None;
			}
		}

		Series1Rack _series1Rack = Series1Rack.ReagA;
		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Always)]
		[System.ComponentModel.Browsable (true)]
		[System.ComponentModel.DesignerSerializationVisibility (System.ComponentModel.DesignerSerializationVisibility.Visible)]
		[System.ComponentModel.Bindable (true)]
		public Series1Rack Series1Rack
		{
			get
			{
				return _series1Rack;
			}
			set
			{
				if (_series1Rack == value)
				{
					return ;
				}
				_series1Rack = value;
				
				// Change tray image
				if (!_hasRemovableTray)
				{
					// Only fixed trays show the rack image; a removable tray keeps the tray image,
					// and HasRemovableTray restores the rack image when switched off.
					_trayLabel.Image = this.GetSeries1RackImage(_series1Rack);
				}
				this.UpdateUI();
			}
		}

		bool _lockedSamplePlate = true;
		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Always)]
		[System.ComponentModel.Browsable (true)]
		[System.ComponentModel.DesignerSerializationVisibility (System.ComponentModel.DesignerSerializationVisibility.Visible)]
		[System.ComponentModel.Bindable (true)]
		public bool LockedSamplePlate
		{
			get
			{
				return _lockedSamplePlate;
			}
			set
			{
				if (_lockedSamplePlate == value)
				{
					return ;
				}
				_lockedSamplePlate = value;
				this.UpdateUI();
			}
		}

		bool _lockedReagentRack = true;
		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Always)]
		[System.ComponentModel.Browsable (true)]
		[System.ComponentModel.DesignerSerializationVisibility (System.ComponentModel.DesignerSerializationVisibility.Visible)]
		[System.ComponentModel.Bindable (true)]
		public bool LockedReagentRack
		{
			get
			{
				return _lockedReagentRack;
			}
			set
			{
				if (_lockedReagentRack == value)
				{
					return ;
				}
				_lockedReagentRack = value;
				this.UpdateUI();
			}
		}

		/// <summary>
		/// When true, the rack menu hides the separator and both lock items, so the locks can then
		/// only be changed through their properties.
		/// </summary>
		bool _lockRacksAutomatically = true;
		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Always)]
		[System.ComponentModel.Browsable (true)]
		[System.ComponentModel.DesignerSerializationVisibility (System.ComponentModel.DesignerSerializationVisibility.Visible)]
		[System.ComponentModel.Bindable (true)]
		public bool LockRacksAutomatically
		{
			get
			{
				return _lockRacksAutomatically;
			}
			set
			{
				if (_lockRacksAutomatically == value)
				{
					return ;
				}
				_lockRacksAutomatically = value;
				this.UpdateUI();
			}
		}

		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Always)]
		[System.ComponentModel.Browsable (true)]
		[System.ComponentModel.DesignerSerializationVisibility (System.ComponentModel.DesignerSerializationVisibility.Visible)]
		[System.ComponentModel.Bindable (true)]
		public bool HasRemovableTray
		{
			get
			{
				return _hasRemovableTray;
			}
			set
			{
				if (_hasRemovableTray == value)
				{
					return ;
				}
				_hasRemovableTray = value;
				// Swaps the label image to match the new mode before UpdateUI repositions and
				// shows the controls.
				_trayLabel.Image = value ? InstrumentSimulator.Properties.Resources.TimyTray : this.GetSeries1RackImage(_series1Rack);
				this.UpdateUI();
			}
		}

		/// <summary>
		/// Reimplemented only to carry the designer attributes; the value feeds the caption through
		/// OnTextChanged.
		/// </summary>
		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Always)]
		[System.ComponentModel.Browsable (true)]
		[System.ComponentModel.DesignerSerializationVisibility (System.ComponentModel.DesignerSerializationVisibility.Visible)]
		[System.ComponentModel.Bindable (true)]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}

		/// <summary>
		/// InitializeComponent must run first because UpdateUI reads and writes the
		/// designer-created controls.
		/// </summary>
		public ShelfControl()
		{
			this.InitializeComponent();
			this.UpdateUI();
		}

		void Shelf_Load(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// IsLoaded is not changed here; it changes only when the IsLoaded property is set.
		/// </summary>
		void _toggleButton_Click(object sender, EventArgs e)
		{
			if (null != this.ToggleTray)
			{
				this.ToggleTray(this, e);
			}
		}

		/// <summary>
		/// Removable trays have no rack menu. Otherwise the menu opens from the label's
		/// bottom-right corner and drops below-left, so it lines up with the label's right edge.
		/// </summary>
		void _trayLabel_Click(object sender, EventArgs e)
		{
			if (_hasRemovableTray)
				return;
			_series1RackMenu.Show (_trayLabel, new Point (_trayLabel.Width, _trayLabel.Height), ToolStripDropDownDirection.BelowLeft);
		}

		/// <summary>
		/// Check marks and the visibility of the lock items are refreshed from the fields on every
		/// opening, so changes made through the properties show correctly.
		/// </summary>
		void _series1RackMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			_reagAMenu.Checked = _series1Rack == Series1Rack.ReagA;
			_reagBMenu.Checked = _series1Rack == Series1Rack.ReagB;
			_reagNoneMenu.Checked = _series1Rack == Series1Rack.None;
			_separatorMenu.Visible = !_lockRacksAutomatically;
			_lockSamplePlateMenu.Visible = !_lockRacksAutomatically;
			_lockSamplePlateMenu.Checked = _lockedSamplePlate;
			_lockReagentRackMenu.Visible = !_lockRacksAutomatically;
			_lockReagentRackMenu.Checked = _lockedReagentRack;

		}
		/// <summary>
		/// Setting the property first lets ChangedRack handlers read the new rack. The event fires
		/// even when the same rack is chosen again, because only the setter returns early.
		/// </summary>
		void _reagAMenu_Click(object sender, EventArgs e)
		{
			this.Series1Rack = Series1Rack.ReagA;
			this.ChangedRack?.Invoke (this, EventArgs.Empty);
		}

		void _reagBMenu_Click(object sender, EventArgs e)
		{
			this.Series1Rack = Series1Rack.ReagB;
			this.ChangedRack?.Invoke (this, EventArgs.Empty);
		}

		void _reagNoneMenu_Click(object sender, EventArgs e)
		{
			this.Series1Rack = Series1Rack.None;
			this.ChangedRack?.Invoke (this, EventArgs.Empty);
		}
		/// <summary>
		/// Toggles through the property so UpdateUI redraws the warning before LockRackChanged is
		/// raised.
		/// </summary>
		void _lockSamplePlateMenu_Click(object sender, EventArgs e)
		{
			this.LockedSamplePlate = !this.LockedSamplePlate;
			this.LockRackChanged?.Invoke (this, EventArgs.Empty);
		}

		void _lockReagentRackMenu_Click(object sender, EventArgs e)
		{
			this.LockedReagentRack = !this.LockedReagentRack;
			this.LockRackChanged?.Invoke (this, EventArgs.Empty);
		}
	}
}
