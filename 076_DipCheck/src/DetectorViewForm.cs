/*
 * Shows detector images read from the instrument in a grid control, with pixel and row curve
 * charts, and lets the user save, open, export, copy and combine those images. A read starts in
 * StartInstrumentCommands, which gives the first queued command to each of two jack links. Each
 * link's Ready event parses its captured text into rows through ParseAndAddResultToDetectorChart
 * and AddToDetector, then takes the next command from the shared _commandon list. When the list is
 * empty and no link is busy, the page is finished and the charts are refreshed. A third, fast link
 * runs a monitor command whose binary output streams frames through FastDetectorReader into the
 * same row displayer. Settings come from the InstrumentHandler's UsedSettings, or from
 * OpenSettings after a .det file is loaded, and SetEnableStateOnGUI is re-run after most events to
 * derive control states from connection, fetch state and link activity.
 */
using Solrato.InstrumentCommunication;
using Solrato.InstrumentCommunication.EventArgs;
using Mimera.GALSATIX.Chart;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;

namespace DipCheck
{
    public class DetectorViewForm : Form
    {
        #region private member variables

        /// <summary>
        /// Backing field for the instrument handler that owns UsedSettings, builds the read
        /// commands and maps diode rows to logical rows.
        /// </summary>
        private InstrumentHandler __instrumentHandlerOrginal;

        /// <summary>
        /// Every property below whose setter lists delegates follows one pattern: handlers are
        /// detached from the old instance and attached to the new one, so assigning a new object
        /// moves the subscriptions with it. Removal works even though a fresh delegate is built
        /// each time, because delegates compare equal by target and method. Here the handler's
        /// AllConfigSettingsLoaded event triggers service-mode syncing, and StateChanged drives the
        /// initiating status panel.
        /// </summary>
        private InstrumentHandler _instrumentHandlerOrginal
        {
            get
            {
                return __instrumentHandlerOrginal;
            }

            // MethodImplOptions.Synchronized makes the setter lock the form instance, so two
            // threads cannot interleave detaching and attaching handlers on the same property.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                DipCheck.InstrumentHandler.AllConfigSettingsLoadedEventHandler AllConfigSettingsLoadedDelegate = new DipCheck.InstrumentHandler.AllConfigSettingsLoadedEventHandler(AllConfigSettingsLoaded);
                DipCheck.InstrumentHandler.StateChangedEventHandler _settingsOrginal_StateChangedDelegate = new DipCheck.InstrumentHandler.StateChangedEventHandler(_settingsOrginal_StateChanged);
                if (__instrumentHandlerOrginal != null)
                {
                    __instrumentHandlerOrginal.AllConfigSettingsLoaded -= AllConfigSettingsLoadedDelegate;
                    __instrumentHandlerOrginal.StateChanged -= _settingsOrginal_StateChangedDelegate;
                }

                __instrumentHandlerOrginal = value;
                if (__instrumentHandlerOrginal != null)
                {
                    __instrumentHandlerOrginal.AllConfigSettingsLoaded += AllConfigSettingsLoadedDelegate;
                    __instrumentHandlerOrginal.StateChanged += _settingsOrginal_StateChangedDelegate;
                }
            }
        }

        private Panel _detectorViewPanel;
        /// <summary>
        /// The panel that holds the grid control; its Resize event recenters and rescales the grid
        /// through InitDetectorViewerGridControl.
        /// </summary>
        internal virtual Panel detectorViewPanel
        {
            get { return _detectorViewPanel; }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler detectorViewPanel_ResizeDelegate = new EventHandler(detectorViewPanel_Resize);
                if (_detectorViewPanel != null)
                {
                    _detectorViewPanel.Resize -= detectorViewPanel_ResizeDelegate;
                }

                _detectorViewPanel = value;
                if (_detectorViewPanel != null)
                {
                    _detectorViewPanel.Resize += detectorViewPanel_ResizeDelegate;
                }
            }
        }

        private DetectorViewUserControl _detectorViewControl;
        /// <summary>
        /// The detector grid control; its bar and cell click events choose which row or pixel curve
        /// the charts show.
        /// </summary>
        internal virtual DetectorViewUserControl detectorViewControl
        {
            get { return _detectorViewControl; }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                DetectorViewUserControl.RightBarClickEventHandler detectorViewControl_RightBarClickDelegate = new DetectorViewUserControl.RightBarClickEventHandler(detectorViewControl_RightBarClick);
                DetectorViewUserControl.BottomBarClickEventHandler detectorViewControl_BottomBarClickDelegate = new DetectorViewUserControl.BottomBarClickEventHandler(detectorViewControl_BottomBarClick);
                DetectorViewUserControl.UpdateDataEventHandler detectorViewControl_UpdateDataDelegate = new DetectorViewUserControl.UpdateDataEventHandler(detectorViewControl_UpdateData);
                DetectorViewUserControl.CellClickEventHandler detectorViewControl_CellClickDelegate = new DetectorViewUserControl.CellClickEventHandler(detectorViewControl_CellClick);
                if (_detectorViewControl != null)
                {
                    _detectorViewControl.RightBarClick -= detectorViewControl_RightBarClickDelegate;
                    _detectorViewControl.BottomBarClick -= detectorViewControl_BottomBarClickDelegate;
                    _detectorViewControl.UpdateData -= detectorViewControl_UpdateDataDelegate;
                    _detectorViewControl.CellClick -= detectorViewControl_CellClickDelegate;
                }

                _detectorViewControl = value;
                if (_detectorViewControl != null)
                {
                    _detectorViewControl.RightBarClick += detectorViewControl_RightBarClickDelegate;
                    _detectorViewControl.BottomBarClick += detectorViewControl_BottomBarClickDelegate;
                    _detectorViewControl.UpdateData += detectorViewControl_UpdateDataDelegate;
                    _detectorViewControl.CellClick += detectorViewControl_CellClickDelegate;
                }
            }
        }

        /// <summary>
        /// Command strings still waiting to run for the current read page. StartInstrumentCommands
        /// fills it and removes the first two entries, and the shared Ready handler removes one
        /// more entry each time a link finishes, so both jack links drain the same list.
        /// </summary>
        private ArrayList _commandon;
        /// <summary>
        /// Modeless dialogs that are created on first use, owned by this form and shown again on
        /// later clicks.
        /// </summary>
        private LightDialog _lightForm;
        private LedLastCurrentDialog _ledLastForm;
        /// <summary>
        /// Snapshots of the image rows and a cloned copy of the settings, taken by the Store Image
        /// menu items and combined by CalculateNewImageFromSlots.
        /// </summary>
        private Slot _slot1;
        private Slot _slot2;

        /// <summary>
        /// Writes row data into detectorViewControl; both the command-based read path and the
        /// streaming monitor path draw through it.
        /// </summary>
        private DetectorRowsDisplayer _detectorRowsDisplayer;

        /// <summary>
        /// Assembles binary monitor output into complete frames and keeps the frame and
        /// dropped-frame counts shown in the status bar.
        /// </summary>
        private FastDetectorReader _fastDetectorReader;

        // The jack links are used for the read commands while the fast link is used for the monitor command.

        private InstrumentLink __dipLinkJack1;
        /// <summary>
        /// First jack link; its Ready handler parses the captured output and feeds the next queued
        /// command to this link.
        /// </summary>
        private InstrumentLink _dipLinkJack1
        {
            get
            {
                return __dipLinkJack1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                ConnectionStateChangedEventHandler _dipLinkJack_ConnectionStateChangedDelegate = new ConnectionStateChangedEventHandler(_dipLinkJack_ConnectionStateChanged);
                ReadyEventHandler _dipLinkJack1_ReadyDelegate = new ReadyEventHandler(_dipLinkJack1_Ready);
                if (__dipLinkJack1 != null)
                {
                    __dipLinkJack1.ConnectionStateChanged -= _dipLinkJack_ConnectionStateChangedDelegate;
                    __dipLinkJack1.Ready -= _dipLinkJack1_ReadyDelegate;
                }

                __dipLinkJack1 = value;
                if (__dipLinkJack1 != null)
                {
                    __dipLinkJack1.ConnectionStateChanged += _dipLinkJack_ConnectionStateChangedDelegate;
                    __dipLinkJack1.Ready += _dipLinkJack1_ReadyDelegate;
                }
            }
        }

        private InstrumentLink __dipLinkJack2;
        /// <summary>
        /// Subscribes the same two handlers as _dipLinkJack1, so the Ready handler works from its
        /// sender instead of assuming which link finished.
        /// </summary>
        private InstrumentLink _dipLinkJack2
        {
            get
            {
                return __dipLinkJack2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                ConnectionStateChangedEventHandler _dipLinkJack_ConnectionStateChangedDelegate = new ConnectionStateChangedEventHandler(_dipLinkJack_ConnectionStateChanged);
                ReadyEventHandler _dipLinkJack1_ReadyDelegate = new ReadyEventHandler(_dipLinkJack1_Ready);
                if (__dipLinkJack2 != null)
                {
                    __dipLinkJack2.ConnectionStateChanged -= _dipLinkJack_ConnectionStateChangedDelegate;
                    __dipLinkJack2.Ready -= _dipLinkJack1_ReadyDelegate;
                }

                __dipLinkJack2 = value;
                if (__dipLinkJack2 != null)
                {
                    __dipLinkJack2.ConnectionStateChanged += _dipLinkJack_ConnectionStateChangedDelegate;
                    __dipLinkJack2.Ready += _dipLinkJack1_ReadyDelegate;
                }
            }
        }

        private InstrumentLink __dipLinkFast;
        /// <summary>
        /// Fast link for monitoring: Output text starts a new readout, BinaryOutput carries frame
        /// bytes, and Ready means the monitor command has ended.
        /// </summary>
        private InstrumentLink _dipLinkFast
        {
            get
            {
                return __dipLinkFast;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                OutputEventHandler _dipLinkFast_OutputDelegate = new OutputEventHandler(_dipLinkFast_Output);
                BinaryOutputEventHandler _dipLinkFast_BinaryOutputDelegate = new BinaryOutputEventHandler(_dipLinkFast_BinaryOutput);
                ReadyEventHandler _dipLinkFast_ReadyDelegate = new ReadyEventHandler(_dipLinkFast_Ready);
                if (__dipLinkFast != null)
                {
                    __dipLinkFast.Output -= _dipLinkFast_OutputDelegate;
                    __dipLinkFast.BinaryOutput -= _dipLinkFast_BinaryOutputDelegate;
                    __dipLinkFast.Ready -= _dipLinkFast_ReadyDelegate;
                }

                __dipLinkFast = value;
                if (__dipLinkFast != null)
                {
                    __dipLinkFast.Output += _dipLinkFast_OutputDelegate;
                    __dipLinkFast.BinaryOutput += _dipLinkFast_BinaryOutputDelegate;
                    __dipLinkFast.Ready += _dipLinkFast_ReadyDelegate;
                }
            }
        }

        private System.Windows.Forms.Integration.ElementHost __pixelChartHost;
        /// <summary>
        /// ElementHost embeds the WPF ChartControl that Init creates; the host itself has no event
        /// wiring.
        /// </summary>
        internal virtual System.Windows.Forms.Integration.ElementHost _pixelChartHost
        {
            get { return __pixelChartHost; }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __pixelChartHost = value;
            }
        }

        private System.Windows.Forms.Integration.ElementHost __rowChartHost;
        internal virtual System.Windows.Forms.Integration.ElementHost _rowChartHost
        {
            get { return __rowChartHost; }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __rowChartHost = value;
            }
        }

        /// <summary>
        /// Chart managers that draw pixel and row curves. They pull data through the GetPixelData
        /// and GetRowData callbacks passed to them in Init.
        /// </summary>
        private ChartManager _currentPixelCurves;
        private ChartManager _currentRowCurves;

        private ChartControl __pixelChart;
        /// <summary>
        /// Double-clicking a chart undoes its zoom; the row chart property below is wired the same
        /// way.
        /// </summary>
        private ChartControl _pixelChart
        {
            get
            {
                return __pixelChart;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                System.Windows.Input.MouseButtonEventHandler _pixelChart_DoubleClickDelegate = new System.Windows.Input.MouseButtonEventHandler(_pixelChart_DoubleClick);
                if (__pixelChart != null)
                {
                    __pixelChart.MouseDoubleClick -= _pixelChart_DoubleClickDelegate;
                }

                __pixelChart = value;
                if (__pixelChart != null)
                {
                    __pixelChart.MouseDoubleClick += _pixelChart_DoubleClickDelegate;
                }
            }
        }

        private Button __ledLastCurrentButton;
        internal virtual Button _ledLastCurrentButton
        {
            get
            {
                return __ledLastCurrentButton;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler _ledLastCurrentButton_ClickDelegate = new EventHandler(_ledLastCurrentButton_Click);
                if (__ledLastCurrentButton != null)
                {
                    __ledLastCurrentButton.Click -= _ledLastCurrentButton_ClickDelegate;
                }

                __ledLastCurrentButton = value;
                if (__ledLastCurrentButton != null)
                {
                    __ledLastCurrentButton.Click += _ledLastCurrentButton_ClickDelegate;
                }
            }
        }

        private CheckBox __readFromFileCheckBox;
        internal virtual CheckBox _readFromFileCheckBox
        {
            get
            {
                return __readFromFileCheckBox;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __readFromFileCheckBox = value;
            }
        }

        private ChartControl __rowChart;
        private ChartControl _rowChart
        {
            get
            {
                return __rowChart;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                System.Windows.Input.MouseButtonEventHandler _rowChart_DoubleClickDelegate = new System.Windows.Input.MouseButtonEventHandler(_rowChart_DoubleClick);
                if (__rowChart != null)
                {
                    __rowChart.MouseDoubleClick -= _rowChart_DoubleClickDelegate;
                }

                __rowChart = value;
                if (__rowChart != null)
                {
                    __rowChart.MouseDoubleClick += _rowChart_DoubleClickDelegate;
                }
            }
        }

        /// <summary>
        /// Only Click is subscribed, not CheckedChanged. Setting Checked from code, as Init and
        /// _settingsButton_Click do, therefore does not run serviceCheckBoxClicked, and the
        /// settings stay as they are.
        /// </summary>
        private CheckBox __serviceCheckBox;
        internal virtual CheckBox _serviceCheckBox
        {
            get
            {
                return __serviceCheckBox;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler serviceCheckBoxClickedDelegate = new EventHandler(serviceCheckBoxClicked);
                if (__serviceCheckBox != null)
                {
                    __serviceCheckBox.Click -= serviceCheckBoxClickedDelegate;
                }

                __serviceCheckBox = value;
                if (__serviceCheckBox != null)
                {
                    __serviceCheckBox.Click += serviceCheckBoxClickedDelegate;
                }
            }
        }

        private MenuItem __windowPopupMenuItem;
        internal virtual MenuItem _windowPopupMenuItem
        {
            get
            {
                return __windowPopupMenuItem;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __windowPopupMenuItem = value;
            }
        }

        private Button _ServiceReadButton;
        internal virtual Button ServiceReadButton
        {
            get
            {
                return _ServiceReadButton;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler ServiceReadButton_ClickDelegate = new EventHandler(ServiceReadButton_Click);
                if (_ServiceReadButton != null)
                {
                    _ServiceReadButton.Click -= ServiceReadButton_ClickDelegate;
                }

                _ServiceReadButton = value;
                if (_ServiceReadButton != null)
                {
                    _ServiceReadButton.Click += ServiceReadButton_ClickDelegate;
                }
            }
        }

        private DoubleTrackBar __exposureTrackBar;
        /// <summary>
        /// The vertical exposure slider. Its max thumb sets the image's minimum exposure and its
        /// min thumb sets the maximum; the ShowToolTip event shows the value under the thumb being
        /// moved.
        /// </summary>
        internal virtual DoubleTrackBar _exposureTrackBar
        {
            get
            {
                return __exposureTrackBar;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler _exposureTrackBar_MaxValueChangedDelegate = new EventHandler(_exposureTrackBar_MaxValueChanged);
                EventHandler _exposureTrackBar_MinValueChangedDelegate = new EventHandler(_exposureTrackBar_MinValueChanged);
                EventHandler<ShowToolTipEventArgs> _exposureTrackBar_ShowToolTipDelegate = new EventHandler<ShowToolTipEventArgs>(_exposureTrackBar_ShowToolTip);
                if (__exposureTrackBar != null)
                {
                    __exposureTrackBar.MaxValueChanged -= _exposureTrackBar_MaxValueChangedDelegate;
                    __exposureTrackBar.MinValueChanged -= _exposureTrackBar_MinValueChangedDelegate;
                    __exposureTrackBar.ShowToolTip -= _exposureTrackBar_ShowToolTipDelegate;
                }

                __exposureTrackBar = value;
                if (__exposureTrackBar != null)
                {
                    __exposureTrackBar.MaxValueChanged += _exposureTrackBar_MaxValueChangedDelegate;
                    __exposureTrackBar.MinValueChanged += _exposureTrackBar_MinValueChangedDelegate;
                    __exposureTrackBar.ShowToolTip += _exposureTrackBar_ShowToolTipDelegate;
                }
            }
        }

        private MenuItem __optionsShowExposureMenu;
        internal virtual MenuItem _optionsShowExposureMenu
        {
            get
            {
                return __optionsShowExposureMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler optionsShowExposureMenuClickedDelegate = new EventHandler(_optionsShowExposureMenu_Click);
                if (__optionsShowExposureMenu != null)
                {
                    __optionsShowExposureMenu.Click -= optionsShowExposureMenuClickedDelegate;
                }

                __optionsShowExposureMenu = value;
                if (__optionsShowExposureMenu != null)
                {
                    __optionsShowExposureMenu.Click += optionsShowExposureMenuClickedDelegate;
                }
            }
        }

        private StatusBarPanel __exposurePanel;
        internal virtual StatusBarPanel _exposurePanel
        {
            get
            {
                return __exposurePanel;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __exposurePanel = value;
            }
        }

        private MenuItem __fixedExposureMenu;
        internal virtual MenuItem _fixedExposureMenu
        {
            get
            {
                return __fixedExposureMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler _fixedExposureMenu_ClickDelegate = new EventHandler(_fixedExposureMenu_Click);
                if (__fixedExposureMenu != null)
                {
                    __fixedExposureMenu.Click -= _fixedExposureMenu_ClickDelegate;
                }

                __fixedExposureMenu = value;
                if (__fixedExposureMenu != null)
                {
                    __fixedExposureMenu.Click += _fixedExposureMenu_ClickDelegate;
                }
            }
        }

        private MenuItem __exposureSeparatorMenu;
        internal virtual MenuItem _exposureSeparatorMenu
        {
            get
            {
                return __exposureSeparatorMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __exposureSeparatorMenu = value;
            }
        }

        private Button __autoExposureButton;
        internal virtual Button _autoExposureButton
        {
            get
            {
                return __autoExposureButton;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler _autoExposureButton_ClickDelegate = new EventHandler(_autoExposureButton_Click);
                if (__autoExposureButton != null)
                {
                    __autoExposureButton.Click -= _autoExposureButton_ClickDelegate;
                }

                __autoExposureButton = value;
                if (__autoExposureButton != null)
                {
                    __autoExposureButton.Click += _autoExposureButton_ClickDelegate;
                }
            }
        }

        private MenuItem __autoExposureMenu;
        internal virtual MenuItem _autoExposureMenu
        {
            get
            {
                return __autoExposureMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler _autoExposureMenu_ClickDelegate = new EventHandler(_autoExposureMenu_Click);
                if (__autoExposureMenu != null)
                {
                    __autoExposureMenu.Click -= _autoExposureMenu_ClickDelegate;
                }

                __autoExposureMenu = value;
                if (__autoExposureMenu != null)
                {
                    __autoExposureMenu.Click += _autoExposureMenu_ClickDelegate;
                }
            }
        }

        private MenuItem __toolsSubtractSlotsAddOffsetMenu;
        internal virtual MenuItem _toolsSubtractSlotsAddOffsetMenu
        {
            get
            {
                return __toolsSubtractSlotsAddOffsetMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler _toolsSubtractSlotsAddOffsetMenu_ClickDelegate = new EventHandler(_toolsSubtractSlotsAddOffsetMenu_Click);
                if (__toolsSubtractSlotsAddOffsetMenu != null)
                {
                    __toolsSubtractSlotsAddOffsetMenu.Click -= _toolsSubtractSlotsAddOffsetMenu_ClickDelegate;
                }

                __toolsSubtractSlotsAddOffsetMenu = value;
                if (__toolsSubtractSlotsAddOffsetMenu != null)
                {
                    __toolsSubtractSlotsAddOffsetMenu.Click += _toolsSubtractSlotsAddOffsetMenu_ClickDelegate;
                }
            }
        }

        private Button _MonitorButton;
        internal virtual Button MonitorButton
        {
            get
            {
                return _MonitorButton;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler MonitorButton_ClickDelegate = new EventHandler(MonitorButton_Click);
                if (_MonitorButton != null)
                {
                    _MonitorButton.Click -= MonitorButton_ClickDelegate;
                }

                _MonitorButton = value;
                if (_MonitorButton != null)
                {
                    _MonitorButton.Click += MonitorButton_ClickDelegate;
                }
            }
        }

        private StatusBarPanel __frameCountPanel;
        internal virtual StatusBarPanel _frameCountPanel
        {
            get
            {
                return __frameCountPanel;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __frameCountPanel = value;
            }
        }

        /// <summary>
        /// These captions also act as state: MonitorButton_Click compares the button text against
        /// them to decide whether to start or stop.
        /// </summary>
        private const string StartMonitoringText = "Start Monitoring";
        private const string StopMonitoringText = "Stop Monitoring";

        /// <summary>
        /// Lock shared by StartInstrumentCommands, AutomaticLightHandler.SetAutomaticLightLevel and
        /// the close handler, so starting commands, setting the light level and closing the links
        /// cannot overlap. It is created in DipLinkInit, which must run before any of them.
        /// </summary>
        private object _dipLinkExitCodeLockObject;

        /// <summary>
        /// Cleared in Init and set once the handler reports that all config settings are loaded.
        /// </summary>
        private bool _configSettingsLoaded;

        private Settings _openSettings;
        /// <summary>
        /// Settings of an image loaded from file, or null while the image comes from the
        /// instrument. The setter pushes the value to detectorViewControl first, so the control and
        /// the form always refer to the same object. SaveToFile prefers this object over
        /// UsedSettings when it is not null.
        /// </summary>
        private Settings OpenSettings
        {
            get
            {
                return _openSettings;
            }

            set
            {
                detectorViewControl.OpenSettings = value;
                _openSettings = value;
            }
        }

        /// <summary>
        /// Holds the read format, mode and row width from before service mode was switched on, so
        /// that ServiceButtonChange can restore them when it is switched off.
        /// </summary>
        private Settings _originalSettings;

        private IContainer components;

        #endregion

        #region public methods

        /// <summary>
        /// When an address is given, it is stored as a global override before InitializeComponent
        /// and Init run, so the connection code reached from Init can see the override. With a null
        /// address, this behaves like the parameterless constructor.
        /// </summary>
        public DetectorViewForm(InstrumentAddress instrumentAddress)
        {
            KeyDown += DetectorViewForm_KeyDown;
            FormClosed += DetectorView_Closed;
            _fastDetectorReader = new FastDetectorReader();
            _dipLinkFast = new InstrumentLink();
            if (instrumentAddress != null)
            {
                Global.OverridenInstrumentAddress = instrumentAddress;
                Global.OverrideInstrumentAddressInConfiguraiton = true;
            }

            InitializeComponent();
            Init();
        }

        /// <summary>
        /// KeyDown and FormClosed are hooked before the controls are built; InitializeComponent
        /// must run before Init, which uses the controls.
        /// </summary>
        public DetectorViewForm()
        {
            KeyDown += DetectorViewForm_KeyDown;
            FormClosed += DetectorView_Closed;
            _fastDetectorReader = new FastDetectorReader();
            _dipLinkFast = new InstrumentLink();
            InitializeComponent();
            Init();
        }

        #endregion

        #region protected methods

        /// <summary>
        /// Disposes the instrument handler along with the designer components when the form is
        /// disposed explicitly.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _instrumentHandlerOrginal?.Dispose();
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #endregion

        #region private control variables

        private StatusBar __statusBar;
        internal virtual StatusBar _statusBar
        {
            get
            {
                return __statusBar;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __statusBar = value;
            }
        }

        private StatusBarPanel __informationPanel;
        internal virtual StatusBarPanel _informationPanel
        {
            get
            {
                return __informationPanel;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __informationPanel = value;
            }
        }

        private StatusBarPanel __rowsPanel;
        internal virtual StatusBarPanel _rowsPanel
        {
            get
            {
                return __rowsPanel;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __rowsPanel = value;
            }
        }

        private StatusBarPanel __pixelsPanel;
        internal virtual StatusBarPanel _pixelsPanel
        {
            get
            {
                return __pixelsPanel;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __pixelsPanel = value;
            }
        }

        private Button __ReadButton;
        internal virtual Button _ReadButton
        {
            get
            {
                return __ReadButton;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler _ReadButton_ClickDelegate = new EventHandler(_ReadButton_Click);
                if (__ReadButton != null)
                {
                    __ReadButton.Click -= _ReadButton_ClickDelegate;
                }

                __ReadButton = value;
                if (__ReadButton != null)
                {
                    __ReadButton.Click += _ReadButton_ClickDelegate;
                }
            }
        }

        private Panel __detectPanel;
        internal virtual Panel _detectPanel
        {
            get
            {
                return __detectPanel;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __detectPanel = value;
            }
        }

        private Splitter __detectorSplitter;
        internal virtual Splitter _detectorSplitter
        {
            get
            {
                return __detectorSplitter;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __detectorSplitter = value;
            }
        }

        private Panel __pixelPanel;
        internal virtual Panel _pixelPanel
        {
            get
            {
                return __pixelPanel;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __pixelPanel = value;
            }
        }

        private Panel __bottomPanel;
        internal virtual Panel _bottomPanel
        {
            get
            {
                return __bottomPanel;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __bottomPanel = value;
            }
        }

        private Panel __chartPanel;
        internal virtual Panel _chartPanel
        {
            get
            {
                return __chartPanel;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __chartPanel = value;
            }
        }

        private Splitter __chartSplitter;
        internal virtual Splitter _chartSplitter
        {
            get
            {
                return __chartSplitter;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __chartSplitter = value;
            }
        }

        private Panel __rowPanel;
        internal virtual Panel _rowPanel
        {
            get
            {
                return __rowPanel;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __rowPanel = value;
            }
        }

        private Button __settingsButton;
        internal virtual Button _settingsButton
        {
            get
            {
                return __settingsButton;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler _settingsButton_ClickDelegate = new EventHandler(_settingsButton_Click);
                if (__settingsButton != null)
                {
                    __settingsButton.Click -= _settingsButton_ClickDelegate;
                }

                __settingsButton = value;
                if (__settingsButton != null)
                {
                    __settingsButton.Click += _settingsButton_ClickDelegate;
                }
            }
        }

        private Button __lightButton;
        internal virtual Button _lightButton
        {
            get
            {
                return __lightButton;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler _lightButton_ClickDelegate = new EventHandler(_lightButton_Click);
                if (__lightButton != null)
                {
                    __lightButton.Click -= _lightButton_ClickDelegate;
                }

                __lightButton = value;
                if (__lightButton != null)
                {
                    __lightButton.Click += _lightButton_ClickDelegate;
                }
            }
        }

        private Button __testButton;
        internal virtual Button _testButton
        {
            get
            {
                return __testButton;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler _testButton_ClickDelegate = new EventHandler(_testButton_Click);
                if (__testButton != null)
                {
                    __testButton.Click -= _testButton_ClickDelegate;
                }

                __testButton = value;
                if (__testButton != null)
                {
                    __testButton.Click += _testButton_ClickDelegate;
                }
            }
        }

        private System.Windows.Forms.StatusBarPanel __initiatingPanel;
        internal virtual StatusBarPanel _initiatingPanel
        {
            get
            {
                return __initiatingPanel;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __initiatingPanel = value;
            }
        }

        private MainMenu __MainMenu;
        internal virtual MainMenu _MainMenu
        {
            get
            {
                return __MainMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __MainMenu = value;
            }
        }

        private MenuItem __optionsMenu;
        internal virtual MenuItem _optionsMenu
        {
            get
            {
                return __optionsMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __optionsMenu = value;
            }
        }

        private MenuItem __optionsShowGridlinesMenu;
        internal virtual MenuItem _optionsShowGridlinesMenu
        {
            get
            {
                return __optionsShowGridlinesMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler _optionsShowGridlinesMenu_ClickDelegate = new EventHandler(_optionsShowGridlinesMenu_Click);
                if (__optionsShowGridlinesMenu != null)
                {
                    __optionsShowGridlinesMenu.Click -= _optionsShowGridlinesMenu_ClickDelegate;
                }

                __optionsShowGridlinesMenu = value;
                if (__optionsShowGridlinesMenu != null)
                {
                    __optionsShowGridlinesMenu.Click += _optionsShowGridlinesMenu_ClickDelegate;
                }
            }
        }

        private MenuItem __optionsShowtooltipsMenu;
        internal virtual MenuItem _optionsShowtooltipsMenu
        {
            get
            {
                return __optionsShowtooltipsMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler _optionsShowtooltipsMenu_ClickDelegate = new EventHandler(_optionsShowtooltipsMenu_Click);
                if (__optionsShowtooltipsMenu != null)
                {
                    __optionsShowtooltipsMenu.Click -= _optionsShowtooltipsMenu_ClickDelegate;
                }

                __optionsShowtooltipsMenu = value;
                if (__optionsShowtooltipsMenu != null)
                {
                    __optionsShowtooltipsMenu.Click += _optionsShowtooltipsMenu_ClickDelegate;
                }
            }
        }

        private MenuItem __aboutMenu;
        internal virtual MenuItem _aboutMenu
        {
            get
            {
                return __aboutMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __aboutMenu = value;
            }
        }

        private MenuItem __aboutMenuItem;
        internal virtual MenuItem _aboutMenuItem
        {
            get
            {
                return __aboutMenuItem;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler _aboutMenuItem_ClickDelegate = new EventHandler(_aboutMenuItem_Click);
                if (__aboutMenuItem != null)
                {
                    __aboutMenuItem.Click -= _aboutMenuItem_ClickDelegate;
                }

                __aboutMenuItem = value;
                if (__aboutMenuItem != null)
                {
                    __aboutMenuItem.Click += _aboutMenuItem_ClickDelegate;
                }
            }
        }

        private MenuItem __fileMenu;
        internal virtual MenuItem _fileMenu
        {
            get
            {
                return __fileMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __fileMenu = value;
            }
        }

        private MenuItem __fileExportMenu;
        internal virtual MenuItem _fileExportMenu
        {
            get
            {
                return __fileExportMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler _fileExportMenu_ClickDelegate = new EventHandler(_fileExportMenu_Click);
                if (__fileExportMenu != null)
                {
                    __fileExportMenu.Click -= _fileExportMenu_ClickDelegate;
                }

                __fileExportMenu = value;
                if (__fileExportMenu != null)
                {
                    __fileExportMenu.Click += _fileExportMenu_ClickDelegate;
                }
            }
        }

        private MenuItem __editMenu;
        internal virtual MenuItem _editMenu
        {
            get
            {
                return __editMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __editMenu = value;
            }
        }

        private MenuItem __editCopyMenu;
        internal virtual MenuItem _editCopyMenu
        {
            get
            {
                return __editCopyMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler _editCopyMenu_ClickDelegate = new EventHandler(_editCopyMenu_Click);
                if (__editCopyMenu != null)
                {
                    __editCopyMenu.Click -= _editCopyMenu_ClickDelegate;
                }

                __editCopyMenu = value;
                if (__editCopyMenu != null)
                {
                    __editCopyMenu.Click += _editCopyMenu_ClickDelegate;
                }
            }
        }

        private MenuItem __editCopyAsTextMenu;
        internal virtual MenuItem _editCopyAsTextMenu
        {
            get
            {
                return __editCopyAsTextMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler _editCopyAsTextMenu_ClickDelegate = new EventHandler(_editCopyAsTextMenu_Click);
                if (__editCopyAsTextMenu != null)
                {
                    __editCopyAsTextMenu.Click -= _editCopyAsTextMenu_ClickDelegate;
                }

                __editCopyAsTextMenu = value;
                if (__editCopyAsTextMenu != null)
                {
                    __editCopyAsTextMenu.Click += _editCopyAsTextMenu_ClickDelegate;
                }
            }
        }

        private MenuItem __fileSaveAsMenu;
        internal virtual MenuItem _fileSaveAsMenu
        {
            get
            {
                return __fileSaveAsMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler _fileSaveAsMenu_ClickDelegate = new EventHandler(_fileSaveAsMenu_Click);
                if (__fileSaveAsMenu != null)
                {
                    __fileSaveAsMenu.Click -= _fileSaveAsMenu_ClickDelegate;
                }

                __fileSaveAsMenu = value;
                if (__fileSaveAsMenu != null)
                {
                    __fileSaveAsMenu.Click += _fileSaveAsMenu_ClickDelegate;
                }
            }
        }

        private MenuItem __fileOpenMenu;
        internal virtual MenuItem _fileOpenMenu
        {
            get
            {
                return __fileOpenMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler _fileOpenMenu_ClickDelegate = new EventHandler(_fileOpenMenu_Click);
                if (__fileOpenMenu != null)
                {
                    __fileOpenMenu.Click -= _fileOpenMenu_ClickDelegate;
                }

                __fileOpenMenu = value;
                if (__fileOpenMenu != null)
                {
                    __fileOpenMenu.Click += _fileOpenMenu_ClickDelegate;
                }
            }
        }

        private MenuItem __toolsMenu;
        internal virtual MenuItem _toolsMenu
        {
            get
            {
                return __toolsMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __toolsMenu = value;
            }
        }

        private MenuItem __toolsReadDetectorMenu;
        internal virtual MenuItem _toolsReadDetectorMenu
        {
            get
            {
                return __toolsReadDetectorMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler _toolsReadDetectorMenu_ClickDelegate = new EventHandler(_toolsReadDetectorMenu_Click);
                if (__toolsReadDetectorMenu != null)
                {
                    __toolsReadDetectorMenu.Click -= _toolsReadDetectorMenu_ClickDelegate;
                }

                __toolsReadDetectorMenu = value;
                if (__toolsReadDetectorMenu != null)
                {
                    __toolsReadDetectorMenu.Click += _toolsReadDetectorMenu_ClickDelegate;
                }
            }
        }

        private MenuItem __toolsDetectorRowsMenu;
        internal virtual MenuItem _toolsDetectorRowsMenu
        {
            get
            {
                return __toolsDetectorRowsMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // The Read Options menu item (F3) is wired to _settingsButton_Click, so the menu
                // and the button open the same dialog.
                EventHandler _optionsMenuClickDelegate = new EventHandler(_settingsButton_Click);
                if (__toolsDetectorRowsMenu != null)
                {
                    __toolsDetectorRowsMenu.Click -= _optionsMenuClickDelegate;
                }

                __toolsDetectorRowsMenu = value;
                if (__toolsDetectorRowsMenu != null)
                {
                    __toolsDetectorRowsMenu.Click += _optionsMenuClickDelegate;
                }
            }
        }

        private ToolTip __toolTip;
        internal virtual ToolTip _toolTip
        {
            get
            {
                return __toolTip;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __toolTip = value;
            }
        }

        private MenuItem __toolsSepMenu1;
        internal virtual MenuItem _toolsSepMenu1
        {
            get
            {
                return __toolsSepMenu1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __toolsSepMenu1 = value;
            }
        }

        private MenuItem __toolsStoreSlot1Menu;
        internal virtual MenuItem _toolsStoreSlot1Menu
        {
            get
            {
                return __toolsStoreSlot1Menu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler _toolsStoreSlot1Menu_ClickDelegate = new EventHandler(_toolsStoreSlot1Menu_Click);
                if (__toolsStoreSlot1Menu != null)
                {
                    __toolsStoreSlot1Menu.Click -= _toolsStoreSlot1Menu_ClickDelegate;
                }

                __toolsStoreSlot1Menu = value;
                if (__toolsStoreSlot1Menu != null)
                {
                    __toolsStoreSlot1Menu.Click += _toolsStoreSlot1Menu_ClickDelegate;
                }
            }
        }

        private MenuItem __toolsStoreSlot2Menu;
        internal virtual MenuItem _toolsStoreSlot2Menu
        {
            get
            {
                return __toolsStoreSlot2Menu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler _toolsStoreSlot2Menu_ClickDelegate = new EventHandler(_toolsStoreSlot2Menu_Click);
                if (__toolsStoreSlot2Menu != null)
                {
                    __toolsStoreSlot2Menu.Click -= _toolsStoreSlot2Menu_ClickDelegate;
                }

                __toolsStoreSlot2Menu = value;
                if (__toolsStoreSlot2Menu != null)
                {
                    __toolsStoreSlot2Menu.Click += _toolsStoreSlot2Menu_ClickDelegate;
                }
            }
        }

        private MenuItem __toolsSubtractSlotsMenu;
        internal virtual MenuItem _toolsSubtractSlotsMenu
        {
            get
            {
                return __toolsSubtractSlotsMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler _toolsSubtractSlotsMenu_ClickDelegate = new EventHandler(_toolsSubtractSlotsMenu_Click);
                if (__toolsSubtractSlotsMenu != null)
                {
                    __toolsSubtractSlotsMenu.Click -= _toolsSubtractSlotsMenu_ClickDelegate;
                }

                __toolsSubtractSlotsMenu = value;
                if (__toolsSubtractSlotsMenu != null)
                {
                    __toolsSubtractSlotsMenu.Click += _toolsSubtractSlotsMenu_ClickDelegate;
                }
            }
        }

        private CheckBox __repeatReadingCheckBox;
        internal virtual CheckBox _repeatReadingCheckBox
        {
            get
            {
                return __repeatReadingCheckBox;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler _repeatReadingCheckBox_CheckedChangedDelegate = new EventHandler(_repeatReadingCheckBox_CheckedChanged);
                if (__repeatReadingCheckBox != null)
                {
                    __repeatReadingCheckBox.CheckedChanged -= _repeatReadingCheckBox_CheckedChangedDelegate;
                }

                __repeatReadingCheckBox = value;
                if (__repeatReadingCheckBox != null)
                {
                    __repeatReadingCheckBox.CheckedChanged += _repeatReadingCheckBox_CheckedChangedDelegate;
                }
            }
        }

        private CheckBox __autoScaleRowCheckBox;
        internal virtual CheckBox _autoScaleRowCheckBox
        {
            get
            {
                return __autoScaleRowCheckBox;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler _repeatReadingCheckBox_CheckedChangedDelegate = new EventHandler(_autoScaleRowCheckBox_CheckedChanged);
                if (__autoScaleRowCheckBox != null)
                {
                    __autoScaleRowCheckBox.CheckedChanged -= _repeatReadingCheckBox_CheckedChangedDelegate;
                }

                __autoScaleRowCheckBox = value;
                if (__autoScaleRowCheckBox != null)
                {
                    __autoScaleRowCheckBox.CheckedChanged += _repeatReadingCheckBox_CheckedChangedDelegate;
                }
            }
        }

        private CheckBox __autoScalePixelCheckBox;
        internal virtual CheckBox _autoScalePixelCheckBox
        {
            get
            {
                return __autoScalePixelCheckBox;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler _autoScaleCurveCheckBox_CheckedChangedDelegate = new EventHandler(_autoScalePixelCheckBox_CheckedChanged);
                if (__autoScalePixelCheckBox != null)
                {
                    __autoScalePixelCheckBox.CheckedChanged -= _autoScaleCurveCheckBox_CheckedChangedDelegate;
                }

                __autoScalePixelCheckBox = value;
                if (__autoScalePixelCheckBox != null)
                {
                    __autoScalePixelCheckBox.CheckedChanged += _autoScaleCurveCheckBox_CheckedChangedDelegate;
                }
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Builds the controls, status panels and menus. Assigning through the properties wires
        /// each control's events as a side effect. The exposure slider spans 0 to 65535. The grid's
        /// 136 pixels and 252 rows are defaults that Init replaces from the application settings.
        /// KeyPreview is set so the form's KeyDown handler sees arrow keys before the focused
        /// control does.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(DetectorViewForm));
            this._statusBar = new System.Windows.Forms.StatusBar();
            this._informationPanel = new System.Windows.Forms.StatusBarPanel();
            this._initiatingPanel = new System.Windows.Forms.StatusBarPanel();
            this._frameCountPanel = new System.Windows.Forms.StatusBarPanel();
            this._exposurePanel = new System.Windows.Forms.StatusBarPanel();
            this._rowsPanel = new System.Windows.Forms.StatusBarPanel();
            this._pixelsPanel = new System.Windows.Forms.StatusBarPanel();
            this._ReadButton = new System.Windows.Forms.Button();
            this._detectPanel = new System.Windows.Forms.Panel();
            this.detectorViewPanel = new System.Windows.Forms.Panel();
            this._autoExposureButton = new System.Windows.Forms.Button();
            this._exposureTrackBar = new DipCheck.DoubleTrackBar();
            this.detectorViewControl = new DipCheck.DetectorViewUserControl();
            this._detectorSplitter = new System.Windows.Forms.Splitter();
            this._pixelPanel = new System.Windows.Forms.Panel();
            this._autoScalePixelCheckBox = new System.Windows.Forms.CheckBox();
            this._pixelChartHost = new System.Windows.Forms.Integration.ElementHost();
            this._bottomPanel = new System.Windows.Forms.Panel();
            this.MonitorButton = new System.Windows.Forms.Button();
            this.ServiceReadButton = new System.Windows.Forms.Button();
            this._ledLastCurrentButton = new System.Windows.Forms.Button();
            this._testButton = new System.Windows.Forms.Button();
            this._lightButton = new System.Windows.Forms.Button();
            this._settingsButton = new System.Windows.Forms.Button();
            this._serviceCheckBox = new System.Windows.Forms.CheckBox();
            this._readFromFileCheckBox = new System.Windows.Forms.CheckBox();
            this._repeatReadingCheckBox = new System.Windows.Forms.CheckBox();
            this._chartPanel = new System.Windows.Forms.Panel();
            this._rowPanel = new System.Windows.Forms.Panel();
            this._autoScaleRowCheckBox = new System.Windows.Forms.CheckBox();
            this._rowChartHost = new System.Windows.Forms.Integration.ElementHost();
            this._chartSplitter = new System.Windows.Forms.Splitter();
            this._MainMenu = new System.Windows.Forms.MainMenu(this.components);
            this._fileMenu = new System.Windows.Forms.MenuItem();
            this._fileOpenMenu = new System.Windows.Forms.MenuItem();
            this._fileSaveAsMenu = new System.Windows.Forms.MenuItem();
            this._fileExportMenu = new System.Windows.Forms.MenuItem();
            this._editMenu = new System.Windows.Forms.MenuItem();
            this._editCopyMenu = new System.Windows.Forms.MenuItem();
            this._editCopyAsTextMenu = new System.Windows.Forms.MenuItem();
            this._toolsMenu = new System.Windows.Forms.MenuItem();
            this._toolsReadDetectorMenu = new System.Windows.Forms.MenuItem();
            this._toolsDetectorRowsMenu = new System.Windows.Forms.MenuItem();
            this._toolsSepMenu1 = new System.Windows.Forms.MenuItem();
            this._fixedExposureMenu = new System.Windows.Forms.MenuItem();
            this._autoExposureMenu = new System.Windows.Forms.MenuItem();
            this._exposureSeparatorMenu = new System.Windows.Forms.MenuItem();
            this._toolsStoreSlot1Menu = new System.Windows.Forms.MenuItem();
            this._toolsStoreSlot2Menu = new System.Windows.Forms.MenuItem();
            this._toolsSubtractSlotsMenu = new System.Windows.Forms.MenuItem();
            this._toolsSubtractSlotsAddOffsetMenu = new System.Windows.Forms.MenuItem();
            this._optionsMenu = new System.Windows.Forms.MenuItem();
            this._optionsShowGridlinesMenu = new System.Windows.Forms.MenuItem();
            this._optionsShowtooltipsMenu = new System.Windows.Forms.MenuItem();
            this._optionsShowExposureMenu = new System.Windows.Forms.MenuItem();
            this._windowPopupMenuItem = new System.Windows.Forms.MenuItem();
            this._aboutMenu = new System.Windows.Forms.MenuItem();
            this._aboutMenuItem = new System.Windows.Forms.MenuItem();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this._informationPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._initiatingPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._frameCountPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._exposurePanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._rowsPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pixelsPanel)).BeginInit();
            this._detectPanel.SuspendLayout();
            this.detectorViewPanel.SuspendLayout();
            this._pixelPanel.SuspendLayout();
            this._bottomPanel.SuspendLayout();
            this._chartPanel.SuspendLayout();
            this._rowPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _statusBar
            // 
            this._statusBar.Location = new System.Drawing.Point(0, 641);
            this._statusBar.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._statusBar.Name = "_statusBar";
            this._statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this._informationPanel,
            this._initiatingPanel,
            this._frameCountPanel,
            this._exposurePanel,
            this._rowsPanel,
            this._pixelsPanel});
            this._statusBar.ShowPanels = true;
            this._statusBar.Size = new System.Drawing.Size(1550, 48);
            this._statusBar.TabIndex = 16;
            // 
            // _informationPanel
            // 
            this._informationPanel.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            this._informationPanel.MinWidth = 100;
            this._informationPanel.Name = "_informationPanel";
            this._informationPanel.Text = "Information";
            this._informationPanel.Width = 821;
            // 
            // _initiatingPanel
            // 
            this._initiatingPanel.MinWidth = 100;
            this._initiatingPanel.Name = "_initiatingPanel";
            this._initiatingPanel.Text = "Initiating:";
            this._initiatingPanel.Width = 200;
            // 
            // _frameCountPanel
            // 
            this._frameCountPanel.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            this._frameCountPanel.Name = "_frameCountPanel";
            this._frameCountPanel.Text = "Frame: 1 Drop: 2";
            this._frameCountPanel.Width = 140;
            // 
            // _exposurePanel
            // 
            this._exposurePanel.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            this._exposurePanel.Name = "_exposurePanel";
            this._exposurePanel.Text = "Exposure: 0 - 65535";
            this._exposurePanel.Width = 164;
            // 
            // _rowsPanel
            // 
            this._rowsPanel.Name = "_rowsPanel";
            this._rowsPanel.Text = "Rows:";
            // 
            // _pixelsPanel
            // 
            this._pixelsPanel.Name = "_pixelsPanel";
            this._pixelsPanel.Text = "Pixels:";
            // 
            // _ReadButton
            // 
            this._ReadButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._ReadButton.Location = new System.Drawing.Point(1378, 35);
            this._ReadButton.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._ReadButton.Name = "_ReadButton";
            this._ReadButton.Size = new System.Drawing.Size(154, 48);
            this._ReadButton.TabIndex = 6;
            this._ReadButton.Text = "Read";
            // 
            // _detectPanel
            // 
            this._detectPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._detectPanel.Controls.Add(this.detectorViewPanel);
            this._detectPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._detectPanel.Location = new System.Drawing.Point(0, 0);
            this._detectPanel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._detectPanel.Name = "_detectPanel";
            this._detectPanel.Size = new System.Drawing.Size(1550, 360);
            this._detectPanel.TabIndex = 18;
            // 
            // detectorViewPanel
            // 
            this.detectorViewPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.detectorViewPanel.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.detectorViewPanel.Controls.Add(this._autoExposureButton);
            this.detectorViewPanel.Controls.Add(this._exposureTrackBar);
            this.detectorViewPanel.Controls.Add(this.detectorViewControl);
            this.detectorViewPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.detectorViewPanel.Location = new System.Drawing.Point(0, 0);
            this.detectorViewPanel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.detectorViewPanel.Name = "detectorViewPanel";
            this.detectorViewPanel.Size = new System.Drawing.Size(1550, 360);
            this.detectorViewPanel.TabIndex = 8;
            // 
            // _autoExposureButton
            // 
            this._autoExposureButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._autoExposureButton.Location = new System.Drawing.Point(1494, 329);
            this._autoExposureButton.Name = "_autoExposureButton";
            this._autoExposureButton.Size = new System.Drawing.Size(56, 32);
            this._autoExposureButton.TabIndex = 3;
            this._autoExposureButton.Text = "Auto";
            this._autoExposureButton.UseVisualStyleBackColor = true;
            // 
            // _exposureTrackBar
            // 
            this._exposureTrackBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._exposureTrackBar.LargeChange = 5000;
            this._exposureTrackBar.Location = new System.Drawing.Point(1503, 3);
            this._exposureTrackBar.Maximum = 65535;
            this._exposureTrackBar.Minimum = 0;
            this._exposureTrackBar.MinZoom = 3417;
            this._exposureTrackBar.Name = "_exposureTrackBar";
            this._exposureTrackBar.NumberOfTickMarkes = 20;
            this._exposureTrackBar.Orientation = System.Windows.Forms.Orientation.Vertical;
            this._exposureTrackBar.Size = new System.Drawing.Size(45, 326);
            this._exposureTrackBar.SmallChange = 100;
            this._exposureTrackBar.TabIndex = 2;
            this._exposureTrackBar.Text = "DoubleTrackBar1";
            this._exposureTrackBar.ValueMax = 65535;
            this._exposureTrackBar.ValueMin = 0;
            // 
            // detectorViewControl
            // 
            this.detectorViewControl.AdjustExposure = true;
            this.detectorViewControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.detectorViewControl.BackColor = System.Drawing.Color.DarkGray;
            this.detectorViewControl.Location = new System.Drawing.Point(0, 0);
            this.detectorViewControl.Margin = new System.Windows.Forms.Padding(9, 12, 9, 120);
            this.detectorViewControl.MaxExposure = 65535;
            this.detectorViewControl.MinExposure = 0;
            this.detectorViewControl.Name = "detectorViewControl";
            this.detectorViewControl.NumberOfPixels = 136;
            this.detectorViewControl.NumberOfRows = 252;
            this.detectorViewControl.OpenSettings = null;
            this.detectorViewControl.SelectedPixel = -1;
            this.detectorViewControl.SelectedRow = -1;
            this.detectorViewControl.Separator = ";";
            this.detectorViewControl.ShowProgressMark = false;
            this.detectorViewControl.ShowToolTip = true;
            this.detectorViewControl.Size = new System.Drawing.Size(1491, 349);
            this.detectorViewControl.TabIndex = 1;
            this.detectorViewControl.UseGridLines = false;
            // 
            // _detectorSplitter
            // 
            this._detectorSplitter.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._detectorSplitter.Dock = System.Windows.Forms.DockStyle.Top;
            this._detectorSplitter.Location = new System.Drawing.Point(0, 360);
            this._detectorSplitter.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._detectorSplitter.MinSize = 300;
            this._detectorSplitter.Name = "_detectorSplitter";
            this._detectorSplitter.Size = new System.Drawing.Size(1550, 10);
            this._detectorSplitter.TabIndex = 19;
            this._detectorSplitter.TabStop = false;
            // 
            // _pixelPanel
            // 
            this._pixelPanel.Controls.Add(this._autoScalePixelCheckBox);
            this._pixelPanel.Controls.Add(this._pixelChartHost);
            this._pixelPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this._pixelPanel.Location = new System.Drawing.Point(0, 0);
            this._pixelPanel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._pixelPanel.Name = "_pixelPanel";
            this._pixelPanel.Size = new System.Drawing.Size(903, 176);
            this._pixelPanel.TabIndex = 20;
            // 
            // _autoScalePixelCheckBox
            // 
            this._autoScalePixelCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._autoScalePixelCheckBox.AutoSize = true;
            this._autoScalePixelCheckBox.BackColor = System.Drawing.SystemColors.Window;
            this._autoScalePixelCheckBox.Location = new System.Drawing.Point(800, 0);
            this._autoScalePixelCheckBox.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._autoScalePixelCheckBox.Name = "_autoScalePixelCheckBox";
            this._autoScalePixelCheckBox.Size = new System.Drawing.Size(106, 24);
            this._autoScalePixelCheckBox.TabIndex = 22;
            this._autoScalePixelCheckBox.Text = "Autoscale";
            this._autoScalePixelCheckBox.UseVisualStyleBackColor = false;
            // 
            // _pixelChartHost
            // 
            this._pixelChartHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this._pixelChartHost.Location = new System.Drawing.Point(0, 0);
            this._pixelChartHost.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._pixelChartHost.Name = "_pixelChartHost";
            this._pixelChartHost.Size = new System.Drawing.Size(903, 176);
            this._pixelChartHost.TabIndex = 23;
            this._pixelChartHost.Text = "WPFChartHost";
            this._pixelChartHost.Child = null;
            // 
            // _bottomPanel
            // 
            this._bottomPanel.Controls.Add(this.MonitorButton);
            this._bottomPanel.Controls.Add(this.ServiceReadButton);
            this._bottomPanel.Controls.Add(this._ledLastCurrentButton);
            this._bottomPanel.Controls.Add(this._testButton);
            this._bottomPanel.Controls.Add(this._lightButton);
            this._bottomPanel.Controls.Add(this._settingsButton);
            this._bottomPanel.Controls.Add(this._ReadButton);
            this._bottomPanel.Controls.Add(this._serviceCheckBox);
            this._bottomPanel.Controls.Add(this._readFromFileCheckBox);
            this._bottomPanel.Controls.Add(this._repeatReadingCheckBox);
            this._bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._bottomPanel.Location = new System.Drawing.Point(0, 546);
            this._bottomPanel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._bottomPanel.Name = "_bottomPanel";
            this._bottomPanel.Size = new System.Drawing.Size(1550, 95);
            this._bottomPanel.TabIndex = 21;
            // 
            // MonitorButton
            // 
            this.MonitorButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.MonitorButton.Location = new System.Drawing.Point(398, 35);
            this.MonitorButton.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MonitorButton.Name = "MonitorButton";
            this.MonitorButton.Size = new System.Drawing.Size(154, 48);
            this.MonitorButton.TabIndex = 33;
            this.MonitorButton.Text = "Start Monitoring";
            // 
            // ServiceReadButton
            // 
            this.ServiceReadButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ServiceReadButton.Location = new System.Drawing.Point(561, 35);
            this.ServiceReadButton.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ServiceReadButton.Name = "ServiceReadButton";
            this.ServiceReadButton.Size = new System.Drawing.Size(154, 48);
            this.ServiceReadButton.TabIndex = 32;
            this.ServiceReadButton.Text = "Service Read...";
            // 
            // _ledLastCurrentButton
            // 
            this._ledLastCurrentButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._ledLastCurrentButton.Location = new System.Drawing.Point(1052, 35);
            this._ledLastCurrentButton.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._ledLastCurrentButton.Name = "_ledLastCurrentButton";
            this._ledLastCurrentButton.Size = new System.Drawing.Size(154, 48);
            this._ledLastCurrentButton.TabIndex = 29;
            this._ledLastCurrentButton.Text = "Led Last...";
            // 
            // _testButton
            // 
            this._testButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._testButton.Location = new System.Drawing.Point(1215, 35);
            this._testButton.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._testButton.Name = "_testButton";
            this._testButton.Size = new System.Drawing.Size(154, 48);
            this._testButton.TabIndex = 5;
            this._testButton.Text = "Show Cmd...";
            // 
            // _lightButton
            // 
            this._lightButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._lightButton.Location = new System.Drawing.Point(888, 35);
            this._lightButton.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._lightButton.Name = "_lightButton";
            this._lightButton.Size = new System.Drawing.Size(154, 48);
            this._lightButton.TabIndex = 4;
            this._lightButton.Text = "Light...";
            // 
            // _settingsButton
            // 
            this._settingsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._settingsButton.Location = new System.Drawing.Point(724, 35);
            this._settingsButton.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._settingsButton.Name = "_settingsButton";
            this._settingsButton.Size = new System.Drawing.Size(154, 48);
            this._settingsButton.TabIndex = 3;
            this._settingsButton.Text = "Read Options...";
            // 
            // _serviceCheckBox
            // 
            this._serviceCheckBox.AutoSize = true;
            this._serviceCheckBox.Location = new System.Drawing.Point(39, 6);
            this._serviceCheckBox.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._serviceCheckBox.Name = "_serviceCheckBox";
            this._serviceCheckBox.Size = new System.Drawing.Size(131, 24);
            this._serviceCheckBox.TabIndex = 31;
            this._serviceCheckBox.Text = "Service Mode";
            this._serviceCheckBox.UseVisualStyleBackColor = true;
            // 
            // _readFromFileCheckBox
            // 
            this._readFromFileCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._readFromFileCheckBox.AutoSize = true;
            this._readFromFileCheckBox.Location = new System.Drawing.Point(1137, 6);
            this._readFromFileCheckBox.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._readFromFileCheckBox.Name = "_readFromFileCheckBox";
            this._readFromFileCheckBox.Size = new System.Drawing.Size(134, 24);
            this._readFromFileCheckBox.TabIndex = 30;
            this._readFromFileCheckBox.Text = "Read from file";
            this._readFromFileCheckBox.UseVisualStyleBackColor = true;
            this._readFromFileCheckBox.Visible = false;
            // 
            // _repeatReadingCheckBox
            // 
            this._repeatReadingCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._repeatReadingCheckBox.AutoSize = true;
            this._repeatReadingCheckBox.Location = new System.Drawing.Point(1362, 6);
            this._repeatReadingCheckBox.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._repeatReadingCheckBox.Name = "_repeatReadingCheckBox";
            this._repeatReadingCheckBox.Size = new System.Drawing.Size(101, 24);
            this._repeatReadingCheckBox.TabIndex = 22;
            this._repeatReadingCheckBox.Text = "Autoread";
            this._repeatReadingCheckBox.UseVisualStyleBackColor = true;
            // 
            // _chartPanel
            // 
            this._chartPanel.Controls.Add(this._rowPanel);
            this._chartPanel.Controls.Add(this._chartSplitter);
            this._chartPanel.Controls.Add(this._pixelPanel);
            this._chartPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._chartPanel.Location = new System.Drawing.Point(0, 370);
            this._chartPanel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._chartPanel.Name = "_chartPanel";
            this._chartPanel.Size = new System.Drawing.Size(1550, 176);
            this._chartPanel.TabIndex = 23;
            // 
            // _rowPanel
            // 
            this._rowPanel.Controls.Add(this._autoScaleRowCheckBox);
            this._rowPanel.Controls.Add(this._rowChartHost);
            this._rowPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._rowPanel.Location = new System.Drawing.Point(913, 0);
            this._rowPanel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._rowPanel.Name = "_rowPanel";
            this._rowPanel.Size = new System.Drawing.Size(637, 176);
            this._rowPanel.TabIndex = 24;
            // 
            // _autoScaleRowCheckBox
            // 
            this._autoScaleRowCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._autoScaleRowCheckBox.AutoSize = true;
            this._autoScaleRowCheckBox.BackColor = System.Drawing.SystemColors.Window;
            this._autoScaleRowCheckBox.Location = new System.Drawing.Point(521, 0);
            this._autoScaleRowCheckBox.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._autoScaleRowCheckBox.Name = "_autoScaleRowCheckBox";
            this._autoScaleRowCheckBox.Size = new System.Drawing.Size(106, 24);
            this._autoScaleRowCheckBox.TabIndex = 21;
            this._autoScaleRowCheckBox.Text = "Autoscale";
            this._autoScaleRowCheckBox.UseVisualStyleBackColor = false;
            // 
            // _rowChartHost
            // 
            this._rowChartHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this._rowChartHost.Location = new System.Drawing.Point(0, 0);
            this._rowChartHost.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._rowChartHost.Name = "_rowChartHost";
            this._rowChartHost.Size = new System.Drawing.Size(637, 176);
            this._rowChartHost.TabIndex = 22;
            this._rowChartHost.Text = "WpfRowChartHost";
            this._rowChartHost.Child = null;
            // 
            // _chartSplitter
            // 
            this._chartSplitter.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._chartSplitter.Location = new System.Drawing.Point(903, 0);
            this._chartSplitter.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._chartSplitter.Name = "_chartSplitter";
            this._chartSplitter.Size = new System.Drawing.Size(10, 176);
            this._chartSplitter.TabIndex = 23;
            this._chartSplitter.TabStop = false;
            // 
            // _MainMenu
            // 
            this._MainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this._fileMenu,
            this._editMenu,
            this._toolsMenu,
            this._optionsMenu,
            this._windowPopupMenuItem,
            this._aboutMenu});
            // 
            // _fileMenu
            // 
            this._fileMenu.Index = 0;
            this._fileMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this._fileOpenMenu,
            this._fileSaveAsMenu,
            this._fileExportMenu});
            this._fileMenu.MergeType = System.Windows.Forms.MenuMerge.MergeItems;
            this._fileMenu.Text = "&File";
            // 
            // _fileOpenMenu
            // 
            this._fileOpenMenu.Index = 0;
            this._fileOpenMenu.Text = "Open...";
            // 
            // _fileSaveAsMenu
            // 
            this._fileSaveAsMenu.Index = 1;
            this._fileSaveAsMenu.Text = "Save As...";
            // 
            // _fileExportMenu
            // 
            this._fileExportMenu.Index = 2;
            this._fileExportMenu.Text = "Export...";
            // 
            // _editMenu
            // 
            this._editMenu.Index = 1;
            this._editMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this._editCopyMenu,
            this._editCopyAsTextMenu});
            this._editMenu.Text = "&Edit";
            // 
            // _editCopyMenu
            // 
            this._editCopyMenu.Index = 0;
            this._editCopyMenu.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
            this._editCopyMenu.Text = "Copy";
            // 
            // _editCopyAsTextMenu
            // 
            this._editCopyAsTextMenu.Index = 1;
            this._editCopyAsTextMenu.Shortcut = System.Windows.Forms.Shortcut.CtrlT;
            this._editCopyAsTextMenu.Text = "Copy As Text";
            // 
            // _toolsMenu
            // 
            this._toolsMenu.Index = 2;
            this._toolsMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this._toolsReadDetectorMenu,
            this._toolsDetectorRowsMenu,
            this._toolsSepMenu1,
            this._fixedExposureMenu,
            this._autoExposureMenu,
            this._exposureSeparatorMenu,
            this._toolsStoreSlot1Menu,
            this._toolsStoreSlot2Menu,
            this._toolsSubtractSlotsMenu,
            this._toolsSubtractSlotsAddOffsetMenu});
            this._toolsMenu.Text = "Tools";
            // 
            // _toolsReadDetectorMenu
            // 
            this._toolsReadDetectorMenu.Index = 0;
            this._toolsReadDetectorMenu.Shortcut = System.Windows.Forms.Shortcut.F2;
            this._toolsReadDetectorMenu.Text = "Read Detector";
            // 
            // _toolsDetectorRowsMenu
            // 
            this._toolsDetectorRowsMenu.Index = 1;
            this._toolsDetectorRowsMenu.Shortcut = System.Windows.Forms.Shortcut.F3;
            this._toolsDetectorRowsMenu.Text = "Read Options...";
            // 
            // _toolsSepMenu1
            // 
            this._toolsSepMenu1.Index = 2;
            this._toolsSepMenu1.Text = "-";
            // 
            // _fixedExposureMenu
            // 
            this._fixedExposureMenu.Index = 3;
            this._fixedExposureMenu.Shortcut = System.Windows.Forms.Shortcut.F11;
            this._fixedExposureMenu.Text = "Fixed Exposure";
            // 
            // _autoExposureMenu
            // 
            this._autoExposureMenu.Index = 4;
            this._autoExposureMenu.Shortcut = System.Windows.Forms.Shortcut.F12;
            this._autoExposureMenu.Text = "Auto Exposure";
            // 
            // _exposureSeparatorMenu
            // 
            this._exposureSeparatorMenu.Index = 5;
            this._exposureSeparatorMenu.Text = "-";
            // 
            // _toolsStoreSlot1Menu
            // 
            this._toolsStoreSlot1Menu.Index = 6;
            this._toolsStoreSlot1Menu.Text = "Store Image (slot 1)";
            // 
            // _toolsStoreSlot2Menu
            // 
            this._toolsStoreSlot2Menu.Index = 7;
            this._toolsStoreSlot2Menu.Text = "Store Image (slot 2)";
            // 
            // _toolsSubtractSlotsMenu
            // 
            this._toolsSubtractSlotsMenu.Index = 8;
            this._toolsSubtractSlotsMenu.Text = "Subtract Image Abs(slot 1 - slot 2)";
            // 
            // _toolsSubtractSlotsAddOffsetMenu
            // 
            this._toolsSubtractSlotsAddOffsetMenu.Index = 9;
            this._toolsSubtractSlotsAddOffsetMenu.Text = "Subtract Image slot 1 - slot 2 + 65535";
            // 
            // _optionsMenu
            // 
            this._optionsMenu.Index = 3;
            this._optionsMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this._optionsShowGridlinesMenu,
            this._optionsShowtooltipsMenu,
            this._optionsShowExposureMenu});
            this._optionsMenu.Text = "&Options";
            // 
            // _optionsShowGridlinesMenu
            // 
            this._optionsShowGridlinesMenu.Index = 0;
            this._optionsShowGridlinesMenu.Text = "Show Gridlines";
            // 
            // _optionsShowtooltipsMenu
            // 
            this._optionsShowtooltipsMenu.Checked = true;
            this._optionsShowtooltipsMenu.Index = 1;
            this._optionsShowtooltipsMenu.Text = "Show Tooltips";
            // 
            // _optionsShowExposureMenu
            // 
            this._optionsShowExposureMenu.Checked = true;
            this._optionsShowExposureMenu.Index = 2;
            this._optionsShowExposureMenu.Text = "Show Exposure Slider";
            // 
            // _windowPopupMenuItem
            // 
            this._windowPopupMenuItem.Index = 4;
            this._windowPopupMenuItem.MdiList = true;
            this._windowPopupMenuItem.Text = "&Window";
            // 
            // _aboutMenu
            // 
            this._aboutMenu.Index = 5;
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
            // DetectorViewForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1550, 689);
            this.Controls.Add(this._chartPanel);
            this.Controls.Add(this._bottomPanel);
            this.Controls.Add(this._detectorSplitter);
            this.Controls.Add(this._detectPanel);
            this.Controls.Add(this._statusBar);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Menu = this._MainMenu;
            this.MinimumSize = new System.Drawing.Size(792, 573);
            this.Name = "DetectorViewForm";
            this.Text = "Detector View";
            ((System.ComponentModel.ISupportInitialize)(this._informationPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._initiatingPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._frameCountPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._exposurePanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._rowsPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pixelsPanel)).EndInit();
            this._detectPanel.ResumeLayout(false);
            this.detectorViewPanel.ResumeLayout(false);
            this._pixelPanel.ResumeLayout(false);
            this._pixelPanel.PerformLayout();
            this._bottomPanel.ResumeLayout(false);
            this._bottomPanel.PerformLayout();
            this._chartPanel.ResumeLayout(false);
            this._rowPanel.ResumeLayout(false);
            this._rowPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Creates the runtime objects in dependency order: the handler first, so its events are
        /// wired, then the charts before the chart managers that wrap them, then the links before
        /// SetEnableStateOnGUI and DipLinkInit read or connect them.
        /// </summary>
        private void Init()
        {
            // Assigning through the property subscribes AllConfigSettingsLoaded and StateChanged,
            // which later enable the controls.
            _instrumentHandlerOrginal = new InstrumentHandler(this, InitMode.DetectorMode);
            _configSettingsLoaded = false;
            // Starts the detector area at the height of a grid with one-pixel-high spots; the user
            // can enlarge it with the splitter.
            _detectPanel.Height = detectorViewControl.CalculateControlHeightFromSpotHeight(1);
            _pixelChart = new ChartControl() { IsZoomEnabled = true };
            _pixelChartHost.Child = _pixelChart;
            _rowChart = new ChartControl() { IsZoomEnabled = true };
            _rowChartHost.Child = _rowChart;
            // The managers keep GetPixelData and GetRowData as callbacks, so chart data is read
            // from the grid control on demand rather than copied here.
            _currentPixelCurves = new PixelChartManager(_pixelChart, _toolTip, Global.YAxisMax, GetPixelData, DipCheck.My.MySettingsProperty.Settings.bottomPixelGridLines, DipCheck.My.MySettingsProperty.Settings.leftPixelGridLines);
            _currentRowCurves = new RowChartManager(_rowChart, _toolTip, Global.YAxisMax, GetRowData, DipCheck.My.MySettingsProperty.Settings.bottomRowGridLines, DipCheck.My.MySettingsProperty.Settings.leftRowGridLines);
            // All three links are rebuilt with the current WPF dispatcher, which is where their
            // events are raised, so the handlers can touch the controls directly.
            _dipLinkJack1 = new InstrumentLink(System.Windows.Threading.Dispatcher.CurrentDispatcher, false);
            _dipLinkJack2 = new InstrumentLink(System.Windows.Threading.Dispatcher.CurrentDispatcher, false);
            _dipLinkFast = new InstrumentLink(System.Windows.Threading.Dispatcher.CurrentDispatcher, false);
            // The links are not connected yet, so this first call leaves the read controls
            // disabled; the ConnectionStateChanged and StateChanged handlers enable them later.
            SetEnableStateOnGUI();
            DipLinkInit();
            detectorViewControl.SetInstrumentHandler(_instrumentHandlerOrginal);
            _detectorRowsDisplayer = new DetectorRowsDisplayer(detectorViewControl);
            // Because only Click is subscribed, this marks service mode without applying it;
            // SyncServiceMode applies the service settings once all config settings are loaded.
            _serviceCheckBox.Checked = true;
            InitDetectorViewerGridControl();
            _frameCountPanel.Text = "";
            // Grid dimensions come from the saved settings and are narrowed to short, as the
            // control expects.
            detectorViewControl.NumberOfPixels = Convert.ToInt16(DipCheck.My.MySettingsProperty.Settings.noOfDetectorColumns);
            detectorViewControl.NumberOfRows = Convert.ToInt16(DipCheck.My.MySettingsProperty.Settings.noOfDetectorRows);
            // The snapshot that ServiceButtonChange fills and restores; it is created separately
            // from UsedSettings.
            _originalSettings = new Settings(InitMode.DetectorMode);
        }

        /// <summary>
        /// Prepares the grid for a new image under the given settings: clears the displayed rows,
        /// reapplies the gridline and tooltip options, and shows the logical row and pixel counts
        /// in the status bar.
        /// </summary>
        private void InitDetector(Settings settings)
        {
            _detectorRowsDisplayer.Clear(settings);
            detectorViewControl.UseGridLines = _optionsShowGridlinesMenu.Checked;
            _toolTip.Active = _optionsShowtooltipsMenu.Checked;
            _rowsPanel.Text = "Rows: " + Conversions.ToString(settings.LogicalRowMax);
            _pixelsPanel.Text = "Pixels: " + Conversions.ToString(settings.Pixels);
        }

        /// <summary>
        /// Splits captured command output into one text block per row and passes each block to
        /// AddToDetector. A line with "=" starts a new block and flushes the previous one; later
        /// lines are appended, joined by a space when the header line starts with R and by ";"
        /// otherwise. END_OF_DATA flushes the pending block. For example, "R12=1 2", "3 4",
        /// "END_OF_DATA" yields one call with "R12=1 2 3 4".
        /// </summary>
        private void ParseAndAddResultToDetectorChart(string result)
        {
            string data = "";
            bool rowData = false;
            string[] lines = result.Split("\n".ToCharArray());
            int lineCounter = 0;
            foreach (var line in lines)
            {
                lineCounter += 1;
                // The END_OF_DATA check comes first, so a line that holds both the marker and "="
                // ends a block and does not start one.
                if (line.IndexOf("END_OF_DATA") != -1)
                {
                    if (data.Contains("="))
                    {
                        AddToDetector(data);
                        data = "";
                    }
                }
                else if (line.IndexOf("=") != -1)
                {
                    // Text gathered before the first "=" line has no header; it is not flushed and
                    // is replaced on the next line.
                    if (data.Contains("="))
                    {
                        AddToDetector(data);
                    }
                    // The header's first letter decides how the continuation lines are joined
                    // until the next header.
                    rowData = line.StartsWith("R", StringComparison.OrdinalIgnoreCase);
                    data = line;
                }
                else
                {
                    // IIf evaluates both branches and returns an object, so the result is
                    // converted back to a string before it is appended.
                    data += Conversions.ToString(Interaction.IIf(rowData, " ", ";")) + line;
                }
            }

            // Flushes the last block when the output ends without an END_OF_DATA marker.
            if (data.Length > 0 && data.Contains("="))
            {
                AddToDetector(data);
                data = "";
            }
        }

        /// <summary>
        /// Parses one row block into a header and values, maps the header's diode row to a
        /// zero-based logical row, and draws it. Blocks with diode row 0, or whose logical row maps
        /// below 1, are dropped.
        /// </summary>
        private void AddToDetector(string spotResult)
        {
            var dipParser = new DipParser();
            DipHeader header = dipParser.ParseDip(spotResult);
            string data = string.Join(";", dipParser.GetDipData());
            // Diode row 0 means no row header was recognised, so nothing is drawn.
            if (header.DiodeRow != 0)
            {
                int diodeRow = header.DiodeRow;
                // GetLogicalRow returns a one-based row and the grid is zero-based; for example,
                // logical row 1 becomes grid row 0. Results below 0 are skipped.
                short row = (short)((short)_instrumentHandlerOrginal.GetLogicalRow(diodeRow) - 1);
                if (row >= 0)
                {
                    // When the file-reading check box is visible and checked, the row is drawn
                    // with an empty string instead of the parsed values.
                    if (_readFromFileCheckBox.Visible && _readFromFileCheckBox.Checked)
                    {
                        string data_string = "";
                        _detectorRowsDisplayer.DisplayRow(row, (short)diodeRow, ref data_string);
                    }
                    else if (string.Compare(_instrumentHandlerOrginal.UsedSettings.ProcessingUnit, "SPRAC", true) == 0)
                    {
                        // For SPRAC processing in grouped mode, the same values are drawn into
                        // GroupedRowsGrouped consecutive rows. For example, with a group of 4 and
                        // row 10, rows 10 to 13 receive identical data.
                        if (_instrumentHandlerOrginal.UsedSettings.SelectedRowMode == _instrumentHandlerOrginal.UsedSettings.GroupedRowsGrouped)
                        {
                            for (int i = 0; i <= _instrumentHandlerOrginal.UsedSettings.GroupedRowsGrouped - 1; i++)
                                _detectorRowsDisplayer.DisplayRow((short)(row + i), (short)diodeRow, ref data);
                        }
                        else
                        {
                            _detectorRowsDisplayer.DisplayRow(row, (short)diodeRow, ref data);
                        }
                    }
                    else
                    {
                        _detectorRowsDisplayer.DisplayRow(row, (short)diodeRow, ref data);
                    }
                }
            }
        }

        /// <summary>
        /// Switches the live settings into or out of service mode according to the check box.
        /// Switching on saves the read format, mode and row width into _originalSettings, with the
        /// saved amplification set to -1, then applies raw format, all rows, binning 1 and an
        /// amplification of 3 or 4. Switching off restores the saved values unless
        /// useCurrentSettings is true, in which case the current settings are kept.
        /// </summary>
        private void ServiceButtonChange(bool useCurrentSettings)
        {
            if (_serviceCheckBox.Checked)
            {
                _originalSettings.Amplification = -1;
                _originalSettings.ReadFormat = _instrumentHandlerOrginal.UsedSettings.ReadFormat;
                _originalSettings.ReadMode = _instrumentHandlerOrginal.UsedSettings.ReadMode;
                _originalSettings.AdRowWidth = _instrumentHandlerOrginal.UsedSettings.AdRowWidth;
                // Amplification is 3 when both bits 2 and 3 of SetFPGA are set and 4 otherwise.
                // For example, 13 & 12 = 12 gives 3, while 4 & 12 = 4 gives 4.
                if ((_instrumentHandlerOrginal.UsedSettings.SetFPGA & 12) == 12)
                {
                    _instrumentHandlerOrginal.UsedSettings.Amplification = 3;
                }
                else
                {
                    _instrumentHandlerOrginal.UsedSettings.Amplification = 4;
                }

                _instrumentHandlerOrginal.UsedSettings.ReadFormat = ReadFormat.Raw;
                _instrumentHandlerOrginal.UsedSettings.ReadMode = ReadMode.AllRows;
                // Binning 1, together with Raw, AllRows and an amplification of at least 3, is the
                // combination that IsServiceModeSettings checks for.
                _instrumentHandlerOrginal.ChangeBinning(1);
            }
            else if (!useCurrentSettings)
            {
                _instrumentHandlerOrginal.UsedSettings.Amplification = _originalSettings.Amplification;
                _instrumentHandlerOrginal.UsedSettings.ReadFormat = _originalSettings.ReadFormat;
                _instrumentHandlerOrginal.UsedSettings.ReadMode = _originalSettings.ReadMode;
                _instrumentHandlerOrginal.ChangeBinning(_originalSettings.AdRowWidth);
            }
        }

        private void ClearImage()
        {
            detectorViewControl.ClearImage();
        }

        /// <summary>
        /// Derives every control's state from three facts: both jack links online, the handler's
        /// fetch state Finished, and whether any link is busy. It returns at once once the form is
        /// disposed, because link events can still arrive after closing.
        /// </summary>
        private void SetEnableStateOnGUI()
        {
            if (!IsDisposed)
            {
                // The fast link does not count toward being online; IsInstrumentOnline checks only
                // the two jack links.
                bool enableState = IsInstrumentOnline() && _instrumentHandlerOrginal.UsedSettings.FetchStateOnData == FetchState.Finished;
                _serviceCheckBox.Visible = true;
                // Read is disabled while Autoread is on, because the Ready handler then starts
                // each new read itself, and while any link, including the monitor link, is busy.
                _ReadButton.Enabled = enableState && !_repeatReadingCheckBox.Checked && !DipLinkBusy();
                _toolsReadDetectorMenu.Enabled = enableState;
                _toolsStoreSlot1Menu.Enabled = enableState;
                _toolsStoreSlot2Menu.Enabled = enableState;
                _toolsSubtractSlotsMenu.Enabled = enableState;
                _repeatReadingCheckBox.Enabled = enableState;
                _serviceCheckBox.Enabled = enableState;
                _settingsButton.Enabled = enableState;
                _toolsDetectorRowsMenu.Enabled = enableState;
                _lightButton.Enabled = enableState;
                _ledLastCurrentButton.Enabled = enableState;
                _testButton.Enabled = enableState;
                // Service Read needs service mode checked; & on two bools gives the same result as
                // && here.
                ServiceReadButton.Enabled = enableState & _serviceCheckBox.Checked && !DipLinkBusy();
                // Passing false leaves the monitor link out of the busy check, so the button stays
                // enabled while monitoring and can be used to stop it.
                MonitorButton.Enabled = enableState && !DipLinkBusy(false);
                // The monitor button is shown only when the settings report a Zynq-based detector
                // board; its caption follows whether the fast link is running.
                MonitorButton.Visible = _instrumentHandlerOrginal.UsedSettings.HasZynqBasedDetectorBoard;
                MonitorButton.Text = Conversions.ToString(Interaction.IIf(_dipLinkFast.IsBusy, StopMonitoringText, StartMonitoringText));
                _autoScaleRowCheckBox.Enabled = true;
                _autoScalePixelCheckBox.Enabled = true;
                // A wait cursor is shown during a single read; during Autoread the default cursor
                // stays so the form remains usable.
                Cursor = (Cursor)Interaction.IIf(enableState && DipLinkBusy(false) && !_repeatReadingCheckBox.Checked, Cursors.WaitCursor, Cursors.Default);
            }
        }

        /// <summary>
        /// Writes the grid as tab-separated text. The header line holds the pixel numbers, and each
        /// data line starts with the one-based row number. For example, with 3 pixels the header is
        /// a tab followed by 1, 2 and 3 separated by tabs. The grid's separator is switched to tab
        /// for the export and set back to ";" afterwards.
        /// </summary>
        private void ExportToTextFile(string filePath)
        {
            var file = new StreamWriter(filePath);
            for (int i = 1, loopTo = detectorViewControl.NumberOfPixels; i <= loopTo; i++)
            {
                file.Write('\t');
                file.Write(i);
            }

            file.Write("\r\n");
            // GetRowData joins values with the control's Separator, so this changes the format of
            // every row written below.
            detectorViewControl.Separator = "\t";
            for (int i = 0, loopTo1 = detectorViewControl.NumberOfRows - 1; i <= loopTo1; i++)
                file.WriteLine(Conversions.ToString(i + 1) + "\t" + detectorViewControl.GetRowData((short)i));
            file.Close();
            detectorViewControl.Separator = ";";
        }

        #endregion

        #region public events

        /// <summary>
        /// Exposes the About menu item to code outside the form.
        /// </summary>
        public MenuItem AboutMenu
        {
            get
            {
                return _aboutMenu;
            }
        }

        /// <summary>
        /// Loads a .det image written by SaveToFile. The [DETECTOR VIEWER] section supplies the
        /// settings, with optional keys left at their defaults when absent, and every later line
        /// without "=" or a section header is one row of tab-separated values. Files without that
        /// section are ignored. A missing or non-numeric FirstRow, LastRow, Pixels or Rows value
        /// makes the conversion throw.
        /// </summary>
        private void OpenFromFile(string filePath)
        {
            var iniFile = new IniParser(filePath);
            if (iniFile.ContainsHeader("DETECTOR VIEWER"))
            {
                OpenSettings = new Settings(InitMode.DetectorMode);
                OpenSettings.DetectorRowMin = Conversions.ToInteger(iniFile.GetSetting("DETECTOR VIEWER", "FirstRow"));
                OpenSettings.DetectorRowMax = Conversions.ToInteger(iniFile.GetSetting("DETECTOR VIEWER", "LastRow"));
                // Logical rows default to the detector rows, so older files without logical keys
                // still load; the keys below override them when present.
                OpenSettings.LogicalRowMin = OpenSettings.DetectorRowMin;
                OpenSettings.LogicalRowMax = OpenSettings.DetectorRowMax;
                // Keep old value(equals to diode row) if not in file (old format)
                string tmp_string = iniFile.GetSetting("DETECTOR VIEWER", "LogicalFirstRow");
                if (tmp_string != null)
                {
                    OpenSettings.LogicalRowMin = Conversions.ToInteger(tmp_string);
                }

                tmp_string = iniFile.GetSetting("DETECTOR VIEWER", "LogicalLastRow");
                if (tmp_string != null)
                {
                    OpenSettings.LogicalRowMax = Conversions.ToInteger(tmp_string);
                }

                OpenSettings.Pixels = Conversions.ToInteger(iniFile.GetSetting("DETECTOR VIEWER", "Pixels"));
                // The comma-separated diode row list is handed to the handler so the live row
                // selection matches the file.
                string[] tempRows = iniFile.GetSetting("DETECTOR VIEWER", "Rows").Split(',');
                OpenSettings.CalibRows = tempRows;
                _instrumentHandlerOrginal.AddAndSelectRows(OpenSettings);
                tmp_string = iniFile.GetSetting("DETECTOR VIEWER", "AdCount");
                if (tmp_string != null)
                {
                    OpenSettings.AdConverters = Conversions.ToInteger(tmp_string);
                }

                tmp_string = iniFile.GetSetting("DETECTOR VIEWER", "InstrumentId");
                if (tmp_string != null)
                {
                    OpenSettings.InstrumentId = tmp_string;
                }

                tmp_string = iniFile.GetSetting("DETECTOR VIEWER", "AdScans");
                if (tmp_string != null)
                {
                    OpenSettings.AdScans = Conversions.ToInteger(tmp_string);
                }

                tmp_string = iniFile.GetSetting("DETECTOR VIEWER", "AdCycle");
                if (tmp_string != null)
                {
                    OpenSettings.AdCycle = Conversions.ToInteger(tmp_string);
                }

                tmp_string = iniFile.GetSetting("DETECTOR VIEWER", "LedLastCurrent");
                if (tmp_string != null)
                {
                    OpenSettings.LedLastCurrent = Conversions.ToInteger(tmp_string);
                }

                tmp_string = iniFile.GetSetting("DETECTOR VIEWER", "SetFPGA");
                if (tmp_string != null)
                {
                    OpenSettings.SetFPGA = Conversions.ToInteger(tmp_string);
                }
                // Init after opensettings set
                _detectorViewControl.Clear();
                // Must run after OpenSettings is filled, since it reads the row and pixel counts
                // from it.
                InitDetector(OpenSettings);
                InitDetectorViewerGridControl();
                // Important to set a tab delimiter, instead of ";"
                detectorViewControl.Separator = "\t";
                int i = 0;
                int rows = 0;
                // Rows are numbered by their position among the data lines: the first data line is
                // grid row 0 with id 1. Only lines the control accepts are counted in rows.
                foreach (string current_data in iniFile._data)
                {
                    // Skips these lines
                    if (!(current_data.IndexOf("=") != -1
                        | current_data.IndexOf("[DETECTOR VIEWER]") != -1
                        | current_data.IndexOf("[DATA]") != -1)
                        && current_data.Length > 0)
                    {
                        // The grid's separator is tab at this point, so the values are split the
                        // same way SaveToFile wrote them.
                        if (detectorViewControl.SetRowData((short)i, (short)(i + 1), current_data))
                            rows += 1;
                        i += 1;
                    }
                }

                string tmpSetting;
                OpenSettings.AdRowWidth = 1;
                tmpSetting = iniFile.GetSetting("DETECTOR VIEWER", "AdRowWidth");
                if (tmpSetting != null)
                {
                    OpenSettings.AdRowWidth = Conversions.ToInteger(tmpSetting);
                }
                else
                {
                    OpenSettings.AdRowWidth = 1;
                }

                // Caps the row width at the detector row span divided by the loaded row count. For
                // example, LastRow 252 with 126 rows gives 2, so a stored AdRowWidth of 4 becomes
                // 2. Math.Round rounds halves to even, and 252 / 100 = 2.52 gives 3.
                if (rows > 0 && OpenSettings.DetectorRowMax > 0)
                {
                    OpenSettings.AdRowWidth = Math.Min(OpenSettings.AdRowWidth, (int)Math.Round((double)OpenSettings.DetectorRowMax / rows));
                }

                // The separator is set back to ";" before the control refreshes with the new
                // settings.
                detectorViewControl.Separator = ";";
                detectorViewControl.OpenSettings = OpenSettings;
                InitDetectorViewerGridControl();
                detectorViewControl.Refresh();
            }
        }

        /// <summary>
        /// Writes the current image in the format OpenFromFile reads: a [DETECTOR VIEWER] section
        /// with settings, then a [DATA] section with one tab-separated line per grid row and no row
        /// numbers.
        /// </summary>
        private void SaveToFile(string filePath)
        {
            var file = new StreamWriter(filePath);
            var strBldRowsSelected = new StringBuilder();
            Settings settings = _instrumentHandlerOrginal.UsedSettings;
            // Copies the handler's current binning into the live settings object itself, not into
            // a copy.
            settings.AdRowWidth = _instrumentHandlerOrginal.GetBinning();
            // A file-loaded image is saved with the settings it was loaded with rather than the
            // live ones.
            if (OpenSettings != null)
                settings = OpenSettings;
            file.WriteLine("[DETECTOR VIEWER]");
            file.WriteLine("FirstRow=" + Conversions.ToString(settings.DetectorRowMin));
            file.WriteLine("LastRow=" + Conversions.ToString(settings.DetectorRowMax));
            file.WriteLine("LogicalFirstRow=" + Conversions.ToString(settings.LogicalRowMin));
            file.WriteLine("LogicalLastRow=" + Conversions.ToString(settings.LogicalRowMax));
            // Rows lists the Row numbers of the spot-map entries with FlowCell above 0,
            // comma-separated, for example "12,13,40".
            foreach (RowData i in settings.SpotMapTable)
            {
                if (i.FlowCell > 0)
                {
                    if (strBldRowsSelected.Length > 0)
                    {
                        strBldRowsSelected.Append(",");
                    }
                    int temp_Row = i.Row;
                    strBldRowsSelected.Append(temp_Row.ToString());
                }
            }

            file.WriteLine("Rows=" + strBldRowsSelected.ToString());
            file.WriteLine("AdCount=" + Conversions.ToString(settings.AdConverters));
            // The instrument keys are written only when DetectorPixelMax is not -1; otherwise the
            // file holds just the row and pixel layout.
            if (settings.DetectorPixelMax != -1)
            {
                file.WriteLine("InstrumentId=" + settings.InstrumentId);
                file.WriteLine("AdCycle=" + Conversions.ToString(settings.AdCycle));
                file.WriteLine("AdScans=" + Conversions.ToString(settings.AdScans));
                file.WriteLine("AdCutLimit=" + Conversions.ToString(settings.AdCutLimit));
                file.WriteLine("LedLastCurrent=" + Conversions.ToString(settings.LedLastCurrent));
                file.WriteLine("AdRowWidth=" + Conversions.ToString(settings.AdRowWidth));
                file.WriteLine("SetFPGA=" + Conversions.ToString(settings.SetFPGA));
            }

            file.WriteLine("SubRows=" + settings.SubRows);
            file.WriteLine("Pixels=" + Conversions.ToString(settings.Pixels));
            file.WriteLine("[DATA]");
            // Tab separator for the data lines, matching what OpenFromFile sets before calling
            // SetRowData.
            detectorViewControl.Separator = "\t";
            int j = detectorViewControl.NumberOfRows - 1;
            for (int i = 0; i <= j; i++)
            {
                file.WriteLine(detectorViewControl.GetRowData((short)i));
            }

            file.Close();
            detectorViewControl.Separator = ";";
        }

        /// <summary>
        /// Resets exposure to the full range before loading, so the new image is not shown with the
        /// previous image's exposure window.
        /// </summary>
        public void LoadFile(string fileName)
        {
            FixedExposure();
            OpenFromFile(fileName);
            Text = "Detector View - " + fileName;
        }

        /// <summary>
        /// Starts one read page. It takes the handler's command list, gives the first command to
        /// each jack link, and leaves the rest in _commandon for the Ready handler. For example,
        /// with 5 commands, jack 1 runs the first, jack 2 the second, and 3 remain queued. With one
        /// command, only jack 1 starts. SetEnableStateOnGUI runs in finally, including on the
        /// offline return.
        /// </summary>
        private void StartInstrumentCommands()
        {
            try
            {
                _detectorRowsDisplayer.BeginPage();
                // Held while the command list is replaced and the links are started, so the close
                // handler cannot disconnect links mid-start.
                lock (_dipLinkExitCodeLockObject)
                {
                    _commandon = _instrumentHandlerOrginal.GetCommando(true);
                    // The progress mark is shown only during Autoread pages of more than one
                    // command.
                    if (_repeatReadingCheckBox.Checked & _commandon.Count > 1)
                        detectorViewControl.ShowProgressMark = true;
                    else
                        detectorViewControl.ShowProgressMark = false;
                    // Let's check if we have a connection to the instrument
                    if (_instrumentHandlerOrginal.UsedSettings.FetchStateOnData == FetchState.OffLine)
                    {
                        // An offline handler stops Autoread as well, so the Ready handler does not
                        // schedule another read.
                        Interaction.MsgBox("There is no connection with the instrument.", MsgBoxStyle.Exclamation, Text);
                        SetEnableStateOnGUI();
                        _repeatReadingCheckBox.Checked = false;
                        return;
                    }

                    // Each link's captured output is cleared before its command starts, so the
                    // Ready handler parses only this command's output.
                    foreach (InstrumentLink i in new[] { _dipLinkJack1, _dipLinkJack2 })
                    {
                        if (_commandon.Count > 0)
                        {
                            string command = Conversions.ToString(_commandon[0]);
                            i.CapturedOutput = "";
                            i.StartCommand(command);
                            // Against a simulator, a wait command is queued after the read on the
                            // same link.
                            if (i.ConnectionData.IsSimulator)
                                i.QueueCommand(AutomaticLightHandler.SimulatorWaitCommand);
                            // Removes the first entry equal to the command, which is the entry
                            // just taken from index 0.
                            _commandon.Remove(command);
                            // A short pause between starting the two links.
                            System.Threading.Thread.Sleep(10);
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                Cursor = Cursors.Default;
                _repeatReadingCheckBox.Checked = false;
                ExceptionMessage.Show(ex);
            }
            finally
            {
                // Re-evaluates the controls, now that the links are busy, so Read and Service Read
                // are disabled during the read.
                SetEnableStateOnGUI();
            }
        }

        /// <summary>
        /// True when the live settings match what ServiceButtonChange applies: binning 1,
        /// amplification 3 or more, raw format and all rows.
        /// </summary>
        private bool IsServiceModeSettings()
        {
            bool ret;
            if (_instrumentHandlerOrginal.GetBinning() == 1 && _instrumentHandlerOrginal.UsedSettings.Amplification >= 3 && _instrumentHandlerOrginal.UsedSettings.ReadFormat == ReadFormat.Raw && _instrumentHandlerOrginal.UsedSettings.ReadMode == ReadMode.AllRows)
            {
                ret = true;
            }
            else
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Applies the service settings when the box is checked but the live settings do not match
        /// them yet, as after startup, where Init checks the box without applying anything.
        /// </summary>
        private void SyncServiceMode()
        {
            if (_serviceCheckBox.Checked && !IsServiceModeSettings())
            {
                ServiceButtonChange(true);
            }
        }

        /// <summary>
        /// Starts a read from the instrument when the handler confirms the connection. It drops any
        /// file-loaded settings so later saves use the live ones, applies a pending temporary LED
        /// current, resets exposure and the grid, and then starts the command loop.
        /// </summary>
        private void ReadDetectorValues()
        {
            if (_instrumentHandlerOrginal.IsCorrectlyConnected(this))
            {
                // Reset old data before reading
                OpenSettings = null;
                // -1 means no temporary LED current is pending; any other value replaces
                // LedLastCurrent before the commands are built.
                if (_instrumentHandlerOrginal.UsedSettings.TemporaryLedLastCurrent != -1)
                {
                    _instrumentHandlerOrginal.UsedSettings.LedLastCurrent = _instrumentHandlerOrginal.UsedSettings.TemporaryLedLastCurrent;
                }

                Cursor = Cursors.WaitCursor;
                // Resets the exposure window to 0-65535 so the new image is not clipped by the
                // previous image's auto exposure.
                FixedExposure();
                detectorViewControl.Refresh();
                Text = "Detector View";
                InitDetector(_instrumentHandlerOrginal.UsedSettings);
                InitDetectorViewerGridControl();
                detectorViewControl.Refresh();
                // Starts the read loop
                StartInstrumentCommands();
            }
        }

        /// <summary>
        /// Sizes the grid to the panel, leaving room on the right for the exposure controls when
        /// they are shown, then centres it. For example, with a panel 1550 wide, 56 reserved and a
        /// grid 1400 wide, Left = (1550 - 1400 - 56) / 2 = 47.
        /// </summary>
        private void InitDetectorViewerGridControl()
        {
            int exposureSplitterSpace = 0;
            if (_optionsShowExposureMenu.Checked)
            {
                exposureSplitterSpace = _autoExposureButton.Width;
            }

            detectorViewControl.ResizeToGetSameSpotSizes(detectorViewPanel.Width - exposureSplitterSpace, detectorViewPanel.Height);
            // Centring is computed in double and rounded, so odd leftover widths split within one
            // pixel.
            detectorViewControl.Left = (int)Math.Round((detectorViewPanel.Width - (double)detectorViewControl.Width - exposureSplitterSpace) / 2d);
            detectorViewControl.Top = (int)Math.Round((detectorViewPanel.Height - (double)detectorViewControl.Height) / 2d);
            detectorViewControl.BringToFront();
            // The detector splitter keeps the grid panel at least 100 high, or one spot row high
            // if that is larger.
            _detectorSplitter.MinSize = Math.Max(100, detectorViewControl.CalculateControlHeightFromSpotHeight(1));
        }

        /// <summary>
        /// Double-clicking the row chart undoes its zoom; the pixel chart handler below does the
        /// same.
        /// </summary>
        private void _rowChart_DoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            _rowChart.UndoZoom();
        }

        private void _pixelChart_DoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            _pixelChart.UndoZoom();
        }

        /// <summary>
        /// Runs when the handler has loaded its configuration. Service mode is synced first, so the
        /// controls enabled afterwards act on the final settings.
        /// </summary>
        private void AllConfigSettingsLoaded()
        {
            SyncServiceMode();
            _configSettingsLoaded = true;
            SetEnableStateOnGUI();
        }

        /// <summary>
        /// Shows the fetch state name while the handler is still initialising, for example
        /// "Initiating: OffLine", and the current binning once it is Finished, for example "Ready -
        /// Binning: 2".
        /// </summary>
        private string InitiatingPanelText(FetchState state)
        {
            string ret;
            if (state != FetchState.Finished)
            {
                ret = "Initiating: " + Enum.GetName(typeof(FetchState), state);
            }
            else
            {
                ret = "Ready - Binning: " + Conversions.ToString(_instrumentHandlerOrginal.GetBinning());
            }

            return ret;
        }

        /// <summary>
        /// Fetch state changes update the status text and re-evaluate the controls, since
        /// enableState depends on the state being Finished.
        /// </summary>
        private void _settingsOrginal_StateChanged(FetchState state)
        {
            try
            {
                _initiatingPanel.Text = InitiatingPanelText(state);
                SetEnableStateOnGUI();
            }

            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// Shared by both jack links; the information panel shows the most recently reported state,
        /// whichever link raised it.
        /// </summary>
        private void _dipLinkJack_ConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            try
            {
                _informationPanel.Text = "Connection state: " + e.State.ToString();
                SetEnableStateOnGUI();
            }

            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// Shared Ready handler for both jack links. On success, it parses the link's output, then
        /// either queues the next command on this link or, when the list is empty and the other
        /// link is done, finishes the page. Errors stop Autoread and show a message, except aborted
        /// commands and lost connections, which are ignored. The outer try also catches exceptions
        /// raised by the inner finally.
        /// </summary>
        private void _dipLinkJack1_Ready(object sender, ReadyEventArgs e)
        {
            try
            {
                // Commands can still finish after the form is disposed; returning here avoids
                // touching disposed controls.
                if (IsDisposed)
                {
                    return;
                }

                try
                {
                    var instrumentLink = (InstrumentLink)sender;
                    // A successful exit means CapturedOutput holds complete row blocks for this
                    // command.
                    if (!e.ExitCode.IsError)
                    {
                        ParseAndAddResultToDetectorChart(instrumentLink.CapturedOutput);
                        instrumentLink.CapturedOutput = "";
                        // The next command goes to the link that just finished, so the faster link
                        // takes more of the queue. Against a simulator, the wait command is queued
                        // before it.
                        if (_commandon is object && _commandon.Count > 0)
                        {
                            string command = Conversions.ToString(_commandon[0]);
                            if (instrumentLink.ConnectionData.IsSimulator)
                                instrumentLink.QueueCommand(AutomaticLightHandler.SimulatorWaitCommand);
                            instrumentLink.QueueCommand(command);
                            _commandon.Remove(command);
                            Application.DoEvents();
                        }
                        else if (DataRemaining())
                            return;
                        else
                        {
                            // Reached by the last link to finish. DataRemaining returns early
                            // while the other jack link still has output or any link, including
                            // the fast monitor link, is busy. EndPage closes the page, and the
                            // multi-selection curves are redrawn from the new image.
                            _detectorRowsDisplayer.EndPage();
                            if (!_instrumentHandlerOrginal.UsedSettings.SingleRowSelection)
                            {
                                _currentRowCurves.UpdateMultiple(_instrumentHandlerOrginal.UsedSettings.CurrentRowSelections, _autoScaleRowCheckBox.Checked, _instrumentHandlerOrginal.UsedSettings.RowSelectionsChanged);
                            }

                            if (!_instrumentHandlerOrginal.UsedSettings.SinglePixelSelection)
                            {
                                _currentPixelCurves.UpdateMultiple(_instrumentHandlerOrginal.UsedSettings.PixelSelections, _autoScalePixelCheckBox.Checked, _instrumentHandlerOrginal.UsedSettings.PixelSelectionsChanged);
                            }

                            _detectPanel.Refresh();
                            Application.DoEvents();
                            if (_repeatReadingCheckBox.Checked)
                            {
                                // The next Autoread page is posted with BeginInvoke, so it starts
                                // after this handler and its finally have returned, not nested
                                // inside them.
                                BeginInvoke(new InvokeCommandsDelegate(StartInstrumentCommands));
                            }
                        }
                    }
                    else if (!e.ExitCode.IsConnectionLost)
                    {
                        // Aborted commands and lost connections raise no dialog; other failures
                        // stop Autoread and report the exit code for the instrument type.
                        if (!e.ExitCode.IsAborted)
                        {
                            _repeatReadingCheckBox.Checked = false;
                            string instrumentType = instrumentLink.ConnectionData.InstrumentType;
                            Interaction.MsgBox(ExitCodeMessage.GenerateErrorMessage(e.ExitCode, instrumentType), MsgBoxStyle.OkOnly | MsgBoxStyle.Critical, "InstrumentError");
                        }
                    }
                }

                catch (Exception ex)
                {
                    _repeatReadingCheckBox.Checked = false;
                    ExceptionMessage.Show(ex);
                }
                finally
                {
                    // Runs on every exit path, including the early return, so the controls reflect
                    // the links' new busy state.
                    SetEnableStateOnGUI();
                }
            }

            catch (Exception ex)
            {
                _repeatReadingCheckBox.Checked = false;
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// Signature used to post StartInstrumentCommands through BeginInvoke.
        /// </summary>
        private delegate void InvokeCommandsDelegate();

        /// <summary>
        /// A text line on the monitor link marks the start of a new readout in the frame reader.
        /// </summary>
        private void _dipLinkFast_Output(object sender, OutputEventArgs e)
        {
            try
            {
                _fastDetectorReader.StartNewReadout(e.Text);
            }

            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// Binary chunks are appended until the reader reports a complete frame. The frame is then
        /// drawn and the frame and dropped-frame counts are shown, for example "Frame: 120, Drop:
        /// 3".
        /// </summary>
        private void _dipLinkFast_BinaryOutput(object sender, BinaryOutputEventArgs e)
        {
            try
            {
                _fastDetectorReader.AddBinaryData(e.data);
                if (_fastDetectorReader.IsReady())
                {
                    var data = _fastDetectorReader.GetAllData();
                    _detectorRowsDisplayer.DisplayNewData(ref data);
                    _frameCountPanel.Text = string.Format("Frame: {0}, Drop: {1}", _fastDetectorReader.FrameNumber, _fastDetectorReader.DroppedFrames);
                }
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// The monitor command has ended. The button text and control states are reset first, so
        /// they are correct even on the early return.
        /// </summary>
        private void _dipLinkFast_Ready(object sender, ReadyEventArgs e)
        {
            try
            {
                MonitorButton.Text = StartMonitoringText;
                SetEnableStateOnGUI();
                // Aborts, which happen when the user stops monitoring, and lost connections end
                // silently; any other exit clears the frame counter and shows the exit code as a
                // start failure.
                if ((e.ExitCode.IsAborted | e.IsConnectionLost))
                {
                    return;
                }

                _frameCountPanel.Text = "";
                MessageBox.Show(this, "Start Monitoring failure: " + e.ExitCode.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// Connects all three links to the configured address and creates the shared lock object.
        /// The jack links capture output, because the read path parses CapturedOutput; the fast
        /// link does not, because its data arrives through the Output and BinaryOutput events.
        /// </summary>
        private void DipLinkInit()
        {
            _dipLinkJack1.EnableCaptureOutput = true;
            _dipLinkJack1.CapturedOutput = "";
            _dipLinkJack1.Connect(Global.InstrumentConnectionAdress);
            _dipLinkJack2.EnableCaptureOutput = true;
            _dipLinkJack2.CapturedOutput = "";
            _dipLinkJack2.Connect(Global.InstrumentConnectionAdress);
            _dipLinkFast.EnableCaptureOutput = false;
            _dipLinkFast.CapturedOutput = "";
            _dipLinkFast.Connect(Global.InstrumentConnectionAdress);
            _dipLinkExitCodeLockObject = new object();
        }

        /// <summary>
        /// Online means both jack links report Online; the fast link's state is not checked.
        /// </summary>
        private bool IsInstrumentOnline()
        {
            return _dipLinkJack1.ConnectionState == Solrato.InstrumentCommunication.ConnectionState.Online && _dipLinkJack2.ConnectionState == Solrato.InstrumentCommunication.ConnectionState.Online;
        }

        /// <summary>
        /// With includeMonitoring true, a running monitor command counts as busy; with false, only
        /// the two jack links are checked.
        /// </summary>
        private bool DipLinkBusy(bool includeMonitoring = true)
        {
            bool retv;
            if (includeMonitoring && _dipLinkFast.IsBusy)
            {
                retv = true;
            }
            else
            {
                retv = _dipLinkJack1.IsBusy || _dipLinkJack2.IsBusy;
            }

            return retv;
        }

        /// <summary>
        /// True while the finishing page may still get data: either jack link holds uncleared
        /// output, or any link is busy.
        /// </summary>
        private bool DataRemaining()
        {
            return !string.IsNullOrEmpty(_dipLinkJack1.CapturedOutput) || !string.IsNullOrEmpty(_dipLinkJack2.CapturedOutput) || DipLinkBusy();
        }

        /// <summary>
        /// Chart callback taking a one-based pixel number. For example, pixel 1 reads column 0, and
        /// with 136 pixels, 0 or 137 returns null.
        /// </summary>
        private string[] GetPixelData(int pixelNumber)
        {
            string[] retArr;
            if (pixelNumber < 1 | pixelNumber > detectorViewControl.NumberOfPixels)
            {
                retArr = null;
            }
            else
            {
                short halfPixels = (short)(pixelNumber - 1);
                retArr = detectorViewControl.GetPixelData(halfPixels);
            }

            return retArr;
        }

        /// <summary>
        /// Chart callback taking a one-based row number; out-of-range numbers return null, as in
        /// GetPixelData.
        /// </summary>
        private string[] GetRowData(int rowNumber)
        {
            string[] retArr;
            if (rowNumber < 1 | rowNumber > detectorViewControl.NumberOfRows)
            {
                retArr = null;
            }
            else
            {
                short halfRows = (short)(rowNumber - 1);
                retArr = detectorViewControl.GetRowDataArr(halfRows);
            }

            return retArr;
        }

        /// <summary>
        /// Converts a one-based grid row to the detector row label that the row curve shows in its
        /// title.
        /// </summary>
        private short GetDetectorRow(int moveRow)
        {
            return detectorViewControl.GetDetectorRow(moveRow);
        }

        /// <summary>
        /// A click on the right bar plots that row's curve when single-row selection is on; with
        /// multiple selections, it clears the control's selected row instead. e.Row is zero-based,
        /// hence the + 1.
        /// </summary>
        private void detectorViewControl_RightBarClick(object sender, BarClickEventArgs e)
        {
            try
            {
                if (_instrumentHandlerOrginal.UsedSettings.SingleRowSelection)
                {
                    _currentRowCurves.UpdateSingleCurve(e.Row + 1, _autoScaleRowCheckBox.Checked, System.Windows.Media.Brushes.Black, "Row curve", GetDetectorRow(e.Row + 1).ToString());
                }
                else
                {
                    detectorViewControl.SelectedRow = -1;
                }
            }

            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// A negative pixel means the click fell outside the pixel columns and is ignored.
        /// </summary>
        private void detectorViewControl_BottomBarClick(object sender, BarClickEventArgs e)
        {
            try
            {
                if (e.Pixel >= 0)
                {
                    if (_instrumentHandlerOrginal.UsedSettings.SinglePixelSelection)
                    {
                        _currentPixelCurves.UpdateSingleCurve(e.Pixel + 1, _autoScalePixelCheckBox.Checked, System.Windows.Media.Brushes.Black, "Pixel curve", "");
                    }
                    else
                    {
                        detectorViewControl.SelectedPixel = -1;
                    }
                }
            }

            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        private void detectorViewControl_UpdateData(object sender, BarClickEventArgs e)
        {
        }

        /// <summary>
        /// A cell click selects both its row and its pixel, each plotted under the same
        /// single-selection rules as the bar clicks.
        /// </summary>
        private void detectorViewControl_CellClick(object sender, BarClickEventArgs e)
        {
            try
            {
                if (_instrumentHandlerOrginal.UsedSettings.SingleRowSelection)
                {
                    _currentRowCurves.UpdateSingleCurve(e.Row + 1, _autoScaleRowCheckBox.Checked, System.Windows.Media.Brushes.Black, "Row curve", GetDetectorRow(e.Row + 1).ToString());
                }
                else
                {
                    detectorViewControl.SelectedRow = -1;
                }

                if (_instrumentHandlerOrginal.UsedSettings.SinglePixelSelection)
                {
                    _currentPixelCurves.UpdateSingleCurve(e.Pixel + 1, _autoScalePixelCheckBox.Checked, System.Windows.Media.Brushes.Black, "Pixel curve", "");
                }
                else
                {
                    detectorViewControl.SelectedPixel = -1;
                }
            }

            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// Opens the Read Options dialog on the live settings. After OK, the curves are redrawn for
        /// the new selections, and the service check box is brought in line with the new settings
        /// without undoing them.
        /// </summary>
        private void _settingsButton_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                if (_instrumentHandlerOrginal.IsCorrectlyConnected(this))
                {
                    if (new ReadOptionsDialog(_instrumentHandlerOrginal.UsedSettings).ShowDialog() == DialogResult.OK)
                    {
                        // Old selection marks belong to the previous selection, so they are
                        // removed before the curves are rebuilt.
                        detectorViewControl.RemoveGraphMarks();
                        if (_instrumentHandlerOrginal.UsedSettings.SinglePixelSelection)
                        {
                            _currentPixelCurves.Clear();
                        }
                        else
                        {
                            _currentPixelCurves.UpdateMultiple(_instrumentHandlerOrginal.UsedSettings.PixelSelections, _autoScalePixelCheckBox.Checked, _instrumentHandlerOrginal.UsedSettings.PixelSelectionsChanged);
                        }

                        if (_instrumentHandlerOrginal.UsedSettings.SingleRowSelection)
                        {
                            _currentRowCurves.Clear();
                        }
                        else
                        {
                            _currentRowCurves.UpdateMultiple(_instrumentHandlerOrginal.UsedSettings.CurrentRowSelections, _autoScaleRowCheckBox.Checked, _instrumentHandlerOrginal.UsedSettings.RowSelectionsChanged);
                        }

                        // Settings that match service mode tick the box. Otherwise, the box is
                        // cleared and ServiceButtonChange(true), with the box unchecked, keeps the
                        // dialog's settings instead of restoring _originalSettings.
                        if (IsServiceModeSettings())
                        {
                            _serviceCheckBox.Checked = true;
                        }
                        else if (_serviceCheckBox.Checked)
                        {
                            _serviceCheckBox.Checked = false;
                            ServiceButtonChange(true);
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
                Cursor = Cursors.Default;
                SetEnableStateOnGUI();
            }
        }

        /// <summary>
        /// Shows the light dialog. It is created with the handler and owned by this form on the
        /// first click, and the same instance is shown again on later clicks.
        /// </summary>
        private void _lightButton_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                if (_instrumentHandlerOrginal.IsCorrectlyConnected(this))
                {
                    if (_lightForm is null)
                    {
                        _lightForm = new LightIntensityDialog(_instrumentHandlerOrginal);
                        AddOwnedForm(_lightForm);
                        _lightForm.Show();
                    }
                    else
                    {
                        _lightForm.Show();
                    }
                }
            }

            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Lists the commands a read would send, using the same GetCommando(true) call as
        /// StartInstrumentCommands, one per line, without sending them.
        /// </summary>
        private void _testButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (_instrumentHandlerOrginal.IsCorrectlyConnected(this))
                {
                    var strBld = new StringBuilder();
                    foreach (var command in _instrumentHandlerOrginal.GetCommando(true))
                        strBld.Append(Constants.vbCrLf + Conversions.ToString(command));
                    MessageBox.Show(strBld.ToString());
                }
            }

            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// Any error during a read stops Autoread, re-evaluates the controls, and then reports the
        /// error.
        /// </summary>
        private void _ReadButton_Click(object sender, EventArgs e)
        {
            try
            {
                ReadDetectorValues();
            }

            catch (Exception ex)
            {
                _repeatReadingCheckBox.Checked = false;
                SetEnableStateOnGUI();
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// Checking Autoread starts the first read by simulating a Read click; the Ready handler
        /// then chains later pages while the box stays checked. Unchecking stops the chain after
        /// the current page. A read already in progress is reported instead of started.
        /// </summary>
        private void _repeatReadingCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (_repeatReadingCheckBox.Checked)
                {
                    if (DipLinkBusy())
                        Interaction.MsgBox("AlreadyReading", MsgBoxStyle.OkOnly | MsgBoxStyle.Information, "DipCheckMessages");
                    else
                        InvokeOnClick(_ReadButton, e);
                }

                SetEnableStateOnGUI();
            }

            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// Toggles the menu check mark and applies it to the grid.
        /// </summary>
        private void _optionsShowGridlinesMenu_Click(object sender, EventArgs e)
        {
            try
            {
                _optionsShowGridlinesMenu.Checked = !_optionsShowGridlinesMenu.Checked;
                detectorViewControl.UseGridLines = _optionsShowGridlinesMenu.Checked;
            }

            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// Toggles the grid's own tooltip setting; InitDetector also copies the same check state to
        /// the form's ToolTip on the next image.
        /// </summary>
        private void _optionsShowtooltipsMenu_Click(object sender, EventArgs e)
        {
            try
            {
                _optionsShowtooltipsMenu.Checked = !_optionsShowtooltipsMenu.Checked;
                detectorViewControl.ShowToolTip = _optionsShowtooltipsMenu.Checked;
            }

            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// Shows or hides the exposure slider and its menu items and button. When hidden, the grid
        /// stops adjusting exposure, and InitDetectorViewerGridControl gives the grid the freed
        /// width.
        /// </summary>
        private void _optionsShowExposureMenu_Click(object sender, EventArgs e)
        {
            try
            {
                _optionsShowExposureMenu.Checked = !_optionsShowExposureMenu.Checked;
                _exposureTrackBar.Visible = _optionsShowExposureMenu.Checked;
                // The slider is inverted. For example, with Maximum 65535 and the upper thumb
                // ValueMax at 60000, MinExposure is 5535. This matches the track bar handlers
                // while Minimum is 0.
                _detectorViewControl.MinExposure = _exposureTrackBar.Maximum - _exposureTrackBar.ValueMax;
                _detectorViewControl.MaxExposure = _exposureTrackBar.Maximum - _exposureTrackBar.ValueMin;
                _detectorViewControl.AdjustExposure = _optionsShowExposureMenu.Checked;
                UpdateImageExposureStatus();
                _fixedExposureMenu.Visible = _optionsShowExposureMenu.Checked;
                _autoExposureMenu.Visible = _optionsShowExposureMenu.Checked;
                _exposureSeparatorMenu.Visible = _optionsShowExposureMenu.Checked;
                _autoExposureButton.Visible = _optionsShowExposureMenu.Checked;
                InitDetectorViewerGridControl();
            }

            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// Shows the About window modally.
        /// </summary>
        private void _aboutMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var aboutform = new AboutForm();
                aboutform.ShowDialog();
            }

            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// Copies the grid image to the clipboard as a bitmap.
        /// </summary>
        private void _editCopyMenu_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                Clipboard.SetDataObject(detectorViewControl.Bitmap);
            }

            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Builds the same tab-separated text as ExportToTextFile, with pixel numbers as the header
        /// and one-based row numbers on each line, and copies it to the clipboard instead of
        /// writing a file.
        /// </summary>
        private void _editCopyAsTextMenu_Click(object sender, EventArgs e)
        {
            try
            {
                var strBld = new StringBuilder();
                Cursor = Cursors.WaitCursor;
                for (int i = 1, loopTo = detectorViewControl.NumberOfPixels; i <= loopTo; i++)
                {
                    strBld.Append('\t');
                    strBld.Append(i.ToString());
                }

                strBld.Append("\r\n");
                detectorViewControl.Separator = "\t";
                int j = detectorViewControl.NumberOfRows - 1;
                for (int i = 0; i <= j; i++)
                    strBld.Append(Conversions.ToString(i + 1) + "\t" + detectorViewControl.GetRowData((short)i) + "\r\n");

                detectorViewControl.Separator = ";";
                Clipboard.SetDataObject(strBld.ToString());
            }

            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Exports the image either as TIFF or as tab-separated text, starting in the folder of the
        /// last saved path when that file still exists, and remembers the chosen path for next
        /// time.
        /// </summary>
        private void _fileExportMenu_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                var saveFileDialog = new SaveFileDialog();
                if (!File.Exists(DipCheck.My.MySettingsProperty.Settings.savePath))
                {
                    saveFileDialog.InitialDirectory = Application.StartupPath;
                }
                else
                {
                    saveFileDialog.InitialDirectory = Path.GetDirectoryName(DipCheck.My.MySettingsProperty.Settings.savePath);
                }

                saveFileDialog.Filter = "Export file (*.txt)|*.txt|TIFF file (*.tif?)|*.tif?|All files (*.*)|*.*";
                saveFileDialog.FilterIndex = 1;
                saveFileDialog.RestoreDirectory = false;
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // FilterIndex is one-based, so 2 is the TIFF entry; ".tif" is appended to
                    // whatever name the dialog returns, and any other filter writes text.
                    if (saveFileDialog.FilterIndex == 2)
                    {
                        detectorViewControl.Bitmap.Save(saveFileDialog.FileName + ".tif", ImageFormat.Tiff);
                    }
                    else
                    {
                        ExportToTextFile(saveFileDialog.FileName);
                    }

                    DipCheck.My.MySettingsProperty.Settings.savePath = saveFileDialog.FileName;
                    DipCheck.My.MySettingsProperty.Settings.Save();
                }
            }

            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Opens a .det file through LoadFile and stores its path, so the next Open starts in the
        /// same folder.
        /// </summary>
        private void _fileOpenMenu_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                var openFileDialog = new OpenFileDialog();
                if (!File.Exists(DipCheck.My.MySettingsProperty.Settings.openPath))
                {
                    openFileDialog.InitialDirectory = Application.StartupPath;
                }
                else
                {
                    openFileDialog.InitialDirectory = Path.GetDirectoryName(DipCheck.My.MySettingsProperty.Settings.openPath);
                }

                openFileDialog.Filter = "Detector view files (*.det)|*.det|All files (*.*)|*.*";
                openFileDialog.FilterIndex = 0;
                openFileDialog.RestoreDirectory = false;
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    LoadFile(openFileDialog.FileName);
                    DipCheck.My.MySettingsProperty.Settings.openPath = openFileDialog.FileName;
                    DipCheck.My.MySettingsProperty.Settings.Save();
                }
            }

            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Saves the current image as a .det file, remembers the path and shows it in the title
        /// bar.
        /// </summary>
        private void _fileSaveAsMenu_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                var saveFileDialog = new SaveFileDialog();
                if (!File.Exists(DipCheck.My.MySettingsProperty.Settings.savePath))
                {
                    saveFileDialog.InitialDirectory = Application.StartupPath;
                }
                else
                {
                    saveFileDialog.InitialDirectory = Path.GetDirectoryName(DipCheck.My.MySettingsProperty.Settings.savePath);
                }

                saveFileDialog.Filter = "Detector view files (*.det)|*.det|All files (*.*)|*.*";
                saveFileDialog.FilterIndex = 1;
                saveFileDialog.RestoreDirectory = false;
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    SaveToFile(saveFileDialog.FileName);
                    DipCheck.My.MySettingsProperty.Settings.savePath = saveFileDialog.FileName;
                    DipCheck.My.MySettingsProperty.Settings.Save();
                    Text = "Detector View - " + saveFileDialog.FileName;
                }
            }

            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// The F2 menu path to a read; unlike the Read button, an error here does not stop
        /// Autoread.
        /// </summary>
        private void _toolsReadDetectorMenu_Click(object sender, EventArgs e)
        {
            try
            {
                ReadDetectorValues();
            }

            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Stores the current grid rows, keyed by zero-based row index, together with a clone of
        /// the live settings, so later reads do not change the snapshot. Slot 2 below works the
        /// same way.
        /// </summary>
        private void _toolsStoreSlot1Menu_Click(object sender, EventArgs e)
        {
            try
            {
                _slot1 = new Slot();
                _slot1.DipSettings = (Settings)_instrumentHandlerOrginal.UsedSettings.Clone();
                for (int i = 0, loopTo = detectorViewControl.NumberOfRows - 1; i <= loopTo; i++)
                    _slot1.RowdataTable.Add(i, detectorViewControl.GetRowData((short)i));
            }

            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        private void _toolsStoreSlot2Menu_Click(object sender, EventArgs e)
        {
            try
            {
                _slot2 = new Slot();
                _slot2.DipSettings = (Settings)_instrumentHandlerOrginal.UsedSettings.Clone();
                for (int i = 0, loopTo = detectorViewControl.NumberOfRows - 1; i <= loopTo; i++)
                    _slot2.RowdataTable.Add(i, detectorViewControl.GetRowData((short)i));
            }

            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// Builds a new image row by row from the two slots with the given function. Both slots
        /// must exist and hold equal settings; otherwise a message is shown and the grid is left
        /// alone.
        /// </summary>
        private void CalculateNewImageFromSlots(Func<double, double, double> mathFunction)
        {
            // | evaluates both null checks; either missing slot stops the operation.
            if (_slot1 is null | _slot2 is null)
            {
                Interaction.MsgBox("NoImageSlot", MsgBoxStyle.OkOnly | MsgBoxStyle.Information, "DipCheck");
                return;
            }

            // The slots are compared with EqualsTo, so images taken with different read settings
            // are not combined.
            if (!_slot1.DipSettings.EqualsTo(_slot2.DipSettings))
            {
                Interaction.MsgBox("ImageSlotNotSameSettings", MsgBoxStyle.OkOnly | MsgBoxStyle.Information, "DipCheck");
                return;
            }

            try
            {
                Cursor = Cursors.WaitCursor;
                detectorViewControl.RemoveGraphMarks();
                detectorViewControl.Refresh();
                FixedExposure();
                Text = "Detector View";
                // The grid is prepared with slot 1's settings before each row is rewritten with
                // the combined values.
                InitDetector(_slot1.DipSettings);
                for (int i = 0, loopTo = detectorViewControl.NumberOfRows - 1; i <= loopTo; i++)
                    detectorViewControl.SetRowData((short)i, (short)i, Global.CalculateARowFromTwoOtherRows(Conversions.ToString(_slot1.RowdataTable[i]), Conversions.ToString(_slot2.RowdataTable[i]), mathFunction));
            }

            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Absolute difference per value. For example, 100 and 250 give 150.
        /// </summary>
        private double AbsoluteValueOfSubtractSlot1FromSlot2(double slot1, double slot2)
        {
            return Math.Abs(slot1 - slot2);
        }

        private void _toolsSubtractSlotsMenu_Click(object sender, EventArgs e)
        {
            try
            {
                CalculateNewImageFromSlots(AbsoluteValueOfSubtractSlot1FromSlot2);
            }

            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// Signed difference shifted by 65535, so negative results remain positive. For example,
        /// 100 and 250 give 65385, and equal values give 65535.
        /// </summary>
        private double SubtractSlot1FromSlot2AndAdd65535(double slot1, double slot2)
        {
            return slot1 - slot2 + 65535d;
        }

        private void _toolsSubtractSlotsAddOffsetMenu_Click(object sender, EventArgs e)
        {
            try
            {
                CalculateNewImageFromSlots(SubtractSlot1FromSlot2AndAdd65535);
            }

            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// With Alt, Shift or Ctrl held, the arrow keys move the selected row or pixel by one
        /// within the grid when single selection is on. For example, with 252 rows, Down at row 251
        /// does nothing. The form receives the keys first because KeyPreview is set.
        /// </summary>
        private void DetectorViewForm_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                if (e.Alt | e.Shift | e.Control)
                {
                    switch (e.KeyCode)
                    {
                        case Keys.Down:
                            {
                                if (_instrumentHandlerOrginal.UsedSettings.SingleRowSelection)
                                {
                                    if (detectorViewControl.SelectedRow < detectorViewControl.NumberOfRows - 1)
                                    {
                                        detectorViewControl.SelectedRow = (short)(detectorViewControl.SelectedRow + 1);
                                    }
                                }

                                break;
                            }

                        case Keys.Up:
                            {
                                if (_instrumentHandlerOrginal.UsedSettings.SingleRowSelection)
                                {
                                    if (detectorViewControl.SelectedRow > 0)
                                    {
                                        detectorViewControl.SelectedRow = (short)(detectorViewControl.SelectedRow - 1);
                                    }
                                }

                                break;
                            }

                        case Keys.Left:
                            {
                                if (_instrumentHandlerOrginal.UsedSettings.SinglePixelSelection)
                                {
                                    if (detectorViewControl.SelectedPixel > 0)
                                    {
                                        detectorViewControl.SelectedPixel = (short)(detectorViewControl.SelectedPixel - 1);
                                    }
                                }

                                break;
                            }

                        case Keys.Right:
                            {
                                if (_instrumentHandlerOrginal.UsedSettings.SinglePixelSelection)
                                {
                                    if (detectorViewControl.SelectedPixel < detectorViewControl.NumberOfPixels - 1)
                                    {
                                        detectorViewControl.SelectedPixel = (short)(detectorViewControl.SelectedPixel + 1);
                                    }
                                }

                                break;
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
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Switches the pixel chart's Y axis between automatic and fixed scaling; an error also
        /// stops Autoread.
        /// </summary>
        private void _autoScalePixelCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (_autoScalePixelCheckBox.Checked)
                {
                    _currentPixelCurves.SetYAxisScale("RU", true);
                }
                else
                {
                    _currentPixelCurves.SetYAxisScale("RU", false);
                }
            }

            catch (Exception ex)
            {
                _repeatReadingCheckBox.Checked = false;
                ExceptionMessage.Show(ex);
            }
            finally
            {
                SetEnableStateOnGUI();
            }
        }

        /// <summary>
        /// Same as the pixel handler, but the row chart is redrawn right away so the new scaling
        /// shows without a new read.
        /// </summary>
        private void _autoScaleRowCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (_autoScaleRowCheckBox.Checked)
                {
                    _currentRowCurves.SetYAxisScale("RU", true);
                }
                else
                {
                    _currentRowCurves.SetYAxisScale("RU", false);
                }

                _currentRowCurves.Redraw();
            }

            catch (Exception ex)
            {
                _repeatReadingCheckBox.Checked = false;
                ExceptionMessage.Show(ex);
            }
            finally
            {
                SetEnableStateOnGUI();
            }
        }

        /// <summary>
        /// Keeps the grid sized and centred whenever its panel changes size.
        /// </summary>
        private void detectorViewPanel_Resize(object sender, EventArgs e)
        {
            InitDetectorViewerGridControl();
        }

        /// <summary>
        /// Shows the LED last-current dialog, created and owned on first use and reused afterwards,
        /// as with the light dialog.
        /// </summary>
        private void _ledLastCurrentButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (_instrumentHandlerOrginal.IsCorrectlyConnected(this))
                {
                    if (_ledLastForm is null)
                    {
                        _ledLastForm = new LedLastCurrentDialog(_instrumentHandlerOrginal);
                        AddOwnedForm(_ledLastForm);
                        _ledLastForm.Show();
                    }
                    else
                    {
                        _ledLastForm.Show();
                    }
                }

                return;
            }

            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            return;
        }

        /// <summary>
        /// Under the shared lock, so it cannot run while commands are being started or the light
        /// level is being set: it closes the handler through jack link 1, stops a running monitor
        /// command, and disconnects all three links.
        /// </summary>
        private void DetectorView_Closed(object sender, FormClosedEventArgs e)
        {
            lock (_dipLinkExitCodeLockObject)
            {
                _instrumentHandlerOrginal.Close(_dipLinkJack1);
                if (_dipLinkFast.IsBusy)
                    _dipLinkFast.KillCommand();
                _dipLinkFast.Disconnect();
                _dipLinkJack1.Disconnect();
                _dipLinkJack2.Disconnect();
            }
        }

        /// <summary>
        /// CheckBox toggles Checked before it raises Click, so ServiceButtonChange sees the new
        /// state. Any file-loaded image and its settings are dropped, because they no longer match
        /// the live settings.
        /// </summary>
        private void serviceCheckBoxClicked(object sender, EventArgs e)
        {
            OpenSettings = null;
            ClearImage();
            ServiceButtonChange(false);
        }

        /// <summary>
        /// After the user confirms, it stops Autoread, sets the light level automatically over jack
        /// link 1 under the shared lock, and then runs a normal read. Cancel returns without
        /// reading.
        /// </summary>
        private void ServiceReadButton_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                _repeatReadingCheckBox.Checked = false;
                if (Interaction.MsgBox("1)Make sure to use a CM5/system check chip and prime the instrument with buffer. Press Cancel if that is not done." + Environment.NewLine + "2) After detection, do File/Save as and save the *.det file in a location of choice", MsgBoxStyle.OkCancel | MsgBoxStyle.Information, "Service read using automatic light setting") == MsgBoxResult.Cancel)
                    return;
                AutomaticLightHandler.SetAutomaticLightLevel(_dipLinkExitCodeLockObject, _dipLinkJack1, _instrumentHandlerOrginal);
                ReadDetectorValues();
                Cursor = Cursors.Default;
            }

            catch (Exception ex)
            {
                SetEnableStateOnGUI();
                ExceptionMessage.Show(ex);
            }
        }

        /// <summary>
        /// Starts or stops the monitor command on the fast link. The reader is reset before each
        /// start, and the caption flips to match.
        /// </summary>
        private void MonitorButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Busy state and caption must agree; a mismatch is reported and no command is
                // started or killed.
                if (_dipLinkFast.IsBusy && MonitorButton.Text.Equals(StartMonitoringText) || !_dipLinkFast.IsBusy && MonitorButton.Text.Equals(StopMonitoringText))
                {
                    MessageBox.Show(this, "Bad button state");
                    return;
                }
                if (_dipLinkFast.IsBusy)
                {
                    _dipLinkFast.KillCommand();
                    MonitorButton.Text = StartMonitoringText;
                }
                else
                {
                    _fastDetectorReader.Reset();
                    string monitorCommand = _instrumentHandlerOrginal.GetDetectorViewMonitorCommand();
                    _dipLinkFast.StartCommand(monitorCommand);
                    MonitorButton.Text = StopMonitoringText;
                }

                SetEnableStateOnGUI();
            }

            catch (Exception ex)
            {
                SetEnableStateOnGUI();
                ExceptionMessage.Show(ex);
            }
        }

        private void detectorViewControl_Resize(object sender, EventArgs e)
        {
            Invalidate(true);
        }

        /// <summary>
        /// Shows the current exposure window, for example "Exposure: 0 - 65535", or blank text when
        /// the slider is hidden.
        /// </summary>
        private void UpdateImageExposureStatus()
        {
            if (_optionsShowExposureMenu.Checked)
            {
                _exposurePanel.Text = string.Format("Exposure: {0} - {1}", _detectorViewControl.MinExposure, _detectorViewControl.MaxExposure);
            }
            else
            {
                _exposurePanel.Text = "";
            }
        }

        /// <summary>
        /// The upper thumb drives the minimum exposure. For example, with range 0-65535 and
        /// ValueMax 60000, MinExposure = 65535 - 60000 + 0 = 5535.
        /// </summary>
        private void _exposureTrackBar_MaxValueChanged(object sender, EventArgs e)
        {
            _detectorViewControl.MinExposure = _exposureTrackBar.Maximum - _exposureTrackBar.ValueMax + _exposureTrackBar.Minimum;
            UpdateImageExposureStatus();
        }

        /// <summary>
        /// The lower thumb drives the maximum exposure. For example, ValueMin 5000 gives
        /// MaxExposure = 65535 - 5000 + 0 = 60535.
        /// </summary>
        private void _exposureTrackBar_MinValueChanged(object sender, EventArgs e)
        {
            _detectorViewControl.MaxExposure = _exposureTrackBar.Maximum - _exposureTrackBar.ValueMin + _exposureTrackBar.Minimum;
            UpdateImageExposureStatus();
        }

        /// <summary>
        /// Shows the exposure value a thumb controls; because the slider is inverted, the min thumb
        /// shows MaxExposure and the max thumb shows MinExposure. Mouse tooltips stay until hidden,
        /// others disappear after 2500 ms, and events for neither thumb hide the tooltip.
        /// </summary>
        private void _exposureTrackBar_ShowToolTip(object sender, ShowToolTipEventArgs e)
        {
            if (e.AtThumb == Thumbs.Min)
            {
                if (e.IsFromMouse)
                {
                    _toolTip.Show(_detectorViewControl.MaxExposure.ToString(), _exposureTrackBar, e.Location);
                }
                else
                {
                    _toolTip.Show(_detectorViewControl.MaxExposure.ToString(), _exposureTrackBar, e.Location, 2500);
                }
            }
            else if (e.AtThumb == Thumbs.Max)
            {
                if (e.IsFromMouse)
                {
                    _toolTip.Show(_detectorViewControl.MinExposure.ToString(), _exposureTrackBar, e.Location);
                }
                else
                {
                    _toolTip.Show(_detectorViewControl.MinExposure.ToString(), _exposureTrackBar, e.Location, 2500);
                }
            }
            else
            {
                _toolTip.Hide(_exposureTrackBar);
            }
        }

        /// <summary>
        /// Fits the exposure window to the image's response range when that range is valid. The
        /// button then reads Fix, so its next click returns to the full range; the caption changes
        /// even when the range is invalid.
        /// </summary>
        public void AutoExposure()
        {
            var minMaxValues = _detectorViewControl.GetMinMaxResponse();
            if (minMaxValues.IsValid)
            {
                _exposureTrackBar.UpdateMinMaxSettings(minMaxValues.Min, minMaxValues.Max, true, true);
            }

            _autoExposureButton.Text = AutoExposureButtonText_Fix;
            UpdateImageExposureStatus();
        }

        /// <summary>
        /// Restores the full 0-65535 exposure window and sets the button to Auto.
        /// </summary>
        public void FixedExposure()
        {
            _exposureTrackBar.UpdateMinMaxSettings(0, 65535, true, true);
            _autoExposureButton.Text = AutoExposureButtonText_Auto;
            UpdateImageExposureStatus();
        }

        private void _fixedExposureMenu_Click(object sender, EventArgs e)
        {
            FixedExposure();
        }

        private void _autoExposureMenu_Click(object sender, EventArgs e)
        {
            AutoExposure();
        }

        private const string AutoExposureButtonText_Fix = "Fix";
        private const string AutoExposureButtonText_Auto = "Auto";

        /// <summary>
        /// The button toggles on its own caption: Fix, compared case-insensitively, means fixed
        /// exposure is next; any other caption runs auto exposure.
        /// </summary>
        private void _autoExposureButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (_autoExposureButton.Text.Equals(AutoExposureButtonText_Fix, StringComparison.OrdinalIgnoreCase))
                {
                    FixedExposure();
                }
                else
                {
                    AutoExposure();
                }
            }

            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        #endregion
    }
}
