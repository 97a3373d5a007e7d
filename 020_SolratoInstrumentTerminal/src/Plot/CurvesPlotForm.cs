/*
 * Opens a window that runs curve commands on an instrument through an InstrumentLink and plots the
 * text lines it streams back as chart series. InitializePlot connects and starts the command.
 * _link_Output then routes each output line: begin packets create a series, lines starting with R
 * become whole dips via AddDip, and other lines are appended by packet id to a curve in
 * _curveLookup. The first exception stops the command and shows one message; further messages stay
 * off until _link_Ready runs. Closing kills the command and detaches the handlers, and FormClosed
 * then disposes the link.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Solrato.InstrumentCommunication;
using Solrato.InstrumentCommunication.EventArgs;
using System.Drawing;
using System.Xml.Serialization;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Threading;

namespace Solrato.InstrumentTerminal.Plot
{
	public partial class CurvesPlotForm : Form
	{
		/// <summary>
		/// The form is shown modelessly and creates and disposes its own link, so nothing is
		/// returned; the parent's icon is reused.
		/// </summary>
		public static void ShowCurvePlot (Form parent, InstrumentAddress useAddress, string curveCommands)
		{
			CurvesPlotForm form = new CurvesPlotForm ();
			form.Icon = parent.Icon;
			form.ShowInTaskbar = true;
			form.InitializePlot (curveCommands, useAddress);
			form.Show ();
		}

		public CurvesPlotForm ()
		{
			InitializeComponent ();
		}

		private void UpdateUI ()
		{
			bool busy = _link.IsBusy;
			_stopButton.Enabled = busy;
		}

		/// <summary>
		/// Must run before any other member here, since they all use _link or _curveLookup, which
		/// are created only in this method.
		/// </summary>
		private void InitializePlot (string curveCommands, InstrumentAddress useAddress)
		{
			_chart.Series.Clear ();
			_curveLookup = new Dictionary<int, CurveItem> ();
			_chart.ChartAreas [0].AxisX.ScaleView.Zoomable = true;
			_chart.ChartAreas [0].AxisY.ScaleView.Zoomable = true;

			_link = new InstrumentLink (Dispatcher.CurrentDispatcher, false);
			_link.Output += new OutputEventHandler (_link_Output);
			_link.Ready += new ReadyEventHandler (_link_Ready);
			_link.Connect (useAddress);
			_link.StartCommand (curveCommands);
			_chart.ZoomUpdate += new EventHandler<bool> (_chart_ZoomUpdate);
			UpdateUI ();
		}

		/// <summary>
		/// Cleared by the first exception in _link_Output and while closing, so later output only
		/// kills the command instead of raising more message boxes; _link_Ready sets it back to
		/// true.
		/// </summary>
		private bool _link_OutputExceptionEnabled = true;
		private InstrumentLink _link;
		/// <summary>
		/// Names already given to curves, compared case-insensitively, which UpdateToUniqueName
		/// consults and updates so series names do not clash.
		/// </summary>
		private Dictionary<string,string> _usedNames = new Dictionary<string, string> (StringComparer.OrdinalIgnoreCase);
		private Dictionary<int, CurveItem> _curveLookup;
		/// <summary>
		/// Incremented once per dip, so each synthesized begin packet in AddDip gets a different
		/// number.
		/// </summary>
		private int _fakeDipId = 0;

		private void _chart_ZoomUpdate (object sender, bool zoomed)
		{
			_unzoomButtom.Enabled = zoomed;
		}

		/// <summary>
		/// Plots one complete dip line of the form name=values. The text before the first '=' is
		/// wrapped as a synthesized begin packet, and the space-separated integers after it become
		/// points at x = 1, 2, 3 and so on: "R1=10 20" plots (1,10) and (2,20). A line without '='
		/// or with a non-integer value throws, and _link_Output catches it. The axes are then
		/// relabelled and the legend is hidden.
		/// </summary>
		private void AddDip (string packet)
		{
			_chart.EnableRealTimeUpdates (false);
			_chart.SuspendUpdates ();

			String [] parts = packet.Split ("=".ToCharArray (), 2);
			CurveItem c = CurveItem.ParseBeginPacket (String.Format (System.Globalization.CultureInfo.InvariantCulture, "B{0};{1}", _fakeDipId++, parts [0]));
			c.UpdateToUniqueName (_usedNames);
			_curveLookup.Add (c.PacketId, c);
			c.Series = _chart.Series.Add (c.Name);
			c.Series.Name = c.Name;
			c.Series.IsXValueIndexed = false;
			c.Series.ChartType = SeriesChartType.FastLine;
			parts = parts [1].Split (" ".ToCharArray (), StringSplitOptions.RemoveEmptyEntries);
			int x = 0;
			foreach (string part in parts) {
				x++;
				int value = int.Parse (part, System.Globalization.NumberStyles.Integer, System.Globalization.NumberFormatInfo.InvariantInfo);
				c.Series.Points.AddXY (x, value);
			}
			_chart.XAxisLabel = "Pixels";
			_chart.YAxisLabel = "Reflectance";
			_chart.ShowLegend = false;
			_legendCheckBox.Checked = false;
			_chart.ResumeUpdates ();
		}

		private void _link_Output (object sender, OutputEventArgs e)
		{
			try {
				if (! _link_OutputExceptionEnabled) {
					_link.KillCommand ();
					return;
				}
				// Begin packets are tested first. Only the remaining lines starting with R, in any
				// case, are treated as dips, and any other line is data only if TryGetPacketId
				// accepts it.
				if (CurveItem.IsBeginPacket (e.Text)) {

					CurveItem c = CurveItem.ParseBeginPacket (e.Text);
					c.UpdateToUniqueName (_usedNames);
					_curveLookup.Add (c.PacketId, c);
					c.Series = _chart.Series.Add (c.Name);
					c.Series.Name = c.Name;
					c.Series.IsXValueIndexed = false;
					c.Series.ChartType = SeriesChartType.FastLine;
				} else if (e.Text.StartsWith ("R", StringComparison.OrdinalIgnoreCase)) {
					AddDip (e.Text);
				} else {
					int packetid;
					string data;
					if (CurveItem.TryGetPacketId (e.Text, out packetid, out data)) {
						// Throws if no begin packet with this id has been seen; the catch below
						// then stops the command.
						_curveLookup [packetid].AppendDataPacket (data);
					}
				}
			} catch (Exception ex) {
				if (_link_OutputExceptionEnabled) { // Avoid multiple messages
					_link_OutputExceptionEnabled = false;
					_link.KillCommand ();
					MessageBox.Show (this, ex.ToString ());
				}
			}
		}

		private void _link_Ready (object sender, ReadyEventArgs e)
		{
			UpdateUI ();
			_chart.EnableRealTimeUpdates (false);
			_link_OutputExceptionEnabled = true; // Output exception dialogs can be enabled again
			// Only a plain error exit is reported; aborted commands and lost connections end
			// without a message.
			if (!e.IsConnectionLost && !e.ExitCode.IsAborted && e.ExitCode.IsError) {
				MessageBox.Show (this, "Sensorgram / Curve plot terminated: " + e.ExitCode.ToString ());
			}
		}

		private void _stopButton_Click (object sender, EventArgs e)
		{
			try {
				_link.KillCommand ();
				UpdateUI ();
			} catch (Exception ex) {
				MessageBox.Show (this, ex.Message);
			}
		}

		private void _showButton_Click (object sender, EventArgs e)
		{
			try {
				_chart.ShowShowCurvesDialog (this);
			} catch (Exception ex) {
				MessageBox.Show (this, ex.Message);
			}
		}

		private void _openInExcelButton_Click (object sender, EventArgs e)
		{
			try {
				_chart.ExportToExcel (this, _curveLookup.Values);
			} catch (Exception ex) {
				MessageBox.Show (this, ex.Message);
			}
		}

		private void _unzoomButtom_Click (object sender, EventArgs e)
		{
			try {
				_chart.UnZoom (false);
			} catch (Exception ex) {
				MessageBox.Show (this, ex.Message);
			}
		}

		private void _legendCheckBox_CheckedChanged (object sender, EventArgs e)
		{
			_chart.ShowLegend = _legendCheckBox.Checked;
		}

		/// <summary>
		/// Stops the command and detaches both handlers so the form receives no further output or
		/// ready events; the link itself is disposed only in FormClosed.
		/// </summary>
		private void CurvesPlotForm_FormClosing (object sender, FormClosingEventArgs e)
		{
			try {
				_link.KillCommand ();
				_link.Output -= new OutputEventHandler (_link_Output);
				_link.Ready -= new ReadyEventHandler (_link_Ready);
				_link_OutputExceptionEnabled = false; // Stop dialog boxes while disconnecting
			} catch (Exception ex) {
				MessageBox.Show (this, ex.Message);
			}
		}

		private void CurvesPlotForm_FormClosed (object sender, FormClosedEventArgs e)
		{
			try {
				_link.Dispose ();
			} catch (Exception ex) {
				MessageBox.Show (this, ex.Message);
			}
		}
	}
}
