using System.Windows.Forms;
using Mimera.GALSATIX.Chart;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using System.Windows;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Drawing;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using Brushes = System.Windows.Media.Brushes;
namespace DipCheck
{
    public class ViewFromFileForm : System.Windows.Forms.Form
    {
        public void LoadFile(string filePath, string runName = "")
        {
            var fileInfo = new System.IO.FileInfo(filePath);
            if (string.Compare(fileInfo.Extension, ".DMP", true) == 0)
            {
                _filterGroupBox.Enabled = false;
                System.IO.StreamReader SR = fileInfo.OpenText();
                ReadDMPfile(SR.ReadToEnd());
                Text += " - " + filePath;
            }
            else
            {
                ReadFile(filePath);
                if (runName.Length > 0)
                {
                    Text = "Dips From Run - " + runName;
                    try
                    {
                        System.IO.File.Delete(filePath);
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                }
                else
                {
                    Text += " - " + filePath;
                }
            }
        }


        public ViewFromFileForm()
        {
            this._curveDictionaryWPF = new Dictionary<string, WpfXYcurve>();
            InitializeComponent();
            InitForm();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                this._chartWPF.Dispose();
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;

        internal virtual System.Windows.Forms.Integration.ElementHost _chartHost
        {
            get
            {
                return __chartHost;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __chartHost = value;
            }
        }

        private System.Windows.Forms.Integration.ElementHost __chartHost;

        private Mimera.GALSATIX.Chart.ChartControl _chartWPF
        {
            get
            {
                return __chartWPF;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]

            set
            {
                var value_DoubleClick = new System.Windows.Input.MouseButtonEventHandler(_chartWPF_DoubleClick);
                if (__chartWPF != null)
                {
                    __chartWPF.MouseDoubleClick -= value_DoubleClick;
                }
                __chartWPF = value;
                if (__chartWPF != null)
                {
                    __chartWPF.MouseDoubleClick += value_DoubleClick;
                }
            }
        }

        private Mimera.GALSATIX.Chart.ChartControl __chartWPF;

        internal virtual ComboBox _dipComboBox
        {
            get
            {
                return __dipComboBox;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var value_SelectedIndexChanged = new EventHandler(_dipComboBox_SelectedIndexChanged);
                if (__dipComboBox != null)
                {
                    __dipComboBox.SelectedIndexChanged -= value_SelectedIndexChanged;
                }

                __dipComboBox = value;
                if (__dipComboBox != null)
                {
                    __dipComboBox.SelectedIndexChanged += value_SelectedIndexChanged;
                }
            }
        }

        private ComboBox __dipComboBox;
        private Dictionary<string, WpfXYcurve> _curveDictionaryWPF;
        private XYCurve _currentCurveWPF;
        internal virtual Label _curveLabel
        {
            get
            {
                return __curveLabel;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __curveLabel = value;
            }
        }

        private Label __curveLabel;
        internal virtual GroupBox _filterGroupBox
        {
            get
            {
                return __filterGroupBox;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __filterGroupBox = value;
            }
        }

        private GroupBox __filterGroupBox;
        internal virtual CheckBox _normDipsCheckBox
        {
            get
            {
                return __normDipsCheckBox;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __normDipsCheckBox = value;
            }
        }

        private CheckBox __normDipsCheckBox;
        internal virtual CheckBox _rawDipsCheckBox
        {
            get
            {
                return __rawDipsCheckBox;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __rawDipsCheckBox = value;
            }
        }

        private CheckBox __rawDipsCheckBox;
        internal virtual Label Label1
        {
            get
            {
                return _Label1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Label1 = value;
            }
        }

        private Label _Label1;
        internal virtual Label Label2
        {
            get
            {
                return _Label2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Label2 = value;
            }
        }

        private Label _Label2;
        internal virtual TextBox _spotNumberTextBox
        {
            get
            {
                return __spotNumberTextBox;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __spotNumberTextBox = value;
            }
        }

        private TextBox __spotNumberTextBox;
        internal virtual TextBox _flowCellTextBox
        {
            get
            {
                return __flowCellTextBox;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __flowCellTextBox = value;
            }
        }

        private TextBox __flowCellTextBox;
        internal virtual Button _filterApplayButton
        {
            get
            {
                return __filterApplayButton;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var value_Click = new EventHandler(_filterApplayButton_Click);
                if (__filterApplayButton != null)
                {
                    __filterApplayButton.Click -= value_Click;
                }

                __filterApplayButton = value;
                if (__filterApplayButton != null)
                {
                    __filterApplayButton.Click += value_Click;
                }
            }
        }

        private Button __filterApplayButton;

        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewFromFileForm));
            this._dipComboBox = new ComboBox();
            this._curveLabel = new Label();
            this._filterGroupBox = new GroupBox();
            this._filterApplayButton = new Button();
            this._flowCellTextBox = new TextBox();
            this._spotNumberTextBox = new TextBox();
            this.Label2 = new Label();
            this.Label1 = new Label();
            this._rawDipsCheckBox = new CheckBox();
            this._normDipsCheckBox = new CheckBox();
            this._chartHost = new System.Windows.Forms.Integration.ElementHost();
            this._filterGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // _dipComboBox
            // 
            this._dipComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this._dipComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this._dipComboBox.Location = new Point(102, 12);
            this._dipComboBox.Name = "_dipComboBox";
            this._dipComboBox.Size = new Size(365, 28);
            this._dipComboBox.TabIndex = 1;
            // 
            // _curveLabel
            // 
            this._curveLabel.Location = new Point(26, 12);
            this._curveLabel.Name = "_curveLabel";
            this._curveLabel.Size = new Size(76, 33);
            this._curveLabel.TabIndex = 0;
            this._curveLabel.Text = "Curve";
            // 
            // _filterGroupBox
            // 
            this._filterGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this._filterGroupBox.Controls.Add(this._filterApplayButton);
            this._filterGroupBox.Controls.Add(this._flowCellTextBox);
            this._filterGroupBox.Controls.Add(this._spotNumberTextBox);
            this._filterGroupBox.Controls.Add(this.Label2);
            this._filterGroupBox.Controls.Add(this.Label1);
            this._filterGroupBox.Controls.Add(this._rawDipsCheckBox);
            this._filterGroupBox.Controls.Add(this._normDipsCheckBox);
            this._filterGroupBox.Location = new Point(492, 58);
            this._filterGroupBox.Name = "_filterGroupBox";
            this._filterGroupBox.Size = new Size(244, 293);
            this._filterGroupBox.TabIndex = 3;
            this._filterGroupBox.TabStop = false;
            this._filterGroupBox.Text = "Filter options";
            // 
            // _filterApplayButton
            // 
            this._filterApplayButton.Location = new Point(90, 234);
            this._filterApplayButton.Name = "_filterApplayButton";
            this._filterApplayButton.Size = new Size(120, 33);
            this._filterApplayButton.TabIndex = 6;
            this._filterApplayButton.Text = "Apply";
            // 
            // _flowCellTextBox
            // 
            this._flowCellTextBox.Location = new Point(154, 117);
            this._flowCellTextBox.Name = "_flowCellTextBox";
            this._flowCellTextBox.Size = new Size(51, 26);
            this._flowCellTextBox.TabIndex = 5;
            // 
            // _spotNumberTextBox
            // 
            this._spotNumberTextBox.Location = new Point(154, 164);
            this._spotNumberTextBox.Name = "_spotNumberTextBox";
            this._spotNumberTextBox.Size = new Size(51, 26);
            this._spotNumberTextBox.TabIndex = 4;
            // 
            // Label2
            // 
            this.Label2.Location = new Point(26, 117);
            this.Label2.Name = "Label2";
            this.Label2.Size = new Size(102, 35);
            this.Label2.TabIndex = 3;
            this.Label2.Text = "Flow cell:";
            // 
            // Label1
            // 
            this.Label1.Location = new Point(26, 164);
            this.Label1.Name = "Label1";
            this.Label1.Size = new Size(115, 33);
            this.Label1.TabIndex = 2;
            this.Label1.Text = "Spot number:";
            // 
            // _rawDipsCheckBox
            // 
            this._rawDipsCheckBox.Checked = true;
            this._rawDipsCheckBox.CheckState = CheckState.Checked;
            this._rawDipsCheckBox.Location = new Point(26, 70);
            this._rawDipsCheckBox.Name = "_rawDipsCheckBox";
            this._rawDipsCheckBox.Size = new Size(166, 35);
            this._rawDipsCheckBox.TabIndex = 1;
            this._rawDipsCheckBox.Text = "Raw dips";
            // 
            // _normDipsCheckBox
            // 
            this._normDipsCheckBox.Checked = true;
            this._normDipsCheckBox.CheckState = CheckState.Checked;
            this._normDipsCheckBox.Location = new Point(26, 35);
            this._normDipsCheckBox.Name = "_normDipsCheckBox";
            this._normDipsCheckBox.Size = new Size(166, 35);
            this._normDipsCheckBox.TabIndex = 0;
            this._normDipsCheckBox.Text = "Norm dips";
            // 
            // _chartHost
            // 
            this._chartHost.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._chartHost.Location = new Point(0, 58);
            this._chartHost.Name = "_chartHost";
            this._chartHost.Size = new Size(467, 395);
            this._chartHost.TabIndex = 4;
            this._chartHost.Text = "ElementHost1";
            this._chartHost.Child = null;
            // 
            // ViewFromFileForm
            // 
            this.AutoScaleDimensions = new SizeF(144f, 144f);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(736, 453);
            this.Controls.Add(this._chartHost);
            this.Controls.Add(this._filterGroupBox);
            this.Controls.Add(this._curveLabel);
            this.Controls.Add(this._dipComboBox);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Name = "ViewFromFileForm";
            this.Text = "Dips From File";
            this._filterGroupBox.ResumeLayout(false);
            this._filterGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }

        private void InitForm()
        {
            _chartWPF = new ChartControl();
            this._chartWPF.IsZoomEnabled = true;
            _chartHost.Child = this._chartWPF;
            var xRectangle = new LinearAxis("Time", AxisType.X);
            xRectangle.AutoScale = true;
            var yRectangle = new LinearAxis("RU", AxisType.Y);
            yRectangle.AutoScale = false;


            this._chartWPF.Axes.Add(xRectangle);
            this._chartWPF.Axes.Add(yRectangle);
            this._chartWPF.Background = Brushes.White;

            var rectangularCartesianAxes = new RectangularCartesianAxes();
            rectangularCartesianAxes.UpdateAxesInformation(yRectangle, xRectangle, null, null);
            this._chartWPF.CartesianAxes.Add(rectangularCartesianAxes);

            yRectangle.SetAxisMinMax(new PointMinMax(0d, Convert.ToDouble(Global.YAxisMax)));

            foreach (System.Windows.Controls.Control cMenu in this._chartWPF.ContextMenu.Items)
            {
                if (cMenu is System.Windows.Controls.MenuItem)
                {
                    Console.WriteLine(((System.Windows.Controls.MenuItem)cMenu).Name);
                }
            }

            _chartWPF.Title.Text = "Dip Check";
            _chartWPF.Footer.Text = "Pixels";
            _chartWPF.Footer.FontWeight = FontWeights.Bold;
            this._chartWPF.LeftTitle.Text = "Reflectance";
            this._chartWPF.LeftTitle.FontWeight = FontWeights.Bold;
            this._chartWPF.RightTitle.Visibility = Visibility.Collapsed;
            this._chartWPF.Axes.AxisLabels.Left.Visibility = Visibility.Collapsed;
            this._chartWPF.Axes.AxisLabels.Bottom.Visibility = Visibility.Collapsed;
            this._chartWPF.Axes.AxisLabels.BottomLeft.Visibility = Visibility.Collapsed;
            this._chartWPF.Axes.AxisLabels.BottomRight.Visibility = Visibility.Collapsed;
            this._chartWPF.Axes.AxisLabels.Right.Visibility = Visibility.Collapsed;
            this._chartWPF.Axes.AxisLabels.Top.Visibility = Visibility.Collapsed;
            this._chartWPF.Axes.AxisLabels.TopLeft.Visibility = Visibility.Collapsed;
            this._chartWPF.Axes.AxisLabels.TopRight.Visibility = Visibility.Collapsed;
        }

        private void ReadFile(string filePath)
        {

            string[] data, values;
            string fc;
            string[] data1;
            var iniFile = new IniParser(filePath);
            int intPlotCount = Conversions.ToInteger(iniFile.GetSetting("Index", "Count"));
            DateTime dataTimeStamp;

            for (int i = 1, loopTo = intPlotCount; i <= loopTo; i++)
            {
                dataTimeStamp = DateTime.FromOADate(Conversion.Val(iniFile.GetSetting("Index", "Timestamp" + Conversions.ToString(i))));
                {
                    var loopTo1 = 9999;
                    for (int j = 1; j <= loopTo1; j++)
                    {
                        if (iniFile.GetSetting("NORM" + i.ToString(), j.ToString()) is null)
                            break;
                        data1 = iniFile.GetSetting("NORM" + i.ToString(), j.ToString()).Split(new[] { ';' });
                        data = data1[0].Split(new[] { ',' });
                        fc = data[1];
                        string spotName;
                        string spotNumber;
                        if (data.GetUpperBound(0) >= 2)
                        {
                            spotName = " Spot=" + data[2];
                            spotNumber = data[2];
                        }
                        else
                        {
                            spotNumber = "fc" + fc.Trim();
                            spotName = "";
                        }

                        values = data1[1].Split(new[] { ',' });
                        AddCurve("Norm Fc=" + fc + spotName + "  Time=" + Strings.Format(dataTimeStamp, "General Date"), spotNumber, values);
                    }
                }

                {
                    var loopTo2 = 9999;
                    for (int j = 1; j <= loopTo2; j++)
                    {
                        if (iniFile.GetSetting("RAW" + i.ToString(), j.ToString()) is null)
                            break;
                        data1 = iniFile.GetSetting("RAW" + i.ToString(), j.ToString()).Split(new[] { ';' });
                        data = data1[0].Split(new[] { ',' });
                        fc = data[1];
                        string spotName;
                        string spotNumber = "";
                        if (data.GetUpperBound(0) >= 2)
                        {
                            spotName = " Spot=" + data[2];
                            spotNumber = data[2];
                        }
                        else
                        {
                            spotName = "";
                            spotNumber = "fc" + fc.Trim();
                        }

                        values = data1[1].Split(new[] { ',' });
                        AddCurve("RAW Fc=" + fc + spotName + "  Time=" + Strings.Format(dataTimeStamp, "General Date"), spotNumber, values);
                    }
                }
            }
        }

        private void AddCurve(string curveName, string spotNumber, string[] curveData)
        {
            int i = _curveDictionaryWPF.Count + 1;
            var xyCurve = new XYCurve("Time", "RU");
            xyCurve.CurveName = curveName;
            xyCurve.ToolTip = curveName;
            System.Windows.Media.Brush color = Global.ColorsWPF[i % Global.ColorsWPF.GetLength(0)];
            xyCurve.CurveStyles.DefaultStyle.Pen = new System.Windows.Media.Pen(color, 1);

            {
                var loopTo = curveData.GetUpperBound(0);
                for (int j = 0; j <= loopTo; j++)
                    xyCurve.AddPoint(new System.Windows.Point(j + 1, Conversions.ToDouble(curveData[j])));
            }

            var wpfXYcurve = new WpfXYcurve(xyCurve);
            _curveDictionaryWPF.Add(xyCurve.CurveName, wpfXYcurve);
            xyCurve.CurveSelected += CurveSelectedEventHandler;
            this._chartWPF.Series.Add(xyCurve);
            _dipComboBox.Items.Add(wpfXYcurve);
        }

        private void CurveSelectedEventHandler(object sender, SelectedCurveEventArgs e)
        {
            SetSelectedCurve((XYCurve)e.Curve);
        }

        private void SetSelectedCurve(XYCurve xyCurve)
        {
            if (this._currentCurveWPF is object)
            {
                this._currentCurveWPF.CurveStyles.DefaultStyle.Pen = new System.Windows.Media.Pen(this._currentCurveWPF.CurveStyles.DefaultStyle.Pen.Brush, 1);
            }

            this._currentCurveWPF = xyCurve;
            this._currentCurveWPF.CurveStyles.DefaultStyle.Pen = new System.Windows.Media.Pen(this._currentCurveWPF.CurveStyles.DefaultStyle.Pen.Brush, 4);
            _dipComboBox.SelectedItem = _curveDictionaryWPF[_currentCurveWPF.CurveName];
            this._chartWPF.Redraw();
        }

        private void ReadDMPfile(string result)
        {
            string dataText = "";
            string[] lines = result.Split("\n".ToCharArray());
            var reg = new System.Text.RegularExpressions.Regex(@"\d+\,-?\d+\=\d+\;\d+\;");
            foreach (string line in lines)
            {
                if (reg.Match(line).Success)
                {
                    if (dataText.Length > 0)
                    {
                        AddCurve(dataText);
                    }

                    dataText = line;
                }
                else if ((line.IndexOf(";") != -1))
                {
                    bool isValue = true;
                    string[] data = line.Split(new[] { ';' });
                    {
                        var loopTo = data.Length - 1;
                        for (int i = 0; i <= loopTo; i++)
                        {
                            if (!Versioned.IsNumeric(data[i]))
                            {
                                isValue = false;
                                break;
                            }
                        }
                    }

                    if (isValue)
                        dataText = dataText + ";" + line;
                }
            }

            if (dataText.Length > 0)
            {
                AddCurve(dataText);
            }
        }

        private void AddCurve(string dataString)
        {
            string[] vals = dataString.Split(new[] { '=' });
            string[] data = vals[0].Split(new[] { ',' });
            string[] values = vals[1].Split(new[] { ';' });
            string curveName;
            int i = _curveDictionaryWPF.Count + 1;
            curveName = Conversions.ToString(i) + " " + "" + "Row=" + data[0] + " " + "Time=" + data[1];
            var xyCurve = new XYCurve("Time", "RU");
            xyCurve.CurveName = curveName;
            xyCurve.ToolTip = curveName;
            System.Windows.Media.Brush color = Global.ColorsWPF[i % Global.ColorsWPF.GetLength(0)];
            xyCurve.CurveStyles.DefaultStyle.Pen = new System.Windows.Media.Pen(color, 1);

            {
                var loopTo = values.GetUpperBound(0);
                for (int j = 0; j <= loopTo; j++)
                    xyCurve.AddPoint(new System.Windows.Point(j + 1, Conversions.ToDouble(values[j])));
            }

            var wpfXYcurve = new WpfXYcurve(xyCurve);
            _curveDictionaryWPF.Add(xyCurve.CurveName, wpfXYcurve);
            xyCurve.CurveSelected += CurveSelectedEventHandler;
            this._chartWPF.Series.Add(xyCurve);
            _dipComboBox.Items.Add(wpfXYcurve);
        }

        private void _chartWPF_DoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this._chartWPF.UndoZoom();
        }

        private void _dipComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (_dipComboBox.SelectedItem is object)
                {
                    var wpfDipCurve = (WpfXYcurve)_dipComboBox.SelectedItem;
                    SetSelectedCurve(wpfDipCurve.XYcurve);
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ExceptionMessage.Show(ex);
                ProjectData.ClearProjectError();
            }
        }

        private void _filterApplayButton_Click(object sender, EventArgs e)
        {
            bool isNorm = false, isRaw = false;
            try
            {
                _dipComboBox.Items.Clear();
                this._currentCurveWPF = null;
                foreach (WpfXYcurve wpfCurve in _curveDictionaryWPF.Values)
                {
                    var curve = wpfCurve.XYcurve;
                    bool show = true;
                    isRaw = _rawDipsCheckBox.Checked;
                    isNorm = _normDipsCheckBox.Checked;
                    if (isRaw)
                    {
                        if (curve.CurveName.ToUpper().IndexOf("RAW") != -1)
                        {
                            show = true;
                        }
                        else
                        {
                            show = false;
                        }
                    }

                    if (isNorm)
                    {
                        if (curve.CurveName.ToUpper().IndexOf("NORM") != -1)
                        {
                            show = true;
                        }
                        else if (!isRaw)
                        {
                            show = false;
                        }
                    }

                    if (_spotNumberTextBox.Text.Length > 0 && curve.CurveName.ToUpper().IndexOf("SPOT=" + _spotNumberTextBox.Text + " ") == -1)
                    {
                        show = false;
                    }

                    if (_flowCellTextBox.Text.Length > 0 && curve.CurveName.ToUpper().IndexOf("FC=" + _flowCellTextBox.Text) == -1)
                    {
                        show = false;
                    }

                    if (show)
                    {
                        _dipComboBox.Items.Add(wpfCurve);
                        curve.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        curve.Visibility = Visibility.Collapsed;
                    }
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ExceptionMessage.Show(ex);
                ProjectData.ClearProjectError();
            }
        }
    }
}
