/*
 * A WinForms control for editing which detector rows are read. It shows a checked list of the rows
 * in the settings' spot map table, a set of read-mode radio buttons, a raw/normalized format
 * choice, and a rows-per-group combo that is shown only when the processing unit is "SPRAC". Init
 * must run first: it loads the stored user-defined selections, fills the list and checks the
 * matching radio button, which fires the handlers that set the list's checks. Save writes the
 * choices back and persists the user-defined selections. The _rowsListEnabled flag locks the list
 * while the All, IFC or During run mode is active.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Microsoft.VisualBasic.CompilerServices;
using System.Runtime.CompilerServices;

namespace DipCheck
{
	[DesignerGenerated()]
	public class DetectorRowsUserControl : System.Windows.Forms.UserControl, IVerifyNumber
	{
		public DetectorRowsUserControl()
		{
			// The list starts unlocked, so checks are accepted until a read-mode handler locks it.
			_rowsListEnabled = true;
			_dipSettings = null;
			_userDefinedRowSelections = null;
			this.InitializeComponent();
		}
		
		//UserControl overrides dispose to clean up the component list.
		[DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			try {
				if (disposing && components != null) {
					components.Dispose();
				}
			}
			finally {
				base.Dispose(disposing);
			}
		}
		
		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;
		
		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
            this._rowsListView = new ListView();
            this._selectedGroupMode = new ComboBox();
            this._subrowLabel = new Label();
            this._readingFormatGroupBox = new GroupBox();
            this._readRawDipsRadioButton = new RadioButton();
            this._readNormalizedDipsRadioButton = new RadioButton();
            this._readTypeGroupBox = new GroupBox();
            this._renameButton = new Button();
            this._readTypeSelectedRows3 = new RadioButton();
            this._readTypeSelectedRows2 = new RadioButton();
            this._userDefinedLabel = new Label();
            this._PredefinedLabel = new Label();
            this._readTypeRowsDuringRun = new RadioButton();
            this._readTypeSelectedRows1 = new RadioButton();
            this._readTypeIFCrows = new RadioButton();
            this._readTypeAllRows = new RadioButton();
            this._readingFormatGroupBox.SuspendLayout();
            this._readTypeGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // _rowsListView
            // 
            this._rowsListView.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right));
            this._rowsListView.CheckBoxes = true;
            this._rowsListView.HeaderStyle = ColumnHeaderStyle.None;
            this._rowsListView.HideSelection = false;
            this._rowsListView.Location = new Point(285, 9);
            this._rowsListView.Margin = new Padding(4, 5, 4, 5);
            this._rowsListView.Name = "_rowsListView";
            this._rowsListView.Size = new Size(504, 495);
            this._rowsListView.TabIndex = 4;
            this._rowsListView.UseCompatibleStateImageBehavior = false;
            this._rowsListView.View = View.List;
            // 
            // _selectedGroupMode
            // 
            this._selectedGroupMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this._selectedGroupMode.Location = new Point(186, 471);
            this._selectedGroupMode.Margin = new Padding(4, 5, 4, 5);
            this._selectedGroupMode.Name = "_selectedGroupMode";
            this._selectedGroupMode.Size = new Size(82, 28);
            this._selectedGroupMode.TabIndex = 3;
            // 
            // _subrowLabel
            // 
            this._subrowLabel.Location = new Point(21, 475);
            this._subrowLabel.Margin = new Padding(4, 0, 4, 0);
            this._subrowLabel.Name = "_subrowLabel";
            this._subrowLabel.Size = new Size(156, 35);
            this._subrowLabel.TabIndex = 2;
            this._subrowLabel.Text = "Rows in each group";
            // 
            // _readingFormatGroupBox
            // 
            this._readingFormatGroupBox.Controls.Add(this._readRawDipsRadioButton);
            this._readingFormatGroupBox.Controls.Add(this._readNormalizedDipsRadioButton);
            this._readingFormatGroupBox.Location = new Point(9, 345);
            this._readingFormatGroupBox.Margin = new Padding(4, 5, 4, 5);
            this._readingFormatGroupBox.Name = "_readingFormatGroupBox";
            this._readingFormatGroupBox.Padding = new Padding(4, 5, 4, 5);
            this._readingFormatGroupBox.Size = new Size(264, 111);
            this._readingFormatGroupBox.TabIndex = 1;
            this._readingFormatGroupBox.TabStop = false;
            this._readingFormatGroupBox.Text = "Reading format";
            // 
            // _readRawDipsRadioButton
            // 
            this._readRawDipsRadioButton.Checked = true;
            this._readRawDipsRadioButton.Location = new Point(24, 25);
            this._readRawDipsRadioButton.Margin = new Padding(4, 5, 4, 5);
            this._readRawDipsRadioButton.Name = "_readRawDipsRadioButton";
            this._readRawDipsRadioButton.Size = new Size(216, 37);
            this._readRawDipsRadioButton.TabIndex = 0;
            this._readRawDipsRadioButton.TabStop = true;
            this._readRawDipsRadioButton.Text = "Read raw dips";
            // 
            // _readNormalizedDipsRadioButton
            // 
            this._readNormalizedDipsRadioButton.Location = new Point(24, 62);
            this._readNormalizedDipsRadioButton.Margin = new Padding(4, 5, 4, 5);
            this._readNormalizedDipsRadioButton.Name = "_readNormalizedDipsRadioButton";
            this._readNormalizedDipsRadioButton.Size = new Size(216, 37);
            this._readNormalizedDipsRadioButton.TabIndex = 1;
            this._readNormalizedDipsRadioButton.Text = "Read normalized dips";
            // 
            // _readTypeGroupBox
            // 
            this._readTypeGroupBox.Controls.Add(this._renameButton);
            this._readTypeGroupBox.Controls.Add(this._readTypeSelectedRows3);
            this._readTypeGroupBox.Controls.Add(this._readTypeSelectedRows2);
            this._readTypeGroupBox.Controls.Add(this._userDefinedLabel);
            this._readTypeGroupBox.Controls.Add(this._PredefinedLabel);
            this._readTypeGroupBox.Controls.Add(this._readTypeRowsDuringRun);
            this._readTypeGroupBox.Controls.Add(this._readTypeSelectedRows1);
            this._readTypeGroupBox.Controls.Add(this._readTypeIFCrows);
            this._readTypeGroupBox.Controls.Add(this._readTypeAllRows);
            this._readTypeGroupBox.Location = new Point(9, 0);
            this._readTypeGroupBox.Margin = new Padding(4, 5, 4, 5);
            this._readTypeGroupBox.Name = "_readTypeGroupBox";
            this._readTypeGroupBox.Padding = new Padding(4, 5, 4, 5);
            this._readTypeGroupBox.Size = new Size(264, 332);
            this._readTypeGroupBox.TabIndex = 0;
            this._readTypeGroupBox.TabStop = false;
            this._readTypeGroupBox.Text = "Row selection";
            // 
            // _renameButton
            // 
            this._renameButton.Location = new Point(142, 288);
            this._renameButton.Margin = new Padding(4, 5, 4, 5);
            this._renameButton.Name = "_renameButton";
            this._renameButton.Size = new Size(112, 35);
            this._renameButton.TabIndex = 8;
            this._renameButton.Text = "Rename...";
            this._renameButton.UseVisualStyleBackColor = true;
            // 
            // _readTypeSelectedRows3
            // 
            this._readTypeSelectedRows3.Location = new Point(24, 246);
            this._readTypeSelectedRows3.Margin = new Padding(4, 5, 4, 5);
            this._readTypeSelectedRows3.Name = "_readTypeSelectedRows3";
            this._readTypeSelectedRows3.Size = new Size(231, 37);
            this._readTypeSelectedRows3.TabIndex = 7;
            this._readTypeSelectedRows3.Text = "3";
            // 
            // _readTypeSelectedRows2
            // 
            this._readTypeSelectedRows2.Location = new Point(24, 215);
            this._readTypeSelectedRows2.Margin = new Padding(4, 5, 4, 5);
            this._readTypeSelectedRows2.Name = "_readTypeSelectedRows2";
            this._readTypeSelectedRows2.Size = new Size(231, 37);
            this._readTypeSelectedRows2.TabIndex = 6;
            this._readTypeSelectedRows2.Text = "2";
            // 
            // _userDefinedLabel
            // 
            this._userDefinedLabel.AutoSize = true;
            this._userDefinedLabel.Location = new Point(10, 168);
            this._userDefinedLabel.Margin = new Padding(4, 0, 4, 0);
            this._userDefinedLabel.Name = "_userDefinedLabel";
            this._userDefinedLabel.Size = new Size(304, 20);
            this._userDefinedLabel.TabIndex = 4;
            this._userDefinedLabel.Text = "——————— User defined ———————"; //width = 304
            // 
            // _PredefinedLabel
            // 
            this._PredefinedLabel.AutoSize = true;
            this._PredefinedLabel.Location = new Point(14, 35);
            this._PredefinedLabel.Margin = new Padding(4, 0, 4, 0);
            this._PredefinedLabel.Name = "_PredefinedLabel";
            this._PredefinedLabel.Size = new Size(304, 20);
            this._PredefinedLabel.TabIndex = 0;
            this._PredefinedLabel.Text = "———————— Predefined ———————"; //width = 304
            // 
            // _readTypeRowsDuringRun
            // 
            this._readTypeRowsDuringRun.Location = new Point(24, 115);
            this._readTypeRowsDuringRun.Margin = new Padding(4, 5, 4, 5);
            this._readTypeRowsDuringRun.Name = "_readTypeRowsDuringRun";
            this._readTypeRowsDuringRun.Size = new Size(156, 37);
            this._readTypeRowsDuringRun.TabIndex = 3;
            this._readTypeRowsDuringRun.Text = "During run";
            // 
            // _readTypeSelectedRows1
            // 
            this._readTypeSelectedRows1.Location = new Point(24, 185);
            this._readTypeSelectedRows1.Margin = new Padding(4, 5, 4, 5);
            this._readTypeSelectedRows1.Name = "_readTypeSelectedRows1";
            this._readTypeSelectedRows1.Size = new Size(231, 37);
            this._readTypeSelectedRows1.TabIndex = 5;
            this._readTypeSelectedRows1.Text = "1";
            // 
            // _readTypeIFCrows
            // 
            this._readTypeIFCrows.Location = new Point(24, 85);
            this._readTypeIFCrows.Margin = new Padding(4, 5, 4, 5);
            this._readTypeIFCrows.Name = "_readTypeIFCrows";
            this._readTypeIFCrows.Size = new Size(156, 37);
            this._readTypeIFCrows.TabIndex = 2;
            this._readTypeIFCrows.Text = "IFC";
            // 
            // _readTypeAllRows
            // 
            this._readTypeAllRows.Location = new Point(24, 54);
            this._readTypeAllRows.Margin = new Padding(4, 5, 4, 5);
            this._readTypeAllRows.Name = "_readTypeAllRows";
            this._readTypeAllRows.Size = new Size(156, 37);
            this._readTypeAllRows.TabIndex = 1;
            this._readTypeAllRows.Text = "All";
            // 
            // DetectorRowsUserControl
            // 
            this.AutoScaleDimensions = new SizeF(144f, 144f);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this._rowsListView);
            this.Controls.Add(this._selectedGroupMode);
            this.Controls.Add(this._subrowLabel);
            this.Controls.Add(this._readingFormatGroupBox);
            this.Controls.Add(this._readTypeGroupBox);
            this.Margin = new Padding(4, 5, 4, 5);
            this.Name = "DetectorRowsUserControl";
            this.Size = new Size(800, 515);
            this._readingFormatGroupBox.ResumeLayout(false);
            this._readTypeGroupBox.ResumeLayout(false);
            this._readTypeGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }
		private ListView __rowsListView;
		
		/// <summary>
		/// Like the other control properties with a handler, this setter moves the event
		/// subscription from the old control to the new one, so a control assigned in
		/// InitializeComponent is wired at that moment.
		/// </summary>
		internal virtual ListView _rowsListView
		{
			get {
				return __rowsListView;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				ItemCheckEventHandler handler = _rowsListView_ItemCheck;
				if (__rowsListView != null) {
					__rowsListView.ItemCheck -= handler;
				}
				__rowsListView = value;
				if (__rowsListView != null) {
					__rowsListView.ItemCheck += handler;
				}
			}
		}
		private ComboBox __selectedGroupMode;
		
		internal virtual ComboBox _selectedGroupMode
		{
			get {
				return __selectedGroupMode;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				__selectedGroupMode = value;
			}
		}

        private Label __subrowLabel;

		internal virtual Label _subrowLabel
		{
			get {
				return __subrowLabel;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				__subrowLabel = value;
			}
		}
		
		private GroupBox __readingFormatGroupBox;

		internal virtual GroupBox _readingFormatGroupBox
		{
			get {
				return __readingFormatGroupBox;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				__readingFormatGroupBox = value;
			}
		}

        private RadioButton __readRawDipsRadioButton;

		internal virtual RadioButton _readRawDipsRadioButton
		{
			get {
				return __readRawDipsRadioButton;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				__readRawDipsRadioButton = value;
			}
		}

        private RadioButton __readNormalizedDipsRadioButton;

		internal virtual RadioButton _readNormalizedDipsRadioButton
		{
			get {
				return __readNormalizedDipsRadioButton;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				__readNormalizedDipsRadioButton = value;
			}
		}
		
		private GroupBox __readTypeGroupBox;

		internal virtual GroupBox _readTypeGroupBox
		{
			get {
				return __readTypeGroupBox;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				__readTypeGroupBox = value;
			}
		}
		
		private RadioButton __readTypeRowsDuringRun;

		internal virtual RadioButton _readTypeRowsDuringRun
		{
			get {
				return __readTypeRowsDuringRun;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler handler = _readType_CheckedChanged;
				if (__readTypeRowsDuringRun != null) {
					__readTypeRowsDuringRun.CheckedChanged -= handler;
				}
				__readTypeRowsDuringRun = value;
				if (__readTypeRowsDuringRun != null) {
					__readTypeRowsDuringRun.CheckedChanged += handler;
				}
			}
		}

        private RadioButton __readTypeSelectedRows1;

		internal virtual RadioButton _readTypeSelectedRows1
		{
			get {
				return __readTypeSelectedRows1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler handler = _readTypeSelectedRows_CheckedChanged;
				if (__readTypeSelectedRows1 != null) {
					__readTypeSelectedRows1.CheckedChanged -= handler;
				}
				__readTypeSelectedRows1 = value;
				if (__readTypeSelectedRows1 != null) {
					__readTypeSelectedRows1.CheckedChanged += handler;
				}
			}
		}

        private RadioButton __readTypeIFCrows;

		internal virtual RadioButton _readTypeIFCrows
		{
			get {
				return __readTypeIFCrows;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler handler = _readType_CheckedChanged;
				if (__readTypeIFCrows != null) {
					__readTypeIFCrows.CheckedChanged -= handler;
				}
				__readTypeIFCrows = value;
				if (__readTypeIFCrows != null) {
					__readTypeIFCrows.CheckedChanged += handler;
				}
			}
		}

		private RadioButton __readTypeAllRows;
		
		internal virtual RadioButton _readTypeAllRows
		{
			get {
				return __readTypeAllRows;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler handler = _readType_CheckedChanged;
				if (__readTypeAllRows != null) {
					__readTypeAllRows.CheckedChanged -= handler;
				}
				__readTypeAllRows = value;
				if (__readTypeAllRows != null) {
					__readTypeAllRows.CheckedChanged += handler;
				}
			}
		}
		
		private Label __PredefinedLabel;

		internal virtual Label _PredefinedLabel
		{
			get {
				return __PredefinedLabel;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				__PredefinedLabel = value;
			}
		}

        private Label __userDefinedLabel;

		internal virtual Label _userDefinedLabel
		{
			get {
				return __userDefinedLabel;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				__userDefinedLabel = value;
			}
		}

        private RadioButton __readTypeSelectedRows3;

		internal virtual RadioButton _readTypeSelectedRows3
		{
			get {
				return __readTypeSelectedRows3;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler handler = _readTypeSelectedRows_CheckedChanged;
				if (__readTypeSelectedRows3 != null) {
					__readTypeSelectedRows3.CheckedChanged -= handler;
				}
                __readTypeSelectedRows3 = value;
				if (__readTypeSelectedRows3 != null) {
					__readTypeSelectedRows3.CheckedChanged += handler;
				}
			}
		}

        private RadioButton __readTypeSelectedRows2;

		internal virtual RadioButton _readTypeSelectedRows2
		{
			get {
				return __readTypeSelectedRows2;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler handler = _readTypeSelectedRows_CheckedChanged;
				if (__readTypeSelectedRows2 != null) {
					__readTypeSelectedRows2.CheckedChanged -= handler;
				}
				__readTypeSelectedRows2 = value;
				if (__readTypeSelectedRows2 != null) {
					__readTypeSelectedRows2.CheckedChanged += handler;
				}
			}
		}
		
		private Button __renameButton;

		internal virtual Button _renameButton
		{
			get {
				return __renameButton;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler handler = _renameButton_Click;
				if (__renameButton != null) {
					__renameButton.Click -= handler;
				}
				__renameButton = value;
				if (__renameButton != null) {
					__renameButton.Click += handler;
				}
			}
		}
		
		
		/// <summary>
		/// While false, _rowsListView_ItemCheck reverts every check change, including changes made
		/// from code, so the handlers set it to true before they change checks and set it back
		/// afterwards.
		/// </summary>
		private bool _rowsListEnabled;
		private Settings _dipSettings;
		private UserDefinedRowSelections _userDefinedRowSelections;
		private static bool _warningDisplayed = false;

		[CLSCompliant(false)]
		public void Init(Settings dipSettings)
		{
			ListViewItem item;
			try {
				_dipSettings = dipSettings;
				// The user-defined selections are loaded before the read mode is applied below,
				// because checking a user-defined radio button makes its handler read these
				// selections.
				_userDefinedRowSelections = new UserDefinedRowSelections(dipSettings.UserDefinedRowsInstrumentType);
				_userDefinedRowSelections = _userDefinedRowSelections.GetFromStorage();
				
				// Each item keeps its RowData in Tag, so a later check change can be written
				// straight back to that row's Selected flag.
				foreach (RowData row in dipSettings.SpotMapTable) {
					item = new ListViewItem(row.ToString());
					item.Checked = row.Selected;
					item.Tag = row;
					_rowsListView.Items.Add(item);
				}
				
				// Checking a button here fires the handler for that mode, which can overwrite the
				// checks just copied from row.Selected: All checks every row, IFC checks only rows
				// with FlowCell > 0, and a user-defined mode applies its stored indices.
				switch (dipSettings.ReadMode) {
					case ReadMode.IfcRows:
						_readTypeIFCrows.Checked = true;
						break;
					case ReadMode.AllRows:
						_readTypeAllRows.Checked = true;
						break;
					case ReadMode.SelectedRows1:
						_readTypeSelectedRows1.Checked = true;
						break;
					case ReadMode.SelectedRows2:
						_readTypeSelectedRows2.Checked = true;
						break;
					case ReadMode.SelectedRows3:
						_readTypeSelectedRows3.Checked = true;
						break;
					case ReadMode.RowsDuringRun:
						_readTypeRowsDuringRun.Checked = true;
						break;
				}

                _readTypeSelectedRows1.Text = _userDefinedRowSelections.Items[0].Name;
                _readTypeSelectedRows2.Text = _userDefinedRowSelections.Items[1].Name;
                _readTypeSelectedRows3.Text = _userDefinedRowSelections.Items[2].Name;
				
				// The comparison ignores case. The grouped-rows values become combo items only
				// when they are positive, and the saved SelectedRowMode is applied only when
				// positive.
				if (string.Compare(dipSettings.ProcessingUnit, "SPRAC", true) == 0) {
					if (dipSettings.GroupedRowsSingel > 0) {
						_selectedGroupMode.Items.Add(dipSettings.GroupedRowsSingel);
					}
					if (dipSettings.GroupedRowsGrouped > 0) {
						_selectedGroupMode.Items.Add(dipSettings.GroupedRowsGrouped);
					}
					if (dipSettings.SelectedRowMode > 0) {
						_selectedGroupMode.SelectedItem = dipSettings.SelectedRowMode;
					}
				} else {
					_selectedGroupMode.Visible = false;
					_subrowLabel.Visible = false;
				}
				if (dipSettings.ReadFormat == ReadFormat.Raw) {
					_readRawDipsRadioButton.Checked = true;
				} else {
					_readNormalizedDipsRadioButton.Checked = true;
				}

			} catch (Exception ex) {
				ExceptionMessage.Show(ex);
			}
		}
		
		
		[CLSCompliant(false)]
		public void Save(Settings dipSettings)
		{
			try {
				// The buttons are tested in a fixed order, and IfcRows is the fallback, so it is
				// also stored when none of the other buttons is checked.
				if (_readTypeAllRows.Checked) {
					dipSettings.ReadMode = ReadMode.AllRows;
				} else if (_readTypeSelectedRows1.Checked) {
					dipSettings.ReadMode = ReadMode.SelectedRows1;
				} else if (_readTypeSelectedRows2.Checked) {
					dipSettings.ReadMode = ReadMode.SelectedRows2;
				} else if (_readTypeSelectedRows3.Checked) {
					dipSettings.ReadMode = ReadMode.SelectedRows3;
				} else if (_readTypeRowsDuringRun.Checked) {
					dipSettings.ReadMode = ReadMode.RowsDuringRun;
				} else {
					dipSettings.ReadMode = ReadMode.IfcRows;
				}
				
				if (string.Compare(dipSettings.ProcessingUnit, "SPRAC", true) == 0) {
					// Convert.ToInt32 of a null SelectedItem gives 0, so an empty combo stores
					// SelectedRowMode = 0.
					dipSettings.SelectedRowMode = Convert.ToInt32(_selectedGroupMode.SelectedItem);
				}
				
				if (_readRawDipsRadioButton.Checked) {
					dipSettings.ReadFormat = ReadFormat.Raw;
				} else {
					dipSettings.ReadFormat = ReadFormat.Normalized;
				}

                // Unchecking the active user-defined button fires its CheckedChanged with Checked
                // false, which copies the current list checks into that selection before
                // SaveToStorage runs. Buttons that are already unchecked raise no event.
                _readTypeSelectedRows1.Checked = false;
                _readTypeSelectedRows2.Checked = false;
                _readTypeSelectedRows3.Checked = false;

                _userDefinedRowSelections.SaveToStorage();
			} catch (Exception ex) {
				ExceptionMessage.Show(ex);
			}
		}
		
		/// <summary>
		/// The number is 1-based: number 3 reads item index 2, and 0 or any value above the item
		/// count returns false.
		/// </summary>
		public bool IsSelectedNumber(int number)
		{
			if (number < 1 | number > _rowsListView.Items.Count) {
				return false;
			} else {
				return _rowsListView.Items[number - 1].Checked;
			}
		}
		
		/// <summary>
		/// When the list is locked, NewValue is reset to CurrentValue, so the check state stays as
		/// it was and RowData is not touched.
		/// </summary>
		private void _rowsListView_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			try {
				if (!_rowsListEnabled) {
					e.NewValue = e.CurrentValue;
					return;
				}
				RowData row = (RowData)_rowsListView.Items[e.Index].Tag;
				if (e.NewValue == CheckState.Checked) {
					row.Selected = true;
				} else {
					row.Selected = false;
				}
			} catch (Exception ex) {
				ExceptionMessage.Show(ex);
			}
		}
		
		
		/// <summary>
		/// Handles the three user-defined buttons only. When one of them becomes checked, its
		/// stored selection is loaded into the list. When one becomes unchecked, the list's current
		/// checks are stored as its selection.
		/// </summary>
		private void _readTypeSelectedRows_CheckedChanged(object sender, EventArgs e)
		{
			if (((RadioButton)sender).Checked) {
				// A user-defined mode unlocks the list and re-enables the format choice, which
				// During run disables.
				_readingFormatGroupBox.Enabled = true;
				_rowsListEnabled = true;
				_rowsListView.ForeColor = Control.DefaultForeColor;
				// Every item is cleared first, so the checked rows are exactly the stored indices,
				// for example [0, 2] checks only the first and third rows.
				for (int i = 0; i < _rowsListView.Items.Count; i++) {
					_rowsListView.Items[i].Checked = false;
				}

				List<int> selection = null;
				
				if (sender == _readTypeSelectedRows1) {
					selection = _userDefinedRowSelections.Items[0].Selection;
				}
				if (sender == _readTypeSelectedRows2) {
					selection = _userDefinedRowSelections.Items[1].Selection;
				}
				if (sender == _readTypeSelectedRows3) {
					selection = _userDefinedRowSelections.Items[2].Selection;
				}
				// Stored indices are 0-based positions in the list. An index outside the current
				// item count throws here, and this handler has no catch around it.
				foreach (int index in selection) {
					_rowsListView.Items[index].Checked = true;
				}
			} else {
				// Captures the positions of all checked items, for example checks on rows 1 and 4
				// store [0, 3], replacing that button's previous selection.
				List<int> selection = new List<int>();
				for (int i = 0; i < _rowsListView.Items.Count; i++) {
					if (_rowsListView.Items[i].Checked) {
						selection.Add(i);
					}
				}
				if (sender == _readTypeSelectedRows1) {
					_userDefinedRowSelections.Items[0].Selection = selection;
				}
				if (sender == _readTypeSelectedRows2) {
					_userDefinedRowSelections.Items[1].Selection = selection;
				}
				if (sender == _readTypeSelectedRows3) {
					_userDefinedRowSelections.Items[2].Selection = selection;
				}

			}
		}
		
		/// <summary>
		/// Only the branch for the checked button does any work. A call from a button that has just
		/// become unchecked finds another mode checked, or none of these three, and then nothing
		/// changes.
		/// </summary>
		private void _readType_CheckedChanged(object sender, EventArgs e)
		{
			try {
				if (_readTypeAllRows.Checked) {
					_readingFormatGroupBox.Enabled = true;
					_rowsListEnabled = true;
					// The list is unlocked so the programmatic checks pass _rowsListView_ItemCheck
					// and reach every RowData. It is then locked again and greyed to show that it
					// is fixed.
					for (int i = 0; i < _rowsListView.Items.Count; i++) {
						_rowsListView.Items[i].Checked = true;
					}
					_rowsListEnabled = false;
					_rowsListView.ForeColor = SystemColors.GrayText;
				} else if (_readTypeIFCrows.Checked) {
					_readingFormatGroupBox.Enabled = true;
					_rowsListEnabled = true;
					for (int i = 0; i < _rowsListView.Items.Count; i++) {
                        // In IFC mode a row is selected exactly when its FlowCell is greater than
                        // 0, and every other row is cleared.
                        if (((RowData)_rowsListView.Items[i].Tag).FlowCell > 0) {
                            _rowsListView.Items[i].Checked = true;
						} else {
							_rowsListView.Items[i].Checked = false;
						}
					}
					_rowsListEnabled = false;
					_rowsListView.ForeColor = SystemColors.GrayText;
				} else if (_readTypeRowsDuringRun.Checked) {
					// During run locks the list but leaves its current checks as they are. It also
					// forces the normalized format and disables that choice, and the other modes
					// enable it again.
					_rowsListEnabled = false;
					_rowsListView.ForeColor = SystemColors.GrayText;
					
					_readNormalizedDipsRadioButton.Checked = true;
					_readingFormatGroupBox.Enabled = false;
					
				}
			} catch (Exception ex) {
				ExceptionMessage.Show(ex);
			}
		}
		
		private void _renameButton_Click(object sender, EventArgs e)
		{
            // The dialog receives the shared selections object. After OK, the three button
            // captions are read back from it, so the renamed entries show at once and are
            // persisted by the next Save.
            RenameUserDefinedDialog dialog = new RenameUserDefinedDialog(_userDefinedRowSelections);
            
            if (dialog.ShowDialog()== DialogResult.OK){
                 _readTypeSelectedRows1.Text = _userDefinedRowSelections.Items[0].Name;
                _readTypeSelectedRows2.Text = _userDefinedRowSelections.Items[1].Name;
                _readTypeSelectedRows3.Text = _userDefinedRowSelections.Items[2].Name;
            }
        }
	}
}
