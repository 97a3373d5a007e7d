using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Solrato.InstrumentTerminal.Properties;

namespace Solrato.InstrumentTerminal.ConfigCompare
{
	public partial class ConfigCompareResultDialogBox : Form
	{
		/// <summary>
		/// Holds the two files being compared. It is replaced whenever a new file is opened for
		/// either side, so read the files through it rather than caching them.
		/// </summary>
		ConfigComparison _comparison;

		/// <summary>
		/// TopIndex of the left list after the last sync. When the two lists disagree, a left
		/// TopIndex that still matches this value means the right list is the one that scrolled.
		/// </summary>
		int _lastLeftTopIndex;
		/// <summary>
		/// Set while one list's selection is being changed from code, so the other list's
		/// SelectedIndexChanged handler does not echo the change back.
		/// </summary>
		bool _updatingFromCode;


		public ConfigCompareResultDialogBox()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Both lists always receive the same number of lines from Compare, so row N on the left
		/// lines up with row N on the right. Selection and scroll syncing rely on this.
		/// </summary>
		private void CompareAndPopulate()
		{
			List<ComparedLine> leftList;
			List<ComparedLine> rightList;
			_comparison.Compare(out leftList, out rightList);

			// Populate the list boxes
			_leftListBox.Items.Clear();
			_rightListBox.Items.Clear();
			foreach (ComparedLine line in leftList)
			{
				_leftListBox.Items.Add(line);
			}
			foreach (ComparedLine line in rightList)
			{
				_rightListBox.Items.Add(line);
			}

			// Populate the labels
			_leftLabel.Text = _comparison.LeftFile.Title;
			_rightLabel.Text = _comparison.RightFile.Title;
		}

		public ConfigCompareResultDialogBox(ConfigComparison comparison)
			: this()
		{
			_comparison = comparison;

			// The comparison must be populated before the item height is set, because items are
			// drawn with OwnerDrawFixed.
			CompareAndPopulate();

			// OwnerDrawFixed uses ItemHeight and does not raise MeasureItem for each item, so the
			// height is set here directly.
			_leftListBox.ItemHeight = CalculateListItemHeight(_leftListBox);
			_rightListBox.ItemHeight = CalculateListItemHeight(_rightListBox);

			// Hide the edit and open buttons if we are editing the current instrument configuration
			if (string.IsNullOrWhiteSpace(_comparison.LeftFile.FileName))
			{
				_openLeftButton.Visible = false;
				_editLeftButton.Visible = false;
			}
		}

		private void _leftListBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_updatingFromCode)
				return;

			try
			{
				_updatingFromCode = true;
				// The scroll is synced before the selection is mirrored. Setting SelectedIndex on
				// the other list can scroll it, and the next sync or timer tick then copies that
				// scroll back.
				SyncListBoxScroll();
				// Clearing first matters under MultiExtended. Assigning SelectedIndex adds to the
				// current selection rather than replacing it.
				_rightListBox.SelectedItems.Clear();
				_rightListBox.SelectedIndex = _leftListBox.SelectedIndex;
			}
			catch (Exception)
			{
			}
			finally
			{
				_updatingFromCode = false;
			}
		}

		private void _rightListBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_updatingFromCode)
				return;

			try
			{
				_updatingFromCode = true;
				SyncListBoxScroll();
				_leftListBox.SelectedItems.Clear();
				_leftListBox.SelectedIndex = _rightListBox.SelectedIndex;
			}
			catch (Exception)
			{
			}
			finally
			{
				_updatingFromCode = false;
			}
		}

		/// <summary>
		/// ListBox has no Scroll event, so the timer polls TopIndex to catch scrolling done with
		/// the wheel or scrollbar.
		/// </summary>
		private void timer_Tick(object sender, EventArgs e)
		{
			SyncListBoxScroll();
		}

		private void SyncListBoxScroll()
		{
			if (_leftListBox.TopIndex != _rightListBox.TopIndex)
			{
				// Figure out which listbox just got scrolled and test. Don't want to set
				// the scroll twice as it'll trigger the Scroll event forever.
				if (_leftListBox.TopIndex != _lastLeftTopIndex)
				{
					_rightListBox.TopIndex = _leftListBox.TopIndex;
				}
				else
				{
					_leftListBox.TopIndex = _rightListBox.TopIndex;
				}
				// This is recorded after syncing, so both lists now share this TopIndex and the
				// next tick sees no change.
				_lastLeftTopIndex = _leftListBox.TopIndex;
			}
		}

		private void OnMeasureItem(object sender, MeasureItemEventArgs e)
		{
			ListBox thisList = (ListBox)sender;
			e.ItemHeight = CalculateListItemHeight(thisList);
		}

		private int CalculateListItemHeight(ListBox theList)
		{
			using (var gfx = this.CreateGraphics())
			{
				SizeF measure = gfx.MeasureString("XX", theList.Font);
				// This adds 20% spacing to the text height. For example, a 13px-high string gives
				// an item height of 15.
				return (int)(measure.Height * 1.2);
			}
		}

		private void OnDrawItem(object sender, DrawItemEventArgs e)
		{
			ListBox thisList = (ListBox)sender;
			ComparedLine line = null;

			// It is possible the index is invalid - if the size of the control is larger than one
			// item fills. if so, the paint gets weird so don't paint anything (besides the background)
			if (e.Index != -1)
			{
				line = (ComparedLine)thisList.Items[e.Index];
			}

			// Where possible, our paint colors will be based on system colors. This lets us
			// adapt to the colors/theme the user is using
			Brush backBrush = SystemBrushes.Window;
			Brush foreBrush = SystemBrushes.WindowText;

			// If the line is selected, ignore the conditional coloring below and use only system colors
			bool isSelected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
			if (isSelected)
			{
				backBrush = SystemBrushes.Highlight;
				foreBrush = SystemBrushes.HighlightText;
			}

			// Only lines that differ get highlight colors. Gold marks a value that differs with
			// both sides present, and Bisque marks a line where one side is missing.
			if (line != null && line.IsDifferent != IsDifferent.AreEqual)
			{
				if (isSelected)
				{
					// For this we'll just use a red foreground on the Highlighted background
					foreBrush = Brushes.Red;
				}
				else
				{
					foreBrush = Brushes.Black;
					if (line.IsDifferent == IsDifferent.AreDifferentBothExist)
					{
						backBrush = Brushes.Gold;
					}
					else
					{
						backBrush = Brushes.Bisque;
					}
				}
			}

			// Fill the background first
			e.Graphics.FillRectangle(backBrush, e.Bounds);

			// Add the text, if there is any
			if (line != null)
			{
				StringFormat drawFormat = new StringFormat(StringFormatFlags.NoWrap);
				drawFormat.LineAlignment = StringAlignment.Center;
				e.Graphics.DrawString(line.Text, thisList.Font, foreBrush, e.Bounds, drawFormat);
			}

			// If Focus is on the item, draw the Focus Rectangle around the item.
			if ((e.State & DrawItemState.Focus) == DrawItemState.Focus)
			{
				ControlPaint.DrawFocusRectangle(e.Graphics, e.Bounds);
			}
		}

		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			// Support CTRL-C to copy data to the clipboard. Windows standard controls support
			// this but we've done a full paint implementation - so I need to code this in.
			try
			{
				if ((e.Modifiers & Keys.Control) == Keys.Control && e.KeyCode == Keys.C)
				{
					// This stops the key from being processed any further once the copy has been
					// handled here.
					e.SuppressKeyPress = true;
					ListBox theListBox = (ListBox)sender;

					StringBuilder sb = new StringBuilder();
					foreach (ComparedLine line in theListBox.SelectedItems)
					{
						sb.AppendLine(line.ToString());
					}
					// Nothing is written to the clipboard when no lines are selected.
					if (sb.Length > 0)
					{
						Clipboard.SetText(sb.ToString());
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.ToString());
			}
		}


		private void _refreshButton_Click(object sender, EventArgs e)
		{
			try
			{
				_comparison.LeftFile.Refresh();
				_comparison.RightFile.Refresh();
				CompareAndPopulate();
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.ToString());
			}
		}

		private void _leftPanel_Paint(object sender, PaintEventArgs e)
		{
		}

		private bool OpenFileInNotepad(string fileName)
		{
			try
			{
				Utilities.StartNotepad(null, fileName);
				return true;
			}
			catch
			{
				return false;
			}
		}

		private void OnEditFile(object sender, EventArgs e)
		{
			try
			{
				string fileName = sender == _editLeftButton ? _comparison.LeftFile.FileName : _comparison.RightFile.FileName;
				OpenFileInNotepad(fileName);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.ToString());
			}
		}

		private void OnOpenFileButton(object sender, EventArgs e)
		{
			try
			{
				bool isLeft = sender == _openLeftButton;
				string leftOrRight = isLeft ? "Left" : "Right";

				OpenFileDialog ofd = new OpenFileDialog();
				if (!string.IsNullOrWhiteSpace(Settings.Default.ConfigFileDirectory))
				{
					ofd.InitialDirectory = Settings.Default.ConfigFileDirectory;
				}
				ofd.AddExtension = true;
				ofd.CheckFileExists = true;
				ofd.DefaultExt = @"ini";
				ofd.Filter = "Config files(*.ini)|*.ini|All files(*.*)|*.*";
				ofd.Title = string.Format("Open {0} Configuration File", leftOrRight);

				if (ofd.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}

				// The folder is remembered only after a file has been chosen, so a cancelled
				// dialog leaves the setting unchanged.
				Settings.Default.ConfigFileDirectory = Path.GetDirectoryName(ofd.FileName);
				Settings.Default.Save();

				ConfigFile fileToCompare = new ConfigFile();
				fileToCompare.SetIgnoreSpaces(_ignoreSpacesCheckbox.Checked);
				fileToCompare.SetIgnoreValueCase(_ignoreValueCaseCheckbox.Checked);
				fileToCompare.Load(ofd.FileName);

				if (isLeft)
				{
					// A new comparison is built with the side that was not reopened kept as-is.
					// The checkbox options are applied to the newly loaded file before it is read.
					_comparison = new ConfigComparison(fileToCompare, _comparison.RightFile);
				}
				else
				{
					_comparison = new ConfigComparison(_comparison.LeftFile, fileToCompare);
				}
					

				CompareAndPopulate();
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.ToString());
			}
		}

		private void _ignoreSpacesCheckbox_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				if (_ignoreSpacesCheckbox.Checked)
				{
					// Both files get the same option so that the normalized values stay
					// comparable.
					_comparison.LeftFile.SetIgnoreSpaces(true);
					_comparison.RightFile.SetIgnoreSpaces(true);
				}
				else
				{
					_comparison.LeftFile.SetIgnoreSpaces(false);
					_comparison.RightFile.SetIgnoreSpaces(false);
				}

				// When changing this option, we need to reload the file to cause it to
				// have the new formatting.
				_comparison.LeftFile.Refresh();
				_comparison.RightFile.Refresh();

				CompareAndPopulate();
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.ToString());
			}
		}

		private void _ignoreValueCaseCheckbox_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				if (_ignoreValueCaseCheckbox.Checked)
				{
					_comparison.LeftFile.SetIgnoreValueCase(true);
					_comparison.RightFile.SetIgnoreValueCase(true);
				}
				else
				{
					_comparison.LeftFile.SetIgnoreValueCase(false);
					_comparison.RightFile.SetIgnoreValueCase(false);
				}

				// When changing this option, we need to reload the file to cause it to
				// have the new formatting.
				_comparison.LeftFile.Refresh();
				_comparison.RightFile.Refresh();

				CompareAndPopulate();
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.ToString());
			}
		}
	}
}
