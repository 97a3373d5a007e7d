/*
 * Plots instrument status values live against elapsed time. ShowStatusPlot opens the form without
 * blocking, and InitializePlot copies each item, gives it a chart series, connects an
 * InstrumentLink and starts one status command naming every item. Each output line of the form
 * name=value updates its item and adds a point. Items with no recent point get their last value
 * repeated, so their curves keep reaching the current time. Closing the form kills the command,
 * unhooks the events and disposes the link.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Windows.Threading;

using System.Windows.Forms.DataVisualization.Charting;
using Solrato.InstrumentCommunication;
using Solrato.InstrumentCommunication.EventArgs;


namespace Solrato.InstrumentTerminal.Plot
{
	public class StatusPlotForm : Form
	{
		InstrumentLink _link;
		/// <summary>
		/// This is the interval passed to the status command, and it also sets the stale threshold.
		/// </summary>
		int _usedDeltaTime;

		/// <summary>
		/// Names are matched ignoring case, so output names find their item regardless of case.
		/// </summary>
		Dictionary<string, StatusItem> _statusItems = new Dictionary<string, StatusItem>( StringComparer.InvariantCultureIgnoreCase );
		/// <summary>
		/// The timer starts when the command is issued, and its elapsed time gives the x value of
		/// every point.
		/// </summary>
		Stopwatch _timer = new Stopwatch();
		
		/// <summary>
		/// Items are kept oldest update first, because AddUpdate moves each updated item to the
		/// end; the stale scan in _link_Output relies on this order.
		/// </summary>
		LinkedList<StatusItem> _recentUpdates = new LinkedList<StatusItem>();

		public static void ShowStatusPlot( Form parent, InstrumentAddress useAddress, IList<StatusItem> plotItemList, int useDeltaTime )
		{
			StatusPlotForm form = new StatusPlotForm
			{ 
				Icon = parent.Icon,
				ShowInTaskbar = true
			};

			// Create Plot
			form.InitializePlot( plotItemList, useAddress, useDeltaTime );
			form.Show();
		}

		public StatusPlotForm()
		{
			InitializeComponent();
		}
		
		void UpdateUI()
		{
			// Stop is enabled only while the link reports itself busy.
			bool busy = _link.IsBusy;

			_stopButton.Enabled = busy;
		}

		void InitializePlot( IList<StatusItem> plotItemList, InstrumentAddress useAddress, int useDeltaTime )
		{
			_usedDeltaTime = useDeltaTime;
			_statusItems.Clear();
			_chart.Series.Clear();

			StringBuilder sb = new StringBuilder();
			// Copying leaves the caller's items untouched. Add throws if two names are equal when
			// case is ignored.
			foreach ( StatusItem item in plotItemList )
			{
				// Make a copy
				StatusItem itemCopy = item.Clone();
				
				//Add item to dictionary
				_statusItems.Add( item.Name, itemCopy );

				// Setup the chart
				itemCopy.Series = _chart.Series.Add( item.Name );
				itemCopy.Series.Name = item.Name;
				itemCopy.Series.IsXValueIndexed = false;
				itemCopy.Series.ChartType = SeriesChartType.FastLine;
				
				// Build query string
				sb.Append( itemCopy.Name );
				// For items A and B with a delta of 2, the command becomes "status -d2 A B ".
				sb.Append( " " );

				// Add to recent updates list
				_recentUpdates.AddLast( itemCopy );
			}

			//	Allow Zooming
			_chart.ChartAreas[0].AxisX.ScaleView.Zoomable = true;
			_chart.ChartAreas[0].AxisY.ScaleView.Zoomable = true;

			// Open communication
            _link = new InstrumentLink( Dispatcher.CurrentDispatcher, false );
			_link.Output += new OutputEventHandler( _link_Output );
			_link.Ready += new ReadyEventHandler( _link_Ready );
			_link.Connect( useAddress );

			// Start Timer
			_timer.Start();

			// Start Command
			_link.StartCommand( string.Format( CultureInfo.InvariantCulture, "status -d{0} {1}", useDeltaTime, sb.ToString() ) );

			_chart.ZoomUpdate += _chart_ZoomUpdate;

			UpdateUI();
		}

		private void _chart_ZoomUpdate( object sender, bool zoomed )
		{
			_unzoomButtom.Enabled = zoomed;
		}

		void _link_Ready( object sender, ReadyEventArgs e )
		{
			UpdateUI();
			// A lost connection or an aborted command ends without a message; any other exit code
			// is shown.
			if ( e.IsConnectionLost || e.ExitCode.IsAborted)
            {
                return;
            }

            MessageBox.Show( this, "Status plot terminated: " + e.ExitCode.ToString() );
		}

		void AddUpdate( StatusItem status )
		{
			status.UpdateTime = DateTime.Now;
			// This is integer division of milliseconds, so 2500 ms plots at x = 2.
			status.Series.Points.AddXY( _timer.ElapsedMilliseconds / 1000, status.Value );

			// Move to end of list
			_recentUpdates.Remove( status );
			_recentUpdates.AddLast( status );
		}

		void _link_Output( object sender, OutputEventArgs e )
		{
			try
			{
				// The split is at the first '=' only. A line whose name matches no item still
				// triggers the stale scan below.
				string[] split = e.Text.Split( new char[] { '=' }, 2 );
				if ( _statusItems.TryGetValue( split[0], out StatusItem status ) )
				{
					status.Value = status.ToValue( split[1] );
					AddUpdate( status );
				}

				// 1) Decide which items are old
				int last = _recentUpdates.Count;
				for ( int i = 0; i < last; ++i )
				{
					StatusItem current = _recentUpdates.First.Value;
					// An item is stale after Math.Max(10, delta*3) seconds without an update: a
					// delta of 2 gives 10 s and a delta of 5 gives 15 s. The first recent item
					// ends the scan, because every item after it is newer.
					if ( DateTime.Now.Subtract( current.UpdateTime ).TotalSeconds < Math.Max( 10, _usedDeltaTime * 3 ) )
					{
						// Do not update items we recently updated
						break;
					}

					// remove from list
					_recentUpdates.RemoveFirst();

					// Add update
					AddUpdate( current );
				}
			}
			catch ( Exception ex )
			{
				// Any failure while handling output stops the command and shows the error message.
				_link.KillCommand();
				MessageBox.Show( this, ex.Message );
			}
		}

		private void _stopButton_Click(object sender, EventArgs e)
		{
			try
			{
				_link.KillCommand();
				UpdateUI();
			}
			catch ( Exception ex )
			{
				MessageBox.Show( this, ex.Message );
			}
		}

		private void _showButton_Click(object sender, EventArgs e)
		{
			try
			{
				_chart.ShowShowCurvesDialog( this );
			}
			catch ( Exception ex )
			{
				MessageBox.Show( this, ex.Message );
			}
		}

		private void _openInExcelButton_Click(object sender, EventArgs e)
		{
			try
			{
				_chart.ExportToExcel( this );
			}
			catch ( Exception ex )
			{
				MessageBox.Show( this, ex.Message );
			}
		}

		private void _unzoomButtom_Click(object sender, EventArgs e)
		{
			try
			{
				_chart.UnZoom( false );
			}
			catch ( Exception ex )
			{
				MessageBox.Show( this, ex.Message );
			}
		}

		private void _legendCheckBox_CheckedChanged( object sender, EventArgs e )
		{
			_chart.ShowLegend = _legendCheckBox.Checked;
		}

		/// <summary>
		/// Unhooking here means no further output or ready event reaches the form; the link itself
		/// is disposed in FormClosed.
		/// </summary>
		private void StatusPlotForm_FormClosing( object sender, FormClosingEventArgs e )
		{
			try
			{
				_link.KillCommand();
				_link.Output -= new OutputEventHandler( _link_Output );
				_link.Ready -= new ReadyEventHandler( _link_Ready );
			}
			catch ( Exception ex )
			{
				MessageBox.Show( this, ex.Message );
			}
		}

		private void StatusPlotForm_FormClosed( object sender, FormClosedEventArgs e )
		{
			try
			{
				_link.Dispose();
			}
			catch ( Exception ex )
			{
				MessageBox.Show( this, ex.Message );
			}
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
			_stopButton = new Button();
			_showButton = new Button();
			_openInExcelButton = new Button();
			_unzoomButtom = new Button();
			_chart = new ChartControl();
			_legendCheckBox = new CheckBox();
			SuspendLayout();
			// 
			// _stopButton
			// 
			_stopButton.Location = new Point( 192, 8 );
			_stopButton.Margin = new Padding( 2, 2, 2, 2 );
			_stopButton.Name = "_stopButton";
			_stopButton.Size = new Size( 88, 23 );
			_stopButton.TabIndex = 3;
			_stopButton.Text = "Stop";
			_stopButton.UseVisualStyleBackColor = true;
			_stopButton.Click += _stopButton_Click;
			// 
			// _showButton
			// 
			_showButton.Location = new Point( 8, 8 );
			_showButton.Margin = new Padding( 2, 2, 2, 2 );
			_showButton.Name = "_showButton";
			_showButton.Size = new Size( 88, 23 );
			_showButton.TabIndex = 1;
			_showButton.Text = "&Show Curves...";
			_showButton.UseVisualStyleBackColor = true;
			_showButton.Click += _showButton_Click;
			// 
			// _openInExcelButton
			// 
			_openInExcelButton.Location = new Point( 100, 8 );
			_openInExcelButton.Margin = new Padding( 2, 2, 2, 2 );
			_openInExcelButton.Name = "_openInExcelButton";
			_openInExcelButton.Size = new Size( 88, 23 );
			_openInExcelButton.TabIndex = 2;
			_openInExcelButton.Text = "&Open In Excel";
			_openInExcelButton.UseVisualStyleBackColor = true;
			_openInExcelButton.Click += _openInExcelButton_Click;
			// 
			// _unzoomButtom
			// 
			_unzoomButtom.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			_unzoomButtom.Enabled = false;
			_unzoomButtom.Location = new Point( 703, 8 );
			_unzoomButtom.Margin = new Padding( 2, 2, 2, 2 );
			_unzoomButtom.Name = "_unzoomButtom";
			_unzoomButtom.Size = new Size( 88, 23 );
			_unzoomButtom.TabIndex = 4;
			_unzoomButtom.Text = "&Unzoom";
			_unzoomButtom.UseVisualStyleBackColor = true;
			_unzoomButtom.Click += _unzoomButtom_Click;
			// 
			// _chart
			// 
			_chart.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			_chart.Location = new Point( 8, 35 );
			_chart.Margin = new Padding( 1, 1, 1, 1 );
			_chart.Name = "_chart";
			_chart.Size = new Size( 783, 387 );
			_chart.TabIndex = 0;
			_chart.XAxisLabel = "Time (s)";
			_chart.YAxisLabel = "";
			// 
			// _legendCheckBox
			// 
			_legendCheckBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			_legendCheckBox.AutoSize = true;
			_legendCheckBox.Checked = true;
			_legendCheckBox.CheckState = CheckState.Checked;
			_legendCheckBox.Location = new Point( 636, 12 );
			_legendCheckBox.Name = "_legendCheckBox";
			_legendCheckBox.Size = new Size( 62, 17 );
			_legendCheckBox.TabIndex = 6;
			_legendCheckBox.Text = "Legend";
			_legendCheckBox.UseVisualStyleBackColor = true;
			_legendCheckBox.CheckedChanged += _legendCheckBox_CheckedChanged;
			// 
			// StatusPlotForm
			// 
			AutoScaleDimensions = new SizeF( 6F, 13F );
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size( 799, 430 );
			Controls.Add( _legendCheckBox );
			Controls.Add( _unzoomButtom );
			Controls.Add( _openInExcelButton );
			Controls.Add( _showButton );
			Controls.Add( _chart );
			Controls.Add( _stopButton );
			Margin = new Padding( 2, 2, 2, 2 );
			Name = "StatusPlotForm";
			StartPosition = FormStartPosition.CenterParent;
			Text = "Status Plot";
			FormClosing += StatusPlotForm_FormClosing;
			FormClosed += StatusPlotForm_FormClosed;
			ResumeLayout( false );
			PerformLayout();
		}

		#endregion

		private Button _stopButton;
		private ChartControl _chart;
		private Button _showButton;
		private Button _openInExcelButton;
		private Button _unzoomButtom;
		private CheckBox _legendCheckBox;
	}
}
