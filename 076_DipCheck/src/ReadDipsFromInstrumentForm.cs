/*
 * Reads reflectance dips from an instrument, turns the captured text into curves and shows them on
 * a WPF chart hosted in a Windows Forms window, with a combo box listing the same curves. Curves
 * can also be loaded from an INI-style file. Event handlers are attached in the control property
 * setters, so each assignment in InitializeComponent also wires that control's events. A read
 * takes a list of commands from the instrument handler and sends the first; each Ready event
 * parses that command's output and sends the next until the list is empty. The curve dictionary,
 * the chart series and the combo box items are kept in step, and _currentCurveWPF is the curve
 * drawn with the thick pen.
 */
using Solrato.InstrumentCommunication;
using Mimera.GALSATIX.Chart;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Media;
using System.Windows.Threading;
using Control = System.Windows.Forms.Control;
using Shortcut = System.Windows.Forms.Shortcut;

namespace DipCheck
{
    public class ReadDipsFromInstrumentForm : Form
    {
        // Fields
        private InstrumentHandler __instrumentHandler;
        /// <summary>
        /// Commands still to send for the current read. The read click fills it from GetCommando
        /// and removes the first entry, and each successful Ready event takes one more, so it
        /// shrinks by one per command until it is empty.
        /// </summary>
        private ArrayList _commandon;
        /// <summary>
        /// Created on the first light-button click and then reused; later clicks call Show on the
        /// same instance instead of building a new dialog.
        /// </summary>
        private LightDialog _lightForm;
        private ElementHost __chartHost;
        private ChartControl __chartWPF;
        /// <summary>
        /// Keyed by curve name, so curve names must be unique. Each value wraps a curve that is
        /// also in the chart series and in the combo box items; removal code updates all three
        /// places.
        /// </summary>
        private Dictionary<string, WpfXYcurve> _curveDictionaryWPF;
        /// <summary>
        /// The curve shown with a pen of width 4; every other curve uses width 1. It is null before
        /// the first selection and after a removal or a cleared read.
        /// </summary>
        private XYCurve _currentCurveWPF;
        private Button __ledLastCurrentButton;
        private MenuItem __windowPopupMenuItem;
        private Button _ServiceReadButton;
        /// <summary>
        /// Connection to the instrument. Assigning it through the _dipLinkJack property attaches
        /// the ConnectionStateChanged and Ready handlers.
        /// </summary>
        private InstrumentLink __dipLinkJack;
        /// <summary>
        /// Lock shared by the read click, the Ready handler and the automatic light setting in the
        /// service read, so queueing a command and clearing the captured output never overlap.
        /// </summary>
        private object _dipLinkExitCodeLockObject;
        /// <summary>
        /// Designer container; the main menu is registered with it, so disposing it also disposes
        /// the menu.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Button __readFromInstrumentButton;
        private ComboBox __dipComboBox;
        private Button __testButton;
        private CheckBox __addDipsCheckBox;
        private Button __settingsButton;
        private Button __lightButton;
        private StatusBar __statusBar;
        private MainMenu __mainMenu;
        private MenuItem __dipMenu;
        private MenuItem __dipReadDipMenu;
        private MenuItem __dipSepMenu1;
        private MenuItem __dipAddDipMenu;
        private MenuItem __dipSepMenu2;
        private MenuItem __dipRemoveDipMenu;
        private MenuItem __dipRemoveAllDipsMenu;
        private MenuItem __dipSepMenu3;
        private MenuItem __dipSetLightMenu;
        private MenuItem __dipDetectorRowsMenu;
        private Label __curveLabel;
        private StatusBarPanel __dipminPanel;
        private StatusBarPanel __connectionStatePanel;
        private StatusBarPanel __initiatingPanel;
        private MenuItem __aboutMenu;
        private MenuItem __aboutMenuItem;
        private CheckBox __overlayCheckBox;
        private MenuItem __dipOverlayDisplayModeMenu;
        private MenuItem __removeActiveCurveMarkerMenu;

        // Methods
        public void LoadFile(string filePath)
        {
            // The file is read before the title is changed, so if reading throws the title stays
            // as it was. Each call appends again, for example "Dip Check - a.ini" and then "Dip
            // Check - a.ini - b.ini".
            this.ReadFile(filePath);
            this.Text = this.Text + " - " + filePath;
        }

        /// <summary>
        /// The address override is written to Global before InitForm runs, and InitForm is where
        /// the connection is opened. A null address leaves the global settings as they were.
        /// </summary>
        public ReadDipsFromInstrumentForm(InstrumentAddress instrumentAddress)
        {
            // The dictionary must exist before InitializeComponent: that method sets the overlay
            // check box to Checked, which raises CheckedChanged, and Overlay_CheckChanged then
            // enumerates this dictionary.
            this._curveDictionaryWPF = new Dictionary<string, WpfXYcurve>();
            if (instrumentAddress != null)
            {
                Global.OverridenInstrumentAddress = instrumentAddress;
                Global.OverrideInstrumentAddressInConfiguraiton = true;
            }
            this.InitializeComponent();
            this.InitForm();
        }

        /// <summary>
        /// Same setup as the other constructor, but leaves any address override in Global
        /// untouched.
        /// </summary>
        public ReadDipsFromInstrumentForm()
        {
            this._curveDictionaryWPF = new Dictionary<string, WpfXYcurve>();
            this.InitializeComponent();
            this.InitForm();
        }

        /// <summary>
        /// Managed parts are released only when disposing is true: the instrument handler if one
        /// was created, and the designer container with the menu it holds.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this._instrumentHandler?.Dispose();
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Every assignment to a control property goes through the property
        /// setters further down, so the handlers are attached here. The chart host gets no child
        /// until InitForm supplies the chart.
        /// </summary>
        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReadDipsFromInstrumentForm));
            this._readFromInstrumentButton = new System.Windows.Forms.Button();
            this._dipComboBox = new System.Windows.Forms.ComboBox();
            this._testButton = new System.Windows.Forms.Button();
            this._addDipsCheckBox = new System.Windows.Forms.CheckBox();
            this._settingsButton = new System.Windows.Forms.Button();
            this._lightButton = new System.Windows.Forms.Button();
            this._statusBar = new System.Windows.Forms.StatusBar();
            this._dipminPanel = new System.Windows.Forms.StatusBarPanel();
            this._initiatingPanel = new System.Windows.Forms.StatusBarPanel();
            this._connectionStatePanel = new System.Windows.Forms.StatusBarPanel();
            this._mainMenu = new System.Windows.Forms.MainMenu(this.components);
            this._dipMenu = new System.Windows.Forms.MenuItem();
            this._dipReadDipMenu = new System.Windows.Forms.MenuItem();
            this._dipSepMenu1 = new System.Windows.Forms.MenuItem();
            this._dipAddDipMenu = new System.Windows.Forms.MenuItem();
            this._dipOverlayDisplayModeMenu = new System.Windows.Forms.MenuItem();
            this._dipSepMenu2 = new System.Windows.Forms.MenuItem();
            this._dipRemoveDipMenu = new System.Windows.Forms.MenuItem();
            this._dipRemoveAllDipsMenu = new System.Windows.Forms.MenuItem();
            this._removeActiveCurveMarkerMenu = new System.Windows.Forms.MenuItem();
            this._dipSepMenu3 = new System.Windows.Forms.MenuItem();
            this._dipSetLightMenu = new System.Windows.Forms.MenuItem();
            this._dipDetectorRowsMenu = new System.Windows.Forms.MenuItem();
            this._windowPopupMenuItem = new System.Windows.Forms.MenuItem();
            this._aboutMenu = new System.Windows.Forms.MenuItem();
            this._aboutMenuItem = new System.Windows.Forms.MenuItem();
            this._curveLabel = new System.Windows.Forms.Label();
            this._overlayCheckBox = new System.Windows.Forms.CheckBox();
            this._chartHost = new System.Windows.Forms.Integration.ElementHost();
            this._ledLastCurrentButton = new System.Windows.Forms.Button();
            this.ServiceReadButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this._dipminPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._initiatingPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._connectionStatePanel)).BeginInit();
            this.SuspendLayout();
            // 
            // _readFromInstrumentButton
            // 
            this._readFromInstrumentButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._readFromInstrumentButton.Location = new System.Drawing.Point(1098, 662);
            this._readFromInstrumentButton.Name = "_readFromInstrumentButton";
            this._readFromInstrumentButton.Size = new System.Drawing.Size(153, 46);
            this._readFromInstrumentButton.TabIndex = 10;
            this._readFromInstrumentButton.Text = "Read Dip";
            // 
            // _dipComboBox
            // 
            this._dipComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._dipComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._dipComboBox.Location = new System.Drawing.Point(84, 12);
            this._dipComboBox.Name = "_dipComboBox";
            this._dipComboBox.Size = new System.Drawing.Size(1174, 28);
            this._dipComboBox.TabIndex = 1;
            // 
            // _testButton
            // 
            this._testButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._testButton.Location = new System.Drawing.Point(928, 662);
            this._testButton.Name = "_testButton";
            this._testButton.Size = new System.Drawing.Size(154, 46);
            this._testButton.TabIndex = 9;
            this._testButton.Text = "Show Cmd...";
            // 
            // _addDipsCheckBox
            // 
            this._addDipsCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._addDipsCheckBox.Location = new System.Drawing.Point(26, 650);
            this._addDipsCheckBox.Name = "_addDipsCheckBox";
            this._addDipsCheckBox.Size = new System.Drawing.Size(192, 38);
            this._addDipsCheckBox.TabIndex = 3;
            this._addDipsCheckBox.Text = "Add dips to chart";
            // 
            // _settingsButton
            // 
            this._settingsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._settingsButton.Location = new System.Drawing.Point(418, 662);
            this._settingsButton.Name = "_settingsButton";
            this._settingsButton.Size = new System.Drawing.Size(154, 46);
            this._settingsButton.TabIndex = 7;
            this._settingsButton.Text = "Detector Rows...";
            // 
            // _lightButton
            // 
            this._lightButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._lightButton.Location = new System.Drawing.Point(590, 662);
            this._lightButton.Name = "_lightButton";
            this._lightButton.Size = new System.Drawing.Size(152, 46);
            this._lightButton.TabIndex = 8;
            this._lightButton.Text = "Light...";
            // 
            // _statusBar
            // 
            this._statusBar.Location = new System.Drawing.Point(0, 724);
            this._statusBar.Name = "_statusBar";
            this._statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this._dipminPanel,
            this._initiatingPanel,
            this._connectionStatePanel});
            this._statusBar.ShowPanels = true;
            this._statusBar.Size = new System.Drawing.Size(1269, 32);
            this._statusBar.TabIndex = 11;
            // 
            // _dipminPanel
            // 
            this._dipminPanel.Name = "_dipminPanel";
            this._dipminPanel.Text = "Dipmin";
            this._dipminPanel.Width = 200;
            // 
            // _initiatingPanel
            // 
            this._initiatingPanel.Name = "_initiatingPanel";
            this._initiatingPanel.Text = "Initiating";
            this._initiatingPanel.Width = 200;
            // 
            // _connectionStatePanel
            // 
            this._connectionStatePanel.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            this._connectionStatePanel.Name = "_connectionStatePanel";
            this._connectionStatePanel.Text = "ConnectionState";
            this._connectionStatePanel.Width = 844;
            // 
            // _mainMenu
            // 
            this._mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this._dipMenu,
            this._windowPopupMenuItem,
            this._aboutMenu});
            // 
            // _dipMenu
            // 
            this._dipMenu.Index = 0;
            this._dipMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this._dipReadDipMenu,
            this._dipSepMenu1,
            this._dipAddDipMenu,
            this._dipOverlayDisplayModeMenu,
            this._dipSepMenu2,
            this._dipRemoveDipMenu,
            this._dipRemoveAllDipsMenu,
            this._removeActiveCurveMarkerMenu,
            this._dipSepMenu3,
            this._dipSetLightMenu,
            this._dipDetectorRowsMenu});
            this._dipMenu.Text = "&Dip";
            // 
            // _dipReadDipMenu
            // 
            this._dipReadDipMenu.Index = 0;
            this._dipReadDipMenu.Shortcut = System.Windows.Forms.Shortcut.F2;
            this._dipReadDipMenu.Text = "Read Dip";
            // 
            // _dipSepMenu1
            // 
            this._dipSepMenu1.Index = 1;
            this._dipSepMenu1.Text = "-";
            // 
            // _dipAddDipMenu
            // 
            this._dipAddDipMenu.Index = 2;
            this._dipAddDipMenu.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
            this._dipAddDipMenu.Text = "Add Dips To Chart";
            // 
            // _dipOverlayDisplayModeMenu
            // 
            this._dipOverlayDisplayModeMenu.Checked = true;
            this._dipOverlayDisplayModeMenu.Index = 3;
            this._dipOverlayDisplayModeMenu.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
            this._dipOverlayDisplayModeMenu.Text = "Overlay Display Mode";
            // 
            // _dipSepMenu2
            // 
            this._dipSepMenu2.Index = 4;
            this._dipSepMenu2.Text = "-";
            // 
            // _dipRemoveDipMenu
            // 
            this._dipRemoveDipMenu.Index = 5;
            this._dipRemoveDipMenu.Shortcut = System.Windows.Forms.Shortcut.Del;
            this._dipRemoveDipMenu.Text = "Remove Dip";
            // 
            // _dipRemoveAllDipsMenu
            // 
            this._dipRemoveAllDipsMenu.Index = 6;
            this._dipRemoveAllDipsMenu.Shortcut = System.Windows.Forms.Shortcut.ShiftDel;
            this._dipRemoveAllDipsMenu.Text = "Remove All dips";
            // 
            // _removeActiveCurveMarkerMenu
            // 
            this._removeActiveCurveMarkerMenu.Index = 7;
            this._removeActiveCurveMarkerMenu.Shortcut = System.Windows.Forms.Shortcut.CtrlM;
            this._removeActiveCurveMarkerMenu.Text = "Remove Active Curve Marker";
            // 
            // _dipSepMenu3
            // 
            this._dipSepMenu3.Index = 8;
            this._dipSepMenu3.Text = "-";
            // 
            // _dipSetLightMenu
            // 
            this._dipSetLightMenu.Index = 9;
            this._dipSetLightMenu.Shortcut = System.Windows.Forms.Shortcut.F3;
            this._dipSetLightMenu.Text = "Set Light...";
            // 
            // _dipDetectorRowsMenu
            // 
            this._dipDetectorRowsMenu.Index = 10;
            this._dipDetectorRowsMenu.Shortcut = System.Windows.Forms.Shortcut.F5;
            this._dipDetectorRowsMenu.Text = "Detector Rows...";
            // 
            // _windowPopupMenuItem
            // 
            this._windowPopupMenuItem.Index = 1;
            this._windowPopupMenuItem.MdiList = true;
            this._windowPopupMenuItem.Text = "&Window";
            // 
            // _aboutMenu
            // 
            this._aboutMenu.Index = 2;
            this._aboutMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this._aboutMenuItem});
            this._aboutMenu.MergeOrder = 1;
            this._aboutMenu.MergeType = System.Windows.Forms.MenuMerge.Replace;
            this._aboutMenu.Text = "&About";
            // 
            // _aboutMenuItem
            // 
            this._aboutMenuItem.Index = 0;
            this._aboutMenuItem.Text = "About";
            // 
            // _curveLabel
            // 
            this._curveLabel.Location = new System.Drawing.Point(12, 16);
            this._curveLabel.Name = "_curveLabel";
            this._curveLabel.Size = new System.Drawing.Size(64, 27);
            this._curveLabel.TabIndex = 0;
            this._curveLabel.Text = "Curve";
            // 
            // _overlayCheckBox
            // 
            this._overlayCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._overlayCheckBox.Checked = true;
            this._overlayCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this._overlayCheckBox.Location = new System.Drawing.Point(26, 686);
            this._overlayCheckBox.Name = "_overlayCheckBox";
            this._overlayCheckBox.Size = new System.Drawing.Size(248, 33);
            this._overlayCheckBox.TabIndex = 4;
            this._overlayCheckBox.Text = "Overlay display mode";
            // 
            // _chartHost
            // 
            this._chartHost.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._chartHost.Location = new System.Drawing.Point(0, 51);
            this._chartHost.Name = "_chartHost";
            this._chartHost.Size = new System.Drawing.Size(1269, 602);
            this._chartHost.TabIndex = 12;
            this._chartHost.Text = "_chartHost";
            this._chartHost.Child = null;
            // 
            // _ledLastCurrentButton
            // 
            this._ledLastCurrentButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._ledLastCurrentButton.Location = new System.Drawing.Point(758, 662);
            this._ledLastCurrentButton.Name = "_ledLastCurrentButton";
            this._ledLastCurrentButton.Size = new System.Drawing.Size(154, 46);
            this._ledLastCurrentButton.TabIndex = 30;
            this._ledLastCurrentButton.Text = "Led Last...";
            // 
            // ServiceReadButton
            // 
            this.ServiceReadButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ServiceReadButton.Location = new System.Drawing.Point(250, 662);
            this.ServiceReadButton.Name = "ServiceReadButton";
            this.ServiceReadButton.Size = new System.Drawing.Size(153, 46);
            this.ServiceReadButton.TabIndex = 33;
            this.ServiceReadButton.Text = "Service Read...";
            // 
            // ReadDipsFromInstrumentForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(144F, 144F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(1269, 756);
            this.Controls.Add(this.ServiceReadButton);
            this.Controls.Add(this._ledLastCurrentButton);
            this.Controls.Add(this._chartHost);
            this.Controls.Add(this._curveLabel);
            this.Controls.Add(this._statusBar);
            this.Controls.Add(this._lightButton);
            this.Controls.Add(this._settingsButton);
            this.Controls.Add(this._testButton);
            this.Controls.Add(this._dipComboBox);
            this.Controls.Add(this._readFromInstrumentButton);
            this.Controls.Add(this._addDipsCheckBox);
            this.Controls.Add(this._overlayCheckBox);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Menu = this._mainMenu;
            this.Name = "ReadDipsFromInstrumentForm";
            this.Text = "Dip Check";
            ((System.ComponentModel.ISupportInitialize)(this._dipminPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._initiatingPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._connectionStatePanel)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Called by both constructors after InitializeComponent. The order matters:
        /// SetEnableStateOnGUI reads the handler's settings and the link's state, so both exist
        /// before it runs. The chart does not exist yet at that point, which is why
        /// SetEnableStateOnGUI checks it for null.
        /// </summary>
        private void InitForm()
        {
            // Its property setter subscribes to StateChanged, so later fetch-state changes update
            // the status bar and the enabled state.
            this._instrumentHandler = new InstrumentHandler(this, InitMode.DipMode);
            // The link is given the current dispatcher; its setter attaches the Ready and
            // ConnectionStateChanged handlers before Connect is called.
            this._dipLinkJack = new InstrumentLink(Dispatcher.CurrentDispatcher, false);
            this.SetEnableStateOnGUI();
            // Needed by the Ready handler, which reads CapturedOutput and parses it into curves.
            this._dipLinkJack.EnableCaptureOutput = true;
            this._dipLinkJack.Connect(Global.InstrumentConnectionAdress);
            this._dipLinkExitCodeLockObject = RuntimeHelpers.GetObjectValue(new object());
            // Assigning through the _chartWPF property hooks MouseDoubleClick, which undoes zoom.
            this._chartWPF = new ChartControl();
            this._chartWPF.IsZoomEnabled = true;
            this._chartHost.Child = this._chartWPF;
            // X follows the data through autoscale, while Y stays fixed so that curves from
            // separate reads share the same scale.
            AxisInformation xbAxis = new LinearAxis("Time", AxisType.X);
            xbAxis.AutoScale = true;
            AxisInformation yRAxis = new LinearAxis("RU", AxisType.Y);
            yRAxis.AutoScale = false;
            this._chartWPF.Axes.Add(xbAxis);
            this._chartWPF.Axes.Add(yRAxis);
            this._chartWPF.Background = Brushes.White;
            RectangularCartesianAxes raCartesianAxes = new RectangularCartesianAxes();
            // Pairs the two axes into one Cartesian system; the Y axis is passed first and the two
            // unused slots are null.
            raCartesianAxes.UpdateAxesInformation(yRAxis, xbAxis, null, null);
            this._chartWPF.CartesianAxes.Add(raCartesianAxes);
            // The Y range is fixed from 0 to Global.YAxisMax, so values outside this range fall
            // outside the view until the user zooms.
            yRAxis.SetAxisMinMax(new PointMinMax(0d, Global.YAxisMax));

            this._chartWPF.Title.Text = "Dip Check";
            this._chartWPF.Footer.Text = "Pixels";
            this._chartWPF.Footer.FontWeight = FontWeights.Bold;
            this._chartWPF.LeftTitle.Text = "Reflectance";
            this._chartWPF.LeftTitle.FontWeight = FontWeights.Bold;
            this._chartWPF.RightTitle.Visibility = Visibility.Collapsed;

            // Every axis label area is collapsed; the chart uses the footer and left title set
            // above as its axis captions.
            this._chartWPF.Axes.AxisLabels.Left.Visibility = Visibility.Collapsed;
            this._chartWPF.Axes.AxisLabels.Bottom.Visibility = Visibility.Collapsed;
            this._chartWPF.Axes.AxisLabels.BottomLeft.Visibility = Visibility.Collapsed;
            this._chartWPF.Axes.AxisLabels.BottomRight.Visibility = Visibility.Collapsed;
            this._chartWPF.Axes.AxisLabels.Right.Visibility = Visibility.Collapsed;
            this._chartWPF.Axes.AxisLabels.Top.Visibility = Visibility.Collapsed;
            this._chartWPF.Axes.AxisLabels.TopLeft.Visibility = Visibility.Collapsed;
            this._chartWPF.Axes.AxisLabels.TopRight.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Builds one curve from a single record produced by ParseDipsResult. The parser returns a
        /// header and then the Y values as strings. Each value becomes a point at X = index + 1, so
        /// the first value is at X = 1. The curve is registered in the dictionary, the chart and
        /// the combo box, and is then selected.
        /// </summary>
        private void AddCurve(string dataString)
        {
            DipParser diptest = new DipParser();
            var header = diptest.ParseDip(dataString);
            string[] yData;
            yData = diptest.GetDipData();
            // Example with the third curve, row 7, channel 2, cell 0 and normalized format: the
            // name is "  3 Row=  7 Ch=2 Normalized", because {0,3} and {1,3} right-align each
            // number to three characters.
            int curvecount;
            // The number is the count plus one, so after a removal it can repeat an earlier
            // number. Because the name is the dictionary key, the number is raised below until
            // the name is not already in use.
            curvecount = this._curveDictionaryWPF.Count + 1;
            string tempString;
            // The suffix comes from the current read settings, not from the parsed data, so it
            // shows the format set at the time the output is parsed.
            if (this._instrumentHandler.UsedSettings.ReadFormat == ReadFormat.Normalized)
            {
                tempString = " Normalized";
            }
            else
            {
                tempString = " Raw";
            }


            string rowinfo;
            rowinfo = "";
            // A channel or cell of zero is left out of the name completely, not written as "=0".
            if (header.FlowChannel != 0)
            {
                rowinfo = rowinfo + " Ch=" + Conversions.ToString(header.FlowChannel);
            }
            if (header.FlowCell != 0)
            {
                rowinfo = rowinfo + " Fc=" + Conversions.ToString(header.FlowCell);
            }
            string curveName;
            curveName = string.Format("{0,3} Row={1,3}", curvecount, header.DiodeRow) + rowinfo + tempString;
            // Example: curves numbered 1 and 3 remain after curve 2 was removed, so the count
            // gives 3. If row, channel, cell and format also match, the name is taken, and the
            // loop moves on to 4.
            while (this._curveDictionaryWPF.ContainsKey(curveName))
            {
                curvecount++;
                curveName = string.Format("{0,3} Row={1,3}", curvecount, header.DiodeRow) + rowinfo + tempString;
            }

            var xyCurve = new XYCurve("Time", "RU");
            xyCurve.CurveName = curveName;
            xyCurve.ToolTip = curveName;

            // The palette index comes from the final, possibly raised, number: with 8 brushes,
            // curve 9 gets brush 1, the same as curve 1.
            Brush scBrush = Global.ColorsWPF[(curvecount % Global.ColorsWPF.GetLength(0))];
            Pen pen = new Pen(scBrush, 1) ; 
            xyCurve.CurveStyles.DefaultStyle.Pen = pen;

            for (int i = 0, loopTo = yData.GetUpperBound(0); i <= loopTo; i++)
                xyCurve.AddPoint(new System.Windows.Point(i + 1, Conversions.ToDouble(yData[i])));

            var wpfCurve = new WpfXYcurve(xyCurve);
            // The loop above makes the key unique, so this Add does not hit a duplicate key.
            this._curveDictionaryWPF.Add(xyCurve.CurveName, wpfCurve);

            // Lets a click on the curve in the chart select it through SetSelectedCurve.
            xyCurve.CurveSelected += this.CurveSelectedEventHandler;
            this._chartWPF.Series.Add(xyCurve);
            // Adding an item does not change the selection; selection follows below.
            this._dipComboBox.Items.Add(wpfCurve);

            // Tag is set before selection, so the status bar shows the new curve's dip minimum.
            // The centre of gravity is formatted to four decimals, for example 512.3 becomes
            // "512.3000", and is shown as "Dip min" when the curve is selected.
            xyCurve.Tag = Strings.Format(Global.FindXCenterOfGravity(xyCurve, this._instrumentHandler.UsedSettings, true), "0.0000");
            // Selection runs last because SetSelectedCurve looks the curve up in the dictionary by
            // name. Setting the combo box item raises SelectedIndexChanged, so with overlay off
            // the handler hides every other curve and only the new one stays visible.
            this.SetSelectedCurve(xyCurve);

        }
        /// <summary>
        /// Raised by any curve clicked in the chart; every curve this form adds is an XYCurve, so
        /// the cast holds.
        /// </summary>
        private void CurveSelectedEventHandler(object sender, SelectedCurveEventArgs e)
        {
            this.SetSelectedCurve((XYCurve)e.Curve);
        }

        /// <summary>
        /// Moves the thick-pen marker. The old curve gets a new width-1 pen and the new curve a
        /// width-4 pen, each keeping its own brush, so colours stay the same across selections.
        /// </summary>
        private void SetSelectedCurve(XYCurve xyCurve)
        {
            if (this._currentCurveWPF != null)
            {
                this._currentCurveWPF.CurveStyles.DefaultStyle.Pen = new Pen(this._currentCurveWPF.CurveStyles.DefaultStyle.Pen.Brush, 1);
            }

            this._currentCurveWPF = xyCurve;
            this._currentCurveWPF.CurveStyles.DefaultStyle.Pen = new Pen(this._currentCurveWPF.CurveStyles.DefaultStyle.Pen.Brush, 4);
            // Throws if the curve's name is not a dictionary key, so only registered curves may be
            // passed. When this changes the combo box selection, SelectedIndexChanged comes back
            // into this method with the same curve, and the result is the same.
            this._dipComboBox.SelectedItem = this._curveDictionaryWPF[this._currentCurveWPF.CurveName];
            _chartWPF.Redraw();
            // Curves loaded from a file have no Tag, so selecting one leaves the panel showing the
            // last dip minimum.
            if (this._currentCurveWPF.Tag != null)
            {
                this._dipminPanel.Text = "Dip min: " + Conversions.ToString(this._currentCurveWPF.Tag);
            }
        }

        /// <summary>
        /// Splits the instrument output on "\n" into records. A line with "=" starts a new record.
        /// The lines after it are appended, joined with a space when the header starts with R or r,
        /// otherwise with ";". Each finished record that contains "=" goes to AddCurve. Example:
        /// "R1=x", "10", "20", "END_OF_DATA" gives the record "R1=x 10 20". Empty output gives the
        /// single record ";", which has no "=" and adds nothing.
        /// </summary>
        private void ParseDipsResult(string result)
        {
            string line;
            line = "";
            bool isReadDipResults;
            isReadDipResults = false;
            string[] splitString;
            splitString = result.Split("\n".ToCharArray());

            for (int i = 0, loopTo = splitString.Length - 1; i <= loopTo; i++)
            {
                string tempString;
                tempString = splitString[i];
                // The terminator test comes first, so a line that holds both the terminator and
                // "=" only ends the record and its own text is dropped.
                if (tempString.IndexOf("END_OF_DATA") != -1)
                {
                    // Text collected before any header has no "=" and is not sent; it is
                    // overwritten when the next header arrives.
                    if (line.Contains("="))
                    {
                        this.AddCurve(line);
                        line = "";
                    }
                }
                else if (tempString.IndexOf("=") != -1)
                {
                    // A new header closes the previous record, so output without terminators still
                    // yields one curve per header.
                    if (line.Contains("="))
                    {
                        this.AddCurve(line);
                    }

                    // The joining separator is chosen per record from its header, and later lines
                    // keep it until the next header.
                    isReadDipResults = tempString.StartsWith("R", StringComparison.OrdinalIgnoreCase);
                    line = tempString;
                }
                else
                {
                    line = line + Conversions.ToString(Interaction.IIf(isReadDipResults, " ", ";")) + tempString;
                }
            }

            // Sends the last record when the output ends without a terminator; a record already
            // sent was reset to "" and is skipped.
            if (line.Length > 0)
            {
                if (line.Contains("="))
                {
                    this.AddCurve(line);
                }
            }
        }

        /// <summary>
        /// Two levels of enabling. Dialogs and the command view need only connectionIsOk: the link
        /// is online and the handler's fetch state is Finished. Reading, the combo box and the
        /// chart also need the link to be idle. It is called after setup, after each Ready event,
        /// on handler state changes and after a read is queued, so the controls follow the busy
        /// state.
        /// </summary>
        private void SetEnableStateOnGUI()
        {
            bool connectionIsOk;
            connectionIsOk = this._dipLinkJack.ConnectionState == Solrato.InstrumentCommunication.ConnectionState.Online && this._instrumentHandler.UsedSettings.FetchStateOnData == FetchState.Finished;
            bool enable;
            enable = connectionIsOk && !this._dipLinkJack.IsBusy;
            this._readFromInstrumentButton.Enabled = enable;
            this._dipReadDipMenu.Enabled = enable;
            this._dipComboBox.Enabled = enable;
            // InitForm calls this method before the chart is created, so the chart may still be
            // null here.
            if (this._chartWPF != null)
            {
                this._chartWPF.IsEnabled = enable;
            }

            this._ledLastCurrentButton.Enabled = connectionIsOk;
            this._lightButton.Enabled = connectionIsOk;
            this._dipSetLightMenu.Enabled = connectionIsOk;
            this._settingsButton.Enabled = connectionIsOk;
            this._dipDetectorRowsMenu.Enabled = connectionIsOk;
            this._testButton.Enabled = connectionIsOk;
            this.ServiceReadButton.Enabled = connectionIsOk && !this._dipLinkJack.IsBusy;

            // A wait cursor is shown while a command is running, and is reset here when Ready
            // reports the end.
            this.Cursor = (Cursor)Interaction.IIf(this._dipLinkJack.IsBusy, Cursors.WaitCursor, Cursors.Default);
        }

        /// <summary>
        /// Expects an [Index] section with Count and TimestampN, and then for each N a NORMN and a
        /// RAWN section whose keys run 1, 2, 3 and so on. Reading a section stops at the first
        /// missing key, so keys after a gap are never read. Example value "a,2,5;0.1,0.2": the
        /// second field is used as Fc, the third as Spot, and the part after ";" gives points (1,
        /// 0.1) and (2, 0.2).
        /// </summary>
        private void ReadFile(string filePath)
        {
            string[] curveData;
            string settingString, spotNumber;
            DateTime timeStamp;

            var iniParser = new IniParser(filePath);
            int markCount;
            markCount = Conversions.ToInteger(iniParser.GetSetting("Index", "Count"));
            for (int i = 1, loopTo = markCount; i <= loopTo; i++)
            {
                // Val reads a leading number and returns 0 for text that has none; FromOADate
                // turns that number into the time shown in the curve name.
                timeStamp = DateTime.FromOADate(Conversion.Val(iniParser.GetSetting("Index", "Timestamp" + Conversions.ToString(i))));
                for (int j = 1, loopTo1 = 9999; j <= loopTo1; j++)
                {
                    // The key is read twice, once to test for its presence and once to use its
                    // value.
                    if (iniParser.GetSetting("NORM" + Conversions.ToString(i), j.ToString()) is null)
                    {
                        break;
                    }

                    settingString = iniParser.GetSetting("NORM" + Conversions.ToString(i), j.ToString());
                    string[] splitString = settingString.Split(';');
                    // Throws if the value has no ";" or fewer than three comma fields before it;
                    // LoadFile does not catch this, so the error reaches its caller.
                    curveData = splitString[1].Split(',');
                    string[] tempData = splitString[0].Split(',');
                    settingString = tempData[1];
                    spotNumber = tempData[2];
                    // A name already used as a dictionary key makes the Add in
                    // AddCurveCurveFromfile throw, for example when the same file is loaded twice.
                    this.AddCurveCurveFromfile("Norm Fc=" + settingString + " Spot=" + spotNumber + "  Time=" + Strings.Format(timeStamp, "General Date"), spotNumber, curveData);
                }

                for (int k = 1, loopTo2 = 9999; k <= loopTo2; k++)
                {
                    if (iniParser.GetSetting("RAW" + Conversions.ToString(i), k.ToString()) is null)
                    {
                        break;
                    }

                    settingString = iniParser.GetSetting("RAW" + Conversions.ToString(i), k.ToString());
                    string[] splitString = settingString.Split(';');
                    curveData = splitString[1].Split(',');
                    string[] tempData = splitString[0].Split(',');
                    settingString = tempData[1];
                    spotNumber = tempData[2];
                    this.AddCurveCurveFromfile("RAW Fc=" + settingString + " Spot=" + spotNumber + "  Time=" + Strings.Format(timeStamp, "General Date"), spotNumber, curveData);
                }
            }
        }

        /// <summary>
        /// Registers a curve from file data in the same three places as AddCurve, but with the
        /// given name, no Tag and no selection. Its palette index is the current count + 1, worked
        /// out before the curve is added.
        /// </summary>
        private void AddCurveCurveFromfile(string curveName, string spotNumber, string[] curveData)
        {
            var xyCurve = new XYCurve("Time", "RU");
            xyCurve.CurveName = curveName;
            xyCurve.ToolTip = curveName;
            Brush scBrush;
            scBrush = Global.ColorsWPF[(this._curveDictionaryWPF.Count + 1) % Global.ColorsWPF.GetLength(0)];
            var pen = new Pen(scBrush, 1);
            xyCurve.CurveStyles.DefaultStyle.Pen = pen;

            for (int i = 0, loopTo = curveData.GetUpperBound(0); i <= loopTo; i++)
                xyCurve.AddPoint(new System.Windows.Point(i + 1, Conversions.ToDouble(curveData[i])));

            var wpfCurve = new WpfXYcurve(xyCurve);
            this._curveDictionaryWPF.Add(xyCurve.CurveName, wpfCurve);

            xyCurve.CurveSelected += this.CurveSelectedEventHandler;
            this._chartWPF.Series.Add(xyCurve);
            this._dipComboBox.Items.Add(wpfCurve);
        }

        /// <summary>
        /// Handles the DoubleClick event of the _chartWPF control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void _chartWPF_DoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Double-click is hooked in the _chartWPF setter and returns the chart to its unzoomed
            // view.
            _chartWPF.UndoZoom();
        }

        private void _dipLinkJack_ConnectionStateChanged(object sender, Solrato.InstrumentCommunication.EventArgs.ConnectionStateChangedEventArgs e)
        {
            try 
            {
                  // Shows the raw state value; the enabled state is refreshed elsewhere, for
                  // example by Ready.
                  this._connectionStatePanel.Text = "Connection state: " + e.State;
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// Runs each time a queued command ends. On success the captured output is parsed, the
        /// captured text is cleared and the next command is queued, so each command's output is
        /// parsed on its own. For three commands: the click sends the first, this handler sends the
        /// second and the third, and the last Ready finds the list empty. After an error nothing
        /// more is sent and the remaining commands stay in the list.
        /// </summary>
        private void _dipLinkJack_Ready(object sender, Solrato.InstrumentCommunication.EventArgs.ReadyEventArgs e)
        {
            try
            {
                lock (this._dipLinkExitCodeLockObject)
                {
                    if (e.ExitCode.IsError == false)
                    {
                        string result;
                        result = this._dipLinkJack.CapturedOutput;
                        // Parsing comes before queueing; if it throws, the catch shows the error
                        // and the remaining commands are not sent.
                        this.ParseDipsResult(result);

                        if (this._commandon.Count>0)
                        { 
                            var tempComm = this._commandon[0];
                            // Cleared under the lock before queueing, so the next Ready sees only
                            // the new command's output.
                            this._dipLinkJack.CapturedOutput = "";
                            this._dipLinkJack.QueueCommand((string)tempComm);
                            this._commandon.Remove(tempComm);
                        }
                    }
                    else 
                    {
                        // A lost connection or an abort ends the read without a message; any other
                        // error shows a text built from the exit code and the instrument type.
                        if (e.ExitCode.IsConnectionLost == false)
                        {
                            if (e.ExitCode.IsAborted == false)
                            {
                                string typeName;
                                typeName = this._dipLinkJack.ConnectionData.InstrumentType;
                                System.Windows.Forms.MessageBox.Show(ExitCodeMessage.GenerateErrorMessage(e.ExitCode, typeName), "InstrumentError", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand,
                                System.Windows.Forms.MessageBoxDefaultButton.Button1);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
            finally
            {
                // Runs on every outcome, so the busy cursor and disabled controls are always
                // cleared once the command has ended.
                this.SetEnableStateOnGUI();
            }
        }
        /// <summary>
        /// Without overlay, all curves are hidden and then the chosen one is shown. With overlay
        /// on, visibility is left as it is. SetSelectedCurve then sets the same item back, which
        /// raises no second change.
        /// </summary>
        private void _dipComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (this._dipComboBox.SelectedItem != null)
                {
                    if (this._overlayCheckBox.Checked == false)
                    {
                        foreach (WpfXYcurve tempCurve in this._curveDictionaryWPF.Values)
                            tempCurve.XYcurve.Visibility = System.Windows.Visibility.Collapsed;

                    }
                    var selectedCurve = (WpfXYcurve)this._dipComboBox.SelectedItem;
                    selectedCurve.XYcurve.Visibility = System.Windows.Visibility.Visible;
                    this.SetSelectedCurve(selectedCurve.XYcurve);
                }
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }
        /// <summary>
        /// Shared by the check box's CheckedChanged and the menu item's Click; the sender's type
        /// tells them apart. A menu click toggles the menu and copies the state to the check box,
        /// which raises CheckedChanged and runs this handler again through the first branch. Both
        /// runs end in the same state.
        /// </summary>
        private void Overlay_CheckChanged(object sender, EventArgs e)
        {
            try
            {
                if (sender.GetType().Equals(this._overlayCheckBox.GetType()))
                {
                    this._dipOverlayDisplayModeMenu.Checked = this._overlayCheckBox.Checked;
                }
                else
                {
                    this._dipOverlayDisplayModeMenu.Checked = !this._dipOverlayDisplayModeMenu.Checked;
                    this._overlayCheckBox.Checked = this._dipOverlayDisplayModeMenu.Checked;
                }

                // Overlay on shows every curve; overlay off first hides them all.
                foreach (WpfXYcurve curve in this._curveDictionaryWPF.Values)
                {
                    if (this._overlayCheckBox.Checked)
                    {
                        curve.XYcurve.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        curve.XYcurve.Visibility = System.Windows.Visibility.Collapsed;
                    }
                }

                // With overlay off, only the combo box selection stays visible; with no selection,
                // no curve is shown.
                if (!this._overlayCheckBox.Checked && this._dipComboBox.SelectedItem != null)
                {
                    ((WpfXYcurve)this._dipComboBox.SelectedItem).XYcurve.Visibility = System.Windows.Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }
        private void _removeActiveCurveMarkerMenu_click(object sender, EventArgs e)
        {
            try
            {
                // Only the pen changes; _currentCurveWPF stays set, so the next selection still
                // resets this curve before marking the new one.
                if (this._currentCurveWPF != null)
                {
                    this._currentCurveWPF.CurveStyles.DefaultStyle.Pen = new Pen(this._currentCurveWPF.CurveStyles.DefaultStyle.Pen.Brush, 1);
                }
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }
        /// <summary>
        /// Also reached from the menu and from the service read. Unless "add dips" is checked, all
        /// existing curves are removed from the chart, the dictionary and the combo box first. The
        /// command list is then fetched, and only its first entry is sent here; Ready sends the
        /// rest. An empty list sends nothing and leaves the controls unchanged.
        /// </summary>
        private void _readFromInstrumentButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The handler checks the connection and returns false when it is not ready, which
                // ends the read with nothing cleared.
                if (this._instrumentHandler.IsCorrectlyConnected(this) == false)
                    return;

                if (this._addDipsCheckBox.Checked == false)
                {
                    if (this._currentCurveWPF != null)
                        this._currentCurveWPF = null;
 
                    foreach (var wpfCurve in this._curveDictionaryWPF.Values)
                    {
                        this._chartWPF.Series.Remove(wpfCurve.XYcurve);
                    }

                    // The dictionary and combo box are cleared after the series loop, because the
                    // loop enumerates the dictionary.
                    this._curveDictionaryWPF.Clear();
                    this._dipComboBox.Items.Clear();
                    this._chartWPF.Redraw();
                }

                // Replaces any list left over from an earlier read, so commands that were not sent
                // after an error are dropped.
                this._commandon = this._instrumentHandler.GetCommando(false);

                if (this._commandon.Count >0)
                { 
                
                // Same lock as the Ready handler, so clearing the captured output and queueing
                // cannot mix with a Ready event that is still being handled.
                lock (this._dipLinkExitCodeLockObject)
                {
                    var readCmd = this._commandon[0];
                    this._dipLinkJack.CapturedOutput = "";
                    this._dipLinkJack.QueueCommand((string)readCmd);
                    this._commandon.Remove(readCmd);
                }
                    
                // Refreshes after queueing so the controls show the busy link.
                SetEnableStateOnGUI();
                }
            }
            catch (Exception ex)
            {
                SetEnableStateOnGUI();
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// Shows the commands a read would send, without sending them. Each command is preceded by
        /// a line break, so the text starts with an empty line.
        /// </summary>
        private void _testButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (this._instrumentHandler.IsCorrectlyConnected(this))
                {
                    System.Text.StringBuilder commandList;
                    commandList = new System.Text.StringBuilder();
                    foreach (var itemCommand in this._instrumentHandler.GetCommando(false))
                    {
                        string cmd;
                        cmd = Conversions.ToString(itemCommand);
                        commandList.Append("\r\n");
                        commandList.Append(cmd);
                    }

                    System.Windows.Forms.MessageBox.Show(commandList.ToString());
                }
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }
        
        /// <summary>
        /// The early return still passes through finally, so the cursor is reset whether the check
        /// fails, the dialog closes or an error occurs.
        /// </summary>
        private void _settingsButton_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                if (this._instrumentHandler.IsCorrectlyConnected(this) == false)
                    return;
                DetectorRowDialog form;
                // The modal dialog is given the handler's current settings, and the next read's
                // commands are taken from the same settings.
                form = new DetectorRowDialog(this._instrumentHandler.UsedSettings);
                form.ShowDialog();
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
            finally
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// The dialog is modeless and created once; AddOwnedForm keeps it above this window and
        /// ties its lifetime to the owner.
        /// </summary>
        private void _lightButton_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                if (this._instrumentHandler.IsCorrectlyConnected(this))
                {
                    if (this._lightForm == null)
                    {
                        this._lightForm = new LightIntensityDialog(this._instrumentHandler);
                        this.AddOwnedForm(this._lightForm);
                        this._lightForm.Show();
                    }
                    else
                    {
                        this._lightForm.Show();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
            finally
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Same two-source pattern as Overlay_CheckChanged. A menu click toggles the menu item and
        /// sets the check box, which raises CheckedChanged and runs the first branch. The read
        /// click reads only the check box state.
        /// </summary>
        private void AddDips_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (sender.GetType().Equals(this._addDipsCheckBox.GetType()))
                {
                    this._dipAddDipMenu.Checked = this._addDipsCheckBox.Checked;
                }
                else
                {
                    this._dipAddDipMenu.Checked = !this._dipAddDipMenu.Checked;
                    this._addDipsCheckBox.Checked = this._dipAddDipMenu.Checked;
                }
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// Removes the selected curve from all three places and unsubscribes its click handler. It
        /// then selects the first curve the dictionary enumerates, if any remain; with none left,
        /// nothing is selected and the dip minimum text stays as it was.
        /// </summary>
        private void _dipRemoveDipMenu_Click(object sender, EventArgs e)
        {
            try
            {
                if (this._currentCurveWPF is null)
                {
                    System.Windows.Forms.MessageBox.Show("No curve selected", "DipCheckMessages", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    return;
                }

                // The selected curve is always a registered one, because SetSelectedCurve throws
                // for names that are not in the dictionary.
                var currentCurve = this._curveDictionaryWPF[this._currentCurveWPF.CurveName] ;
                currentCurve.XYcurve.CurveSelected -= this.CurveSelectedEventHandler;

                this._dipComboBox.Items.Remove(currentCurve);
                this._curveDictionaryWPF.Remove(this._currentCurveWPF.CurveName) ;
                this._chartWPF.Series.Remove(this._currentCurveWPF);
                // Cleared before reselection, so SetSelectedCurve does not try to thin the pen of
                // the removed curve.
                this._currentCurveWPF = null;

                foreach (WpfXYcurve newCurve in this._curveDictionaryWPF.Values)
                {
                    this.SetSelectedCurve(newCurve.XYcurve);
                    break;
                }
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// Reports an empty chart and returns. Otherwise the selected curve is removed first, then
        /// the rest, and finally the dictionary and combo box are cleared.
        /// </summary>
        private void _dipRemoveAllDipsMenu_Click(object sender, EventArgs e)
        {
            try
            {
                if (this._curveDictionaryWPF.Count == 0)
                { System.Windows.Forms.MessageBox.Show("No curves in chart", "DipCheckMessages", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    return;
                }

                if (this._currentCurveWPF != null)
                {
                    var currentCurve = this._curveDictionaryWPF[this._currentCurveWPF.CurveName];
                    currentCurve.XYcurve.CurveSelected -= this.CurveSelectedEventHandler;
                    this._dipComboBox.Items.Remove(currentCurve);
                    this._curveDictionaryWPF.Remove(this._currentCurveWPF.CurveName);
                    this._chartWPF.Series.Remove(this._currentCurveWPF);
                    this._currentCurveWPF = null;
                }

                // Only the combo box and series change inside this loop; the dictionary is cleared
                // after it, so enumerating it stays valid.
                foreach (WpfXYcurve curve in this._curveDictionaryWPF.Values)
                {
                    curve.XYcurve.CurveSelected -= this.CurveSelectedEventHandler;
                    this._dipComboBox.Items.Remove(curve);
                    this._chartWPF.Series.Remove(curve.XYcurve);
                }

                this._curveDictionaryWPF.Clear();
                this._dipComboBox.Items.Clear();
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// Forwards the menu click to the button handler, so the menu and the button follow the
        /// same read path.
        /// </summary>
        private void _dipReadDipMenu_Click(object sender, EventArgs e)
        {
            try
            {
                this._readFromInstrumentButton_Click(RuntimeHelpers.GetObjectValue(sender), e);
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// Forwards to the light button handler, which creates or shows the single light dialog.
        /// </summary>
        private void _dipSetLightMenu_Click(object sender, EventArgs e)
        {
            try
            {
                this._lightButton_Click(RuntimeHelpers.GetObjectValue(sender), e);
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// Forwards to the detector rows button handler, including its connection check and cursor
        /// reset.
        /// </summary>
        private void _dipDetectorRowsMenu_Click(object sender, EventArgs e)
        {
            try
            {
                this._settingsButton_Click(RuntimeHelpers.GetObjectValue(sender), e);
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        private void _aboutMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
               
                var form = new AboutForm();
                form.ShowDialog();
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// Raised by the instrument handler. The enabled state is refreshed because connectionIsOk
        /// requires the fetch state to be Finished.
        /// </summary>
        private void _instrumentHandler_StateChanged(FetchState state)
        {
            try
            {
                this._initiatingPanel.Text = "Initiating: " + Enum.GetName(typeof(FetchState), state);
                SetEnableStateOnGUI();
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// Opens a modal dialog bound to the instrument handler, only when the handler reports a
        /// correct connection.
        /// </summary>
        private void _ledLastCurrentButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (this._instrumentHandler.IsCorrectlyConnected(this))
                {
                    var dialog = new LedLastCurrentDialog(this._instrumentHandler);
                    dialog.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
            finally
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// After the user confirms, the light level is set automatically using the shared lock, the
        /// link and the handler, and then the normal read path runs. Cancel returns before anything
        /// is sent to the instrument. The read path's own connection check runs only after the
        /// light level has been set.
        /// </summary>
        private void ServiceReadButton_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                if (System.Windows.Forms.MessageBox.Show("1)Make sure to use a CM5/system check chip and prime the instrument with buffer. Press Cancel if that is not done.", "Service read using automatic light setting", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Information, System.Windows.Forms.MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.Cancel)
                    return;
       
                AutomaticLightHandler.SetAutomaticLightLevel(RuntimeHelpers.GetObjectValue(this._dipLinkExitCodeLockObject), this._dipLinkJack, this._instrumentHandler);
                this._readFromInstrumentButton_Click(RuntimeHelpers.GetObjectValue(sender), e);
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
            catch (Exception ex)
            {
                this.SetEnableStateOnGUI();
                ExceptionMessage.Show(ex);
            }
        }

        // Properties

        private InstrumentHandler _instrumentHandler
        {
            get
            {
                return this.__instrumentHandler;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Each setter in this region follows the same pattern. It builds a delegate for
                // the handler, detaches it from the old object and attaches it to the new one.
                // Removal works because delegates with the same target and method compare equal.
                // Synchronized makes the setter lock on this instance.
                InstrumentHandler.StateChangedEventHandler handler = new InstrumentHandler.StateChangedEventHandler(this._instrumentHandler_StateChanged);
                InstrumentHandler instance = this.__instrumentHandler;
                if (instance != null)
                {
                    instance.StateChanged -= handler;
                }

                this.__instrumentHandler = value;
                instance = this.__instrumentHandler;
                if (instance != null)
                {
                    instance.StateChanged += handler;
                }
            }
        }

        internal virtual Button _readFromInstrumentButton
        {
            get
            {
                return this.__readFromInstrumentButton;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Assigned in InitializeComponent, which is what connects the button's Click to
                // the read handler.
                EventHandler handler = new EventHandler(this._readFromInstrumentButton_Click);
                Button control = this.__readFromInstrumentButton;
                if (control != null)
                {
                    control.Click -= handler;
                }

                this.__readFromInstrumentButton = value;
                control = this.__readFromInstrumentButton;
                if (control != null)
                {
                    control.Click += handler;
                }
            }
        }

        internal virtual ComboBox _dipComboBox
        {
            get
            {
                return this.__dipComboBox;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // SelectedIndexChanged is raised both by user choice and by SetSelectedCurve
                // setting SelectedItem.
                EventHandler handler = new EventHandler(this._dipComboBox_SelectedIndexChanged);
                ComboBox control = this.__dipComboBox;
                if (control != null)
                {
                    control.SelectedIndexChanged -= handler;
                }

                this.__dipComboBox = value;
                control = this.__dipComboBox;
                if (control != null)
                {
                    control.SelectedIndexChanged += handler;
                }
            }
        }

        internal virtual Button _testButton
        {
            get
            {
                return this.__testButton;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = new EventHandler(this._testButton_Click);
                Button control = this.__testButton;
                if (control != null)
                {
                    control.Click -= handler;
                }

                this.__testButton = value;
                control = this.__testButton;
                if (control != null)
                {
                    control.Click += handler;
                }
            }
        }

        internal virtual CheckBox _addDipsCheckBox
        {
            get
            {
                return this.__addDipsCheckBox;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // The check box uses CheckedChanged, while the matching menu item uses Click; both
                // go to AddDips_CheckedChanged.
                EventHandler handler = new EventHandler(this.AddDips_CheckedChanged);
                CheckBox control = this.__addDipsCheckBox;
                if (control != null)
                {
                    control.CheckedChanged -= handler;
                }

                this.__addDipsCheckBox = value;
                control = this.__addDipsCheckBox;
                if (control != null)
                {
                    control.CheckedChanged += handler;
                }
            }
        }

        internal virtual Button _settingsButton
        {
            get
            {
                return this.__settingsButton;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = new EventHandler(this._settingsButton_Click);
                Button control = this.__settingsButton;
                if (control != null)
                {
                    control.Click -= handler;
                }

                this.__settingsButton = value;
                control = this.__settingsButton;
                if (control != null)
                {
                    control.Click += handler;
                }
            }
        }

        internal virtual Button _lightButton
        {
            get
            {
                return this.__lightButton;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = new EventHandler(this._lightButton_Click);
                Button control = this.__lightButton;
                if (control != null)
                {
                    control.Click -= handler;
                }

                this.__lightButton = value;
                control = this.__lightButton;
                if (control != null)
                {
                    control.Click += handler;
                }
            }
        }

        internal virtual StatusBar _statusBar
        {
            get
            {
                return this.__statusBar;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Properties without a handler only store the control; the Synchronized setter is
                // kept for consistency with the others.
                this.__statusBar = value;
            }
        }

        internal virtual MainMenu _mainMenu
        {
            get
            {
                return this.__mainMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this.__mainMenu = value;
            }
        }

        internal virtual MenuItem _dipMenu
        {
            get
            {
                return this.__dipMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this.__dipMenu = value;
            }
        }

        internal virtual MenuItem _dipReadDipMenu
        {
            get
            {
                return this.__dipReadDipMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = new EventHandler(this._dipReadDipMenu_Click);
                MenuItem control = this.__dipReadDipMenu;
                if (control != null)
                {
                    control.Click -= handler;
                }

                this.__dipReadDipMenu = value;
                control = this.__dipReadDipMenu;
                if (control != null)
                {
                    control.Click += handler;
                }
            }
        }

        internal virtual MenuItem _dipSepMenu1
        {
            get
            {
                return this.__dipSepMenu1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this.__dipSepMenu1 = value;
            }
        }

        internal virtual MenuItem _dipAddDipMenu
        {
            get
            {
                return this.__dipAddDipMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Click is used here, so the menu's checked mark changes only in the handler,
                // never on its own.
                EventHandler handler = new EventHandler(this.AddDips_CheckedChanged);
                MenuItem control = this.__dipAddDipMenu;
                if (control != null)
                {
                    control.Click -= handler;
                }

                this.__dipAddDipMenu = value;
                control = this.__dipAddDipMenu;
                if (control != null)
                {
                    control.Click += handler;
                }
            }
        }

        internal virtual MenuItem _dipSepMenu2
        {
            get
            {
                return this.__dipSepMenu2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this.__dipSepMenu2 = value;
            }
        }

        internal virtual MenuItem _dipRemoveDipMenu
        {
            get
            {
                return this.__dipRemoveDipMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = new EventHandler(this._dipRemoveDipMenu_Click);
                MenuItem control = this.__dipRemoveDipMenu;
                if (control != null)
                {
                    control.Click -= handler;
                }

                this.__dipRemoveDipMenu = value;
                control = this.__dipRemoveDipMenu;
                if (control != null)
                {
                    control.Click += handler;
                }
            }
        }

        internal virtual MenuItem _dipRemoveAllDipsMenu
        {
            get
            {
                return this.__dipRemoveAllDipsMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = new EventHandler(this._dipRemoveAllDipsMenu_Click);
                MenuItem control = this.__dipRemoveAllDipsMenu;
                if (control != null)
                {
                    control.Click -= handler;
                }

                this.__dipRemoveAllDipsMenu = value;
                control = this.__dipRemoveAllDipsMenu;
                if (control != null)
                {
                    control.Click += handler;
                }
            }
        }

        internal virtual MenuItem _dipSepMenu3
        {
            get
            {
                return this.__dipSepMenu3;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this.__dipSepMenu3 = value;
            }
        }

        internal virtual MenuItem _dipSetLightMenu
        {
            get
            {
                return this.__dipSetLightMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = new EventHandler(this._dipSetLightMenu_Click);
                MenuItem control = this.__dipSetLightMenu;
                if (control != null)
                {
                    control.Click -= handler;
                }

                this.__dipSetLightMenu = value;
                control = this.__dipSetLightMenu;
                if (control != null)
                {
                    control.Click += handler;
                }
            }
        }

        internal virtual MenuItem _dipDetectorRowsMenu
        {
            get
            {
                return this.__dipDetectorRowsMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = new EventHandler(this._dipDetectorRowsMenu_Click);
                MenuItem control = this.__dipDetectorRowsMenu;
                if (control != null)
                {
                    control.Click -= handler;
                }

                this.__dipDetectorRowsMenu = value;
                control = this.__dipDetectorRowsMenu;
                if (control != null)
                {
                    control.Click += handler;
                }
            }
        }

        private ChartControl _chartWPF
        {
            get
            {
                return this.__chartWPF;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // The chart is a WPF control, so it takes a MouseButtonEventHandler instead of a
                // Windows Forms EventHandler.
                System.Windows.Input.MouseButtonEventHandler handler = new System.Windows.Input.MouseButtonEventHandler(this._chartWPF_DoubleClick);
                var chart = this.__chartWPF;
                if (chart != null)
                {
                    chart.MouseDoubleClick -= handler;
                }

                this.__chartWPF = value;
                chart = this.__chartWPF;
                if (chart != null)
                {
                    chart.MouseDoubleClick += handler;
                }
            }
        }

        internal virtual Label _curveLabel
        {
            get
            {
                return this.__curveLabel;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this.__curveLabel = value;
            }
        }

        internal virtual StatusBarPanel _dipminPanel
        {
            get
            {
                return this.__dipminPanel;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this.__dipminPanel = value;
            }
        }

        internal virtual StatusBarPanel _connectionStatePanel
        {
            get
            {
                return this.__connectionStatePanel;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this.__connectionStatePanel = value;
            }
        }

        internal virtual StatusBarPanel _initiatingPanel
        {
            get
            {
                return this.__initiatingPanel;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this.__initiatingPanel = value;
            }
        }

        internal virtual MenuItem _aboutMenu
        {
            get
            {
                return this.__aboutMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this.__aboutMenu = value;
            }
        }

        internal virtual MenuItem _aboutMenuItem
        {
            get
            {
                return this.__aboutMenuItem;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = new EventHandler(this._aboutMenuItem_Click);
                MenuItem control = this.__aboutMenuItem;
                if (control != null)
                {
                    control.Click -= handler;
                }

                this.__aboutMenuItem = value;
                control = this.__aboutMenuItem;
                if (control != null)
                {
                    control.Click += handler;
                }
            }
        }

        internal virtual CheckBox _overlayCheckBox
        {
            get
            {
                return this.__overlayCheckBox;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Shares its handler with the overlay menu item; the handler uses the sender's
                // type to tell which one raised it.
                EventHandler handler = new EventHandler(this.Overlay_CheckChanged);
                CheckBox control = this.__overlayCheckBox;
                if (control != null)
                {
                    control.CheckedChanged -= handler;
                }

                this.__overlayCheckBox = value;
                control = this.__overlayCheckBox;
                if (control != null)
                {
                    control.CheckedChanged += handler;
                }
            }
        }

        internal virtual MenuItem _dipOverlayDisplayModeMenu
        {
            get
            {
                return this.__dipOverlayDisplayModeMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // A Click on this item toggles the overlay mode through Overlay_CheckChanged's
                // second branch.
                EventHandler handler = new EventHandler(this.Overlay_CheckChanged);
                MenuItem control = this.__dipOverlayDisplayModeMenu;
                if (control != null)
                {
                    control.Click -= handler;
                }

                this.__dipOverlayDisplayModeMenu = value;
                control = this.__dipOverlayDisplayModeMenu;
                if (control != null)
                {
                    control.Click += handler;
                }
            }
        }

        internal virtual MenuItem _removeActiveCurveMarkerMenu
        {
            get
            {
                return this.__removeActiveCurveMarkerMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = new EventHandler(this._removeActiveCurveMarkerMenu_click);
                MenuItem control = this.__removeActiveCurveMarkerMenu;
                if (control != null)
                {
                    control.Click -= handler;
                }

                this.__removeActiveCurveMarkerMenu = value;
                control = this.__removeActiveCurveMarkerMenu;
                if (control != null)
                {
                    control.Click += handler;
                }
            }
        }

        internal virtual ElementHost _chartHost
        {
            get
            {
                return this.__chartHost;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this.__chartHost = value;
            }
        }

        internal virtual Button _ledLastCurrentButton
        {
            get
            {
                return this.__ledLastCurrentButton;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = new EventHandler(this._ledLastCurrentButton_Click);
                Button control = this.__ledLastCurrentButton;
                if (control != null)
                {
                    control.Click -= handler;
                }

                this.__ledLastCurrentButton = value;
                control = this.__ledLastCurrentButton;
                if (control != null)
                {
                    control.Click += handler;
                }
            }
        }

        internal virtual MenuItem _windowPopupMenuItem
        {
            get
            {
                return this.__windowPopupMenuItem;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this.__windowPopupMenuItem = value;
            }
        }

        internal virtual Button ServiceReadButton
        {
            get
            {
                return this._ServiceReadButton;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Its backing field has a single leading underscore, unlike the other controls, so
                // any code that reads the field directly must use that name.
                EventHandler handler = new EventHandler(this.ServiceReadButton_Click);
                Button control = this._ServiceReadButton;
                if (control != null)
                {
                    control.Click -= handler;
                }

                this._ServiceReadButton = value;
                control = this._ServiceReadButton;
                if (control != null)
                {
                    control.Click += handler;
                }
            }
        }

        private InstrumentLink _dipLinkJack
        {
            get
            {
                return this.__dipLinkJack;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Both link events are moved together, so replacing the link leaves no handler
                // attached to the old one.
                Solrato.InstrumentCommunication.EventArgs.ConnectionStateChangedEventHandler stateHandler = new Solrato.InstrumentCommunication.EventArgs.ConnectionStateChangedEventHandler(this._dipLinkJack_ConnectionStateChanged);
                Solrato.InstrumentCommunication.EventArgs.ReadyEventHandler readyHandler = new Solrato.InstrumentCommunication.EventArgs.ReadyEventHandler(this._dipLinkJack_Ready);
                InstrumentLink link = this.__dipLinkJack;
                if (link != null)
                {
                    link.ConnectionStateChanged -= stateHandler;
                    link.Ready -= readyHandler;
                }

                this.__dipLinkJack = value;
                link = this.__dipLinkJack;
                if (link != null)
                {
                    link.ConnectionStateChanged += stateHandler;
                    link.Ready += readyHandler;
                }
            }
        }

    }
}
