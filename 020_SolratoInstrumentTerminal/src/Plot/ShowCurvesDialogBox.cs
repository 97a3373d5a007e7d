/*
 * Lets the user choose which chart series are enabled, using a checked list with one entry per
 * series in collection order. The series constructor fills the list from each series' Enabled
 * flag. OK copies the check states back by index, while Select All and Clear All change only the
 * checks.
 */
using System;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using System.Windows.Forms.DataVisualization.Charting;


namespace Solrato.InstrumentTerminal.Plot
{
	public class ShowCurvesDialogBox : Form
	{
		SeriesCollection _series;

		public ShowCurvesDialogBox()
		{
			InitializeComponent();	
		}

		/// <summary>
		/// Chains to the parameterless constructor so that _list exists before items are added to
		/// it.
		/// </summary>
		public ShowCurvesDialogBox( SeriesCollection series ) :this()
		{
			_series = series;
			
			foreach ( Series currentSeries in series )
			{
				_list.Items.Add( currentSeries.Name, currentSeries.Enabled );
			}
		}


		private void _cancelButton_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private void _okButton_Click(object sender, EventArgs e)
		{
			// With nothing checked, the message is shown and no series' Enabled flag is changed.
			if ( _list.CheckedItems.Count <= 0 )
			{
				MessageBox.Show( this, "At least one curve must be selected", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk );
					
				return;
			}

			// List index i pairs with _series[i] because the list was filled from the same
			// collection in the same order; changing the collection while the dialog is open
			// breaks this pairing.
			for ( int i = 0 ; i < _list.Items.Count ; ++i )
			{
				_series[i].Enabled = _list.GetItemCheckState( i ) == CheckState.Checked;
			}
					
			DialogResult = DialogResult.OK;
		}

		private void _selectAllButton_Click(object sender, EventArgs e)
		{
			for ( int i = 0 ; i < _list.Items.Count ; ++i )
			{
				_list.SetItemCheckState( i, CheckState.Checked );
			}
		}

		private void _clearAllButton_Click(object sender, EventArgs e)
		{
			for ( int i = 0 ; i < _list.Items.Count ; ++i )
			{
				_list.SetItemCheckState( i, CheckState.Unchecked );
			}
		}

		private void ShowCurvesDialogBox_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Drops the reference to the caller's collection once the dialog has closed.
			_series = null;
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			_list = new CheckedListBox();
			_okButton = new Button();
			_cancelButton = new Button();
			_clearAllButton = new Button();
			_selectAllButton = new Button();
			SuspendLayout();
			// 
			// _list
			// 
			_list.CheckOnClick = true;
			_list.FormattingEnabled = true;
			_list.Location = new Point( 28, 21 );
			_list.Name = "_list";
			_list.Size = new Size( 402, 298 );
			_list.TabIndex = 0;
			// 
			// _okButton
			// 
			_okButton.DialogResult = DialogResult.OK;
			_okButton.Location = new Point( 451, 21 );
			_okButton.Name = "_okButton";
			_okButton.Size = new Size( 130, 36 );
			_okButton.TabIndex = 1;
			_okButton.Text = "OK";
			_okButton.UseVisualStyleBackColor = true;
			_okButton.Click += _okButton_Click;
			// 
			// _cancelButton
			// 
			_cancelButton.DialogResult = DialogResult.Cancel;
			_cancelButton.Location = new Point( 451, 63 );
			_cancelButton.Name = "_cancelButton";
			_cancelButton.Size = new Size( 130, 36 );
			_cancelButton.TabIndex = 2;
			_cancelButton.Text = "Cancel";
			_cancelButton.UseVisualStyleBackColor = true;
			_cancelButton.Click += _cancelButton_Click;
			// 
			// _clearAllButton
			// 
			_clearAllButton.Location = new Point( 451, 170 );
			_clearAllButton.Name = "_clearAllButton";
			_clearAllButton.Size = new Size( 130, 36 );
			_clearAllButton.TabIndex = 4;
			_clearAllButton.Text = "&Clear All";
			_clearAllButton.UseVisualStyleBackColor = true;
			_clearAllButton.Click += _clearAllButton_Click;
			// 
			// _selectAllButton
			// 
			_selectAllButton.Location = new Point( 451, 128 );
			_selectAllButton.Name = "_selectAllButton";
			_selectAllButton.Size = new Size( 130, 36 );
			_selectAllButton.TabIndex = 3;
			_selectAllButton.Text = "&Select All";
			_selectAllButton.UseVisualStyleBackColor = true;
			_selectAllButton.Click += _selectAllButton_Click;
			// 
			// ShowCurvesDialogBox
			// 
			AcceptButton = _okButton;
			AutoScaleDimensions = new SizeF( 9F, 20F );
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = _cancelButton;
			ClientSize = new Size( 593, 339 );
			Controls.Add( _selectAllButton );
			Controls.Add( _clearAllButton );
			Controls.Add( _cancelButton );
			Controls.Add( _okButton );
			Controls.Add( _list );
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "ShowCurvesDialogBox";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Show Curves";
			FormClosed += ShowCurvesDialogBox_FormClosed;
			ResumeLayout( false );
		}

		#endregion

		private CheckedListBox _list;
		private Button _okButton;
		private Button _cancelButton;
		private Button _clearAllButton;
		private Button _selectAllButton;
	}
}
