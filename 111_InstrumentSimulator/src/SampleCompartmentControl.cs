/*
 * A WinForms user control that shows the state of a sample compartment: which tray is loaded,
 * whether it is jammed, whether the light is on, and two rack names. Each bindable property stores
 * its value and then calls UpdateUI, which rebuilds all label texts, label visibility and the
 * background colour from every field at once. Because of that, the order in which properties are
 * set does not matter for the final display. UpdateUI is not called from the constructor, so the
 * designer texts stay visible until the first property is set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using InstrumentSimulator.Model;

namespace InstrumentSimulator
{
  public class SampleCompartmentControl : UserControl
  {
    private System.ComponentModel.IContainer components = null;
    private Label _loadedTrayLabel;
    private Label _rack1;
    private Label _rack2;

    /// <summary>
    /// Starts as None, but the labels only reflect it after some property setter has run UpdateUI.
    /// </summary>
    private TrayInSampleCompartment _loadedTray = TrayInSampleCompartment.None;
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
    [System.ComponentModel.Bindable(true)]
    public TrayInSampleCompartment LoadedTray
    {
      get { return _loadedTray; }
      set
      {
        // Any underlying value above 100 is stored as Undefined, so 150 is shown as "Tray
        // moving..." instead of falling into the shelf-number branch.
        if ((int)value > 100)
          value = TrayInSampleCompartment.Undefined;
        _loadedTray = value;
        UpdateUI();
      }
    }

    private bool _trayJammed = false;
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
    [System.ComponentModel.Bindable(true)]
    public bool TrayJammed
    {
      get { return _trayJammed; }
      set
      {
        _trayJammed = value;
        UpdateUI();
      }
    }

    private bool _isLightOn;
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
    [System.ComponentModel.Bindable(true)]
    public bool IsLightOn
    {
      get { return _isLightOn; }
      set
      {
        _isLightOn = value;
        UpdateUI();
      }
    }

    private bool _isLargeHotel;
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
    [System.ComponentModel.Bindable(true)]
    public bool IsLargeHotel
    {
      get { return _isLargeHotel; }
      set
      {
        _isLargeHotel = value;
        UpdateUI();
      }
    }

    private string _rack1Name = "";
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
    [System.ComponentModel.Bindable(true)]
    public string Rack1Name
    {
      get { return _rack1Name; }
      set
      {
        _rack1Name = value;
        UpdateUI();
      }
    }

    private string _rack2Name = "";
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
    [System.ComponentModel.Bindable(true)]
    public string Rack2Name
    {
      get { return _rack2Name; }
      set
      {
        _rack2Name = value;
        UpdateUI();
      }
    }

    /// <summary>
    /// Builds the status text from the tray value first and lets the jam flag override it
    /// afterwards. isTrayIn is decided only by the tray value, so a jammed tray still counts as
    /// loaded for rack label visibility.
    /// </summary>
    private void UpdateUI()
    {
      string trayState;
      bool isTrayIn = false;
      switch (_loadedTray)
      {
        case TrayInSampleCompartment.Undefined:
          trayState = "moving...";
          break;
        case TrayInSampleCompartment.None:
          trayState = "not loaded";
          break;
        case TrayInSampleCompartment.Upper:
          trayState = IsLargeHotel ? "from shelf 1" : "from upper shelf";
          isTrayIn = true;
          break;
        case TrayInSampleCompartment.Lower:
          trayState = IsLargeHotel ? "from shelf 2" : "from lower shelf";
          isTrayIn = true;
          break;
        default:
          // Values past the named cases are counted as shelves from Upper; for example, a value
          // two above Upper gives 2 - 0 + 1 = shelf 3.
          trayState = "from shelf " + ((int)_loadedTray - (int)TrayInSampleCompartment.Upper + 1); // Convert enum value to shelf number. Upper is shelf1.
          isTrayIn = true;
          break;
      }
      // Replaces the text only; isTrayIn keeps the value the switch gave it.
      if (_trayJammed)
        trayState = "jammed";
      _loadedTrayLabel.Text = "Tray " + trayState;
      // Red for a jam takes precedence over the light colour, so the light state is not visible
      // while jammed.
      if (_trayJammed)
        BackColor = Color.Red;
      else
        BackColor = _isLightOn ? Color.Yellow : SystemColors.ControlDark;
      // When jammed with a tray in, rack 1 is hidden while rack 2 stays visible with its name.
      _rack1.Visible = isTrayIn && !_trayJammed;
      _rack2.Visible = isTrayIn;
      // Names are copied only while a tray is in; otherwise both texts are cleared, so an old name
      // is not left behind.
      if (isTrayIn)
      {
        _rack1.Text = _rack1Name;
        _rack2.Text = _rack2Name;
      }
      else
      {
        _rack1.Text = "";
        _rack2.Text = "";
      }
    }

    public SampleCompartmentControl()
    {
      InitializeComponent();
    }

    private void SampleCompartmentControl_Load(object sender, EventArgs e)
    {
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
        components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// The texts set here, such as "MICRO96", are placeholders that the first UpdateUI call
    /// overwrites.
    /// </summary>
    private void InitializeComponent()
    {
      _loadedTrayLabel = new Label();
      _rack1 = new Label();
      _rack2 = new Label();
      SuspendLayout();
      // 
      // _loadedTrayLabel
      // 
      _loadedTrayLabel.AutoSize = true;
      _loadedTrayLabel.Location = new Point(9, 9);
      _loadedTrayLabel.Name = "_loadedTrayLabel";
      _loadedTrayLabel.Size = new Size(123, 13);
      _loadedTrayLabel.TabIndex = 0;
      _loadedTrayLabel.Text = "Tray: from upper position";
      // 
      // _rack1
      // 
      _rack1.BackColor = SystemColors.ControlLight;
      _rack1.BorderStyle = BorderStyle.Fixed3D;
      _rack1.Location = new Point(12, 37);
      _rack1.Name = "_rack1";
      _rack1.Size = new Size(120, 31);
      _rack1.TabIndex = 1;
      _rack1.Text = "MICRO96";
      _rack1.TextAlign = ContentAlignment.MiddleCenter;
      // 
      // _rack2
      // 
      _rack2.BackColor = SystemColors.ControlLight;
      _rack2.BorderStyle = BorderStyle.Fixed3D;
      _rack2.Location = new Point(138, 37);
      _rack2.Name = "_rack2";
      _rack2.Size = new Size(120, 31);
      _rack2.TabIndex = 1;
      _rack2.Text = "MICRO96";
      _rack2.TextAlign = ContentAlignment.MiddleCenter;
      // 
      // SampleCompartmentControl
      // 
      AutoScaleMode = AutoScaleMode.Inherit;
      BorderStyle = BorderStyle.Fixed3D;
      Controls.Add(_rack2);
      Controls.Add(_rack1);
      Controls.Add(_loadedTrayLabel);
      Name = "SampleCompartmentControl";
      Size = new Size(269, 81);
      Load += SampleCompartmentControl_Load;
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
