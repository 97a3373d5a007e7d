/*
 * Runs an image-fetching command on a connected instrument and shows up to two returned images,
 * each in its own picture box. The InstrumentLink reports results through events. A text line
 * starting with "[Image]" creates a fresh TiffImage and installs it in slot 1 or 2. Binary chunks
 * are then appended to the slot that their id selects. Each TiffImage pushes bitmaps back through
 * its UpdateImage event. Filter, scale, invert and resize choices, plus the ten most recent
 * commands, are copied between the controls and the application settings. Unsaved images are
 * offered for saving before a new run or a close.
 */
namespace Solrato.InstrumentTerminal
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;
    using Solrato.InstrumentCommunication;
    using Solrato.InstrumentCommunication.EventArgs;

    /// <summary>
    /// Dialog that owns one instrument link and two image slots; the slot fields are swapped by the
    /// output handler and read by the save, filter and tab code.
    /// </summary>
    public class GetTiffImageDialogBox : Form
    {
        /// <summary>
        /// Created only by the constructor that takes an address; the parameterless constructor
        /// leaves it null.
        /// </summary>
        private InstrumentLink _link;
        /// <summary>
        /// Set when the user agrees to abort during closing, so a second close while the link is
        /// still busy skips the abort prompt; cleared on Ready and before each run.
        /// </summary>
        private bool _commandKilled;
        private System.ComponentModel.IContainer components;
        private GroupBox groupBox1;
        private Button _runButton;
        private ComboBox _commandComboBox;
        private Label label1;
        private TabControl _tabControl;
        private TabPage _image1TabPage;
        private PictureBox _picture1;
        private Button _saveAsButton;
        private SaveFileDialog _saveFileDialog;
        private CheckBox _resizeCheckBox;
        private TabPage _settingsTabPage;
        private GroupBox groupBox3;
        private GroupBox groupBox2;
        private Button _setScaleButton;
        private GroupBox groupBox4;
        private RadioButton _averageFilterRadioButton;
        private RadioButton _medianFilterRadioButton;
        private TextBox _filterSizeTextBox;
        private Label label2;
        private Label _minScaleLabel;
        private RadioButton _fixedScaleRadioButton;
        private TextBox _maxScaleTextBox;
        private Label _maxScaleLabel;
        private TextBox _minScaleTextBox;
        private CheckBox _invertPictureCheckBox;
        private TabPage _image2TabPage;
        private PictureBox _picture2;
        private Label _imageMetaDataLabel;
        private Button _enhanceButton;
        /// <summary>
        /// Both slots start as empty instances so that IsValid, IsDirty, MetaData and Clear can be
        /// called before any command has run; the output handler replaces them.
        /// </summary>
        private TiffImage _tiffImage1 = new TiffImage();
        private TiffImage _tiffImage2 = new TiffImage();

        /// <summary>
        /// Constructor
        /// </summary>
        public GetTiffImageDialogBox()
        {
            // Builds the controls only; it creates no link and loads no saved settings.
            this.InitializeComponent();
        }

        /// <summary>
        /// Update tab pages
        /// </summary>
        private void UpdateTabPages()
        {
            // Pages are rebuilt in the fixed order Image 1, optional Image 2, Settings, so
            // Settings sits at index 2 when the second image is valid and at index 1 otherwise.
            this._tabControl.TabPages.Clear();
            this._tabControl.TabPages.Add(this._image1TabPage);
            if (this._tiffImage2.IsValid)
            {
                this._tabControl.TabPages.Add(this._image2TabPage);
            }
            this._tabControl.TabPages.Add(this._settingsTabPage);
            // Refreshes the metadata label for whichever page is selected after the rebuild.
            this._tabControl_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public GetTiffImageDialogBox(InstrumentAddress instrumentAddress)
        {
            this.InitializeComponent();
            this._link = new InstrumentLink(@"E:\jenkins\workspace\InstrumentCommunication\Src\InstrumentTerminal\GetTiffImageDialogBox.cs", 0x2f);
            // Handlers are attached before Connect, so state changes and output raised by the
            // connection reach the dialog from the start.
            this._link.ConnectionStateChanged += new ConnectionStateChangedEventHandler(this._link_ConnectionStateChanged);
            this._link.Output += new OutputEventHandler(this._link_Output);
            this._link.BinaryOutput += new BinaryOutputEventHandler(this._link_BinaryOutput);
            this._link.Ready += new ReadyEventHandler(this._link_Ready);
            this._link.Connect(instrumentAddress);
            this._resizeCheckBox.Checked = Solrato.InstrumentTerminal.Properties.Settings.Default.ResizeImage;
            this._filterSizeTextBox.Text = Solrato.InstrumentTerminal.Properties.Settings.Default.FilterSize.ToString();
            // Restores the scale mode: fixed scale takes precedence over median, and average is
            // the fallback when neither flag is set.
            if (Solrato.InstrumentTerminal.Properties.Settings.Default.UseFixedScale)
            {
                this._fixedScaleRadioButton.Checked = true;
            }
            else if (Solrato.InstrumentTerminal.Properties.Settings.Default.UseMedianFilter)
            {
                this._medianFilterRadioButton.Checked = true;
            }
            else
            {
                this._averageFilterRadioButton.Checked = true;
            }
            this._minScaleTextBox.Text = Solrato.InstrumentTerminal.Properties.Settings.Default.MinScale.ToString();
            this._maxScaleTextBox.Text = Solrato.InstrumentTerminal.Properties.Settings.Default.MaxScale.ToString();
            this._invertPictureCheckBox.CheckState = Solrato.InstrumentTerminal.Properties.Settings.Default.InvertPictureState;
            // Setting the fixed-scale button raises its CheckedChanged, which calls UpdateUI, but
            // the other two branches raise nothing for it, so the min/max controls are enabled or
            // disabled explicitly here.
            this.UpdateUI();
            // The stored list is one string written with AppendLine; splitting on both '\r' and
            // '\n' leaves empty pieces between the pair. For example, "A\r\nB\r\n" gives "A", "",
            // "B", "", "", and the blank check keeps only A and B.
            string[] commands = Solrato.InstrumentTerminal.Properties.Settings.Default.RecentImageCommands.Split(new char[] { '\n', '\r' });
            this._commandComboBox.Items.Clear();
            foreach (string command in commands)
            {
                if (!string.IsNullOrWhiteSpace(command))
                {
                    this._commandComboBox.Items.Add(command);
                }
            }
            if (this._commandComboBox.Items.Count > 0)
            {
                // The first item is the most recent command, because closing stores the list
                // newest first.
                this._commandComboBox.SelectedIndex = 0;
            }
            this.UpdateTabPages();
        }

        /// <summary>
        /// Raised when a command finishes: clears the abort flag and re-enables Run unless the
        /// connection dropped.
        /// </summary>
        private void _link_Ready(object sender, ReadyEventArgs e)
        {
            this._commandKilled = false;
            this._runButton.Enabled = !e.IsConnectionLost;
            if (e.IsConnectionLost)
            {
                MessageBox.Show(this, "Connection lost");
            }
            // An aborted command, such as one killed from the close prompt, is not reported even
            // if its exit code is an error.
            if (!e.ExitCode.IsAborted)
            {
                if (e.ExitCode.IsError)
                {
                    MessageBox.Show(this, "Error : " + e.ExitCode.ToString());
                }
            }
        }

        private void _link_BinaryOutput(object sender, BinaryOutputEventArgs e)
        {
            try
            {
                // Id 0 or below feeds slot 1 and any positive id feeds slot 2. The data goes to
                // whichever instance the field holds at that moment, which is the one installed by
                // the latest header for that position.
                TiffImage image = this._tiffImage1;
                if (e.id > 0)
                {
                    image = this._tiffImage2;
                }
                image.AddData(e.data);
            }
            catch (Exception ex)
            {
                // Exceptions are shown here rather than thrown back into the link's event raise.
                MessageBox.Show(this, ex.ToString());
            }
        }

        private void _link_Output(object sender, OutputEventArgs e)
        {
            try
            {
                this._tabControl_SelectedIndexChanged(null, null);
                string text = e.Text;
                int position = 0;
                // A header line is "[Image]" followed by ';'-separated key=value fields. For
                // example, "[Image]Width=200;Height=100;Position=1;Gain=3" sets 200 by 100,
                // targets slot 2 and leaves MetaData "Gain=3".
                if (text.StartsWith("[Image]"))
                {
                    TiffImage image = new TiffImage();
                    text = text.Substring("[Image]".Length);
                    image.Clear();
                    foreach (string field in text.Split(new char[] { ';' }))
                    {
                        // Keys are matched case-insensitively. A field without '=' gives an index
                        // of -1, so Substring throws, and the catch below shows the exception. A
                        // non-numeric value for a known key throws the same way.
                        int separatorIndex = field.IndexOf('=');
                        string key = field.Substring(0, separatorIndex).ToUpperInvariant();
                        string value = field.Substring(separatorIndex + 1);
                        // Recognised keys set a property and 'continue' past the metadata step;
                        // any other field is appended to MetaData, joined by ';'.
                        switch (key)
                        {
                            case "WIDTH":
                                image.Width = uint.Parse(value);
                                continue;

                            case "HEIGHT":
                                image.Height = uint.Parse(value);
                                continue;

                            case "HEADERBYTES":
                                image.HeaderBytes = uint.Parse(value);
                                continue;

                            case "TOTALBYTES":
                                image.TotalBytes = uint.Parse(value);
                                continue;

                            case "POSITION":
                                position = int.Parse(value);
                                continue;
                        }
                        if (!string.IsNullOrWhiteSpace(image.MetaData))
                        {
                            image.MetaData += ";";
                        }
                        image.MetaData += field;
                    }
                    // Runs once all header fields are parsed and before binary data for this image
                    // is appended.
                    image.Initialize();
                    // A missing or zero POSITION selects slot 1; any other value selects slot 2.
                    if (position == 0)
                    {
                        if (this._tiffImage1 != null)
                        {
                            // The outgoing image gets a final update and is unsubscribed, so only
                            // the newly installed image drives its picture box.
                            this._tiffImage1.FinalUpdate();
                            this._tiffImage1.UpdateImage -= new TiffImage.UpdateImageEventHandler(this._tiffImage1_UpdateImage);
                        }
                        this._tiffImage1 = image;
                        this._tiffImage1.UpdateImage += new TiffImage.UpdateImageEventHandler(this._tiffImage1_UpdateImage);
                    }
                    else
                    {
                        if (this._tiffImage2 != null)
                        {
                            this._tiffImage2.FinalUpdate();
                            this._tiffImage2.UpdateImage -= new TiffImage.UpdateImageEventHandler(this._tiffImage2_UpdateImage);
                        }
                        this._tiffImage2 = image;
                        this._tiffImage2.UpdateImage += new TiffImage.UpdateImageEventHandler(this._tiffImage2_UpdateImage);
                    }
                    // The second image may have just become valid, so its tab may need to appear.
                    this.UpdateTabPages();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.ToString());
            }
        }

        /// <summary>
        /// Shows each bitmap the first image produces; Update paints it at once instead of waiting
        /// for the next paint cycle, and any exception is ignored.
        /// </summary>
        private void _tiffImage1_UpdateImage(object sender, System.Drawing.Image image)
        {
            try
            {
                this._picture1.Image = image;
                this._picture1.Update();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same as the first image's handler, for the second picture box.
        /// </summary>
        private void _tiffImage2_UpdateImage(object sender, System.Drawing.Image image)
        {
            try
            {
                this._picture2.Image = image;
                this._picture2.Update();
            }
            catch (Exception)
            {
            }
        }

        private void _link_ConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            // Relies on the enum order: every state at or above Online enables Run.
            this._runButton.Enabled = e.State >= ConnectionState.Online;
        }

        /// <summary>
        /// The order matters. QuerySave runs first so unsaved images can be kept before they are
        /// cleared. SetFilter then validates the settings and stores them, and a failure switches
        /// to the page at index 2 instead of running.
        /// </summary>
        private void _runButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.QuerySave())
                {
                    if (!this.SetFilter())
                    {
                        this._tabControl.SelectedIndex = 2;
                    }
                    else
                    {
                        // Empties both slots and pictures, so output from the new command starts
                        // from a blank state.
                        this._tiffImage1.Clear();
                        this._tiffImage2.Clear();
                        this._picture1.Image = null;
                        this._picture2.Image = null;
                        this._tabControl_SelectedIndexChanged(null, null);
                        string command = this._commandComboBox.Text.Trim();
                        // Clearing FileName makes the next save dialog start without the previous
                        // name.
                        this._saveFileDialog.FileName = "";
                        this._commandKilled = false;
                        this._link.StartCommand(command);
                        // Run stays disabled until Ready or a connection state change enables it
                        // again.
                        this._runButton.Enabled = false;
                        // Moves the command to the front of the recent list and caps it at ten.
                        // For example, a new command added to ten items gives eleven, and the
                        // oldest (last) item is dropped. Text is set again after Remove so the box
                        // keeps showing the command.
                        if (this._commandComboBox.Items.Contains(command))
                        {
                            this._commandComboBox.Items.Remove(command);
                            this._commandComboBox.Text = command;
                        }
                        this._commandComboBox.Items.Insert(0, command);
                        if (this._commandComboBox.Items.Count > 10)
                        {
                            this._commandComboBox.Items.RemoveAt(this._commandComboBox.Items.Count - 1);
                        }
                        this.UpdateTabPages();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.ToString());
            }
        }

        /// <summary>
        /// There are three outcomes. While busy and not yet aborted, the close is always cancelled
        /// after the prompt; answering Yes kills the command so the next attempt goes on. Declining
        /// to save cancels the close. Otherwise the recent commands are stored and the link is shut
        /// down.
        /// </summary>
        private void GetTiffImageDialogBox_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                e.Cancel = false;
                if (this._link.IsBusy && !this._commandKilled)
                {
                    if (MessageBox.Show(this, "Busy fetching image, do you want to abort?", "", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        this._link.KillCommand();
                        this._commandKilled = true;
                    }
                    e.Cancel = true;
                }
                else if (!this.QuerySave())
                {
                    e.Cancel = true;
                }
                else
                {
                    // Same front-insert, ten-item list update as in the Run handler, then stored
                    // in the newline-separated form that the constructor splits.
                    string command = this._commandComboBox.Text.Trim();
                    if (this._commandComboBox.Items.Contains(command))
                    {
                        this._commandComboBox.Items.Remove(command);
                    }
                    this._commandComboBox.Items.Insert(0, command);
                    if (this._commandComboBox.Items.Count > 10)
                    {
                        this._commandComboBox.Items.RemoveAt(this._commandComboBox.Items.Count - 1);
                    }
                    StringBuilder builder = new StringBuilder();
                    foreach (string item in this._commandComboBox.Items)
                    {
                        builder.AppendLine(item);
                    }
                    Solrato.InstrumentTerminal.Properties.Settings.Default.RecentImageCommands = builder.ToString();
                    // Only the recent commands and the resize flag are written here; SetFilter and
                    // the invert handler write the other settings.
                    Solrato.InstrumentTerminal.Properties.Settings.Default.ResizeImage = this._resizeCheckBox.Checked;
                    this._link.Disconnect();
                    // OnClosed later detaches the handlers and disposes the link again through the
                    // same field.
                    this._link.Dispose();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.ToString());
            }
        }

        private void GetTiffImageDialogBox_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Save the image as a new file
        /// </summary>
        /// <returns>True if successful</returns>
        private bool SaveAs()
        {
            this._saveFileDialog.Title = "Save Left Hand Image";
            this._saveFileDialog.FileName = this._tiffImage1.FileName;
            if (this._saveFileDialog.ShowDialog(this) != DialogResult.OK)
            {
                return false;
            }
            this._tiffImage1.SaveAs(this._saveFileDialog.FileName);
            if (this._tiffImage2.IsValid)
            {
                this._saveFileDialog.FileName = this._tiffImage2.FileName;
                this._saveFileDialog.Title = "Save Right Hand Image";
                if (this._saveFileDialog.ShowDialog(this) != DialogResult.OK)
                {
                    return false;
                }
                this._tiffImage2.SaveAs(this._saveFileDialog.FileName);
            }
            return true;
        }

        /// <summary>
        /// Query if changes needs to be saved
        /// </summary>
        /// <returns>False means that the operation was cancelled</returns>
        private bool QuerySave()
        {
            // Nothing to ask when neither slot holds a valid image or neither is dirty.
            if ((!this._tiffImage1.IsValid && !this._tiffImage2.IsValid) || (!this._tiffImage1.IsDirty && !this._tiffImage2.IsDirty))
            {
                return true;
            }
            // An empty first-image name means the images were never saved, so one question covers
            // both and Yes goes through the save dialogs.
            if (string.IsNullOrWhiteSpace(this._tiffImage1.FileName))
            {
                switch (MessageBox.Show(this, "Do you want to save the image(s)?", "Tiff Image", MessageBoxButtons.YesNoCancel))
                {
                    case DialogResult.Cancel:
                        return false;

                    case DialogResult.No:
                        return true;

                    case DialogResult.Yes:
                        return this.SaveAs();

                    default:
                        return false;
                }
            }
            // Images that already have a file each get their own prompt; Yes overwrites the
            // existing file, No moves on, and Cancel stops with false.
            if (this._tiffImage1.IsDirty)
            {
                switch (MessageBox.Show(this, string.Format("Do you want to save update in '{0}'?", Path.GetFileName(this._tiffImage1.FileName)), "Tiff Image", MessageBoxButtons.YesNoCancel))
                {
                    case DialogResult.Cancel:
                        return false;

                    case DialogResult.No:
                        break;

                    case DialogResult.Yes:
                        this._tiffImage1.SaveAs(this._tiffImage1.FileName);
                        break;

                    default:
                        return false;
                }
            }
            if (this._tiffImage2.IsDirty)
            {
                switch (MessageBox.Show(this, string.Format("Do you want to save update in '{0}'?", Path.GetFileName(this._tiffImage2.FileName)), "Tiff Image", MessageBoxButtons.YesNoCancel))
                {
                    case DialogResult.Cancel:
                        return false;

                    case DialogResult.No:
                        break;

                    case DialogResult.Yes:
                        this._tiffImage2.SaveAs(this._tiffImage2.FileName);
                        break;

                    default:
                        return false;
                }
            }
            return true;
        }

        private void _saveAsButton_Click(object sender, EventArgs e)
        {
            try
            {
                this.SaveAs();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.ToString());
            }
        }

        /// <summary>
        /// Stretch scales the image to fill the box without keeping its aspect ratio; Normal draws
        /// it at actual size from the top-left corner and clips the rest.
        /// </summary>
        private void _resizeCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (this._resizeCheckBox.Checked)
            {
                this._picture1.SizeMode = PictureBoxSizeMode.StretchImage;
                this._picture2.SizeMode = PictureBoxSizeMode.StretchImage;
            }
            else
            {
                this._picture1.SizeMode = PictureBoxSizeMode.Normal;
                this._picture2.SizeMode = PictureBoxSizeMode.Normal;
            }
        }

        /// <summary>
        /// Wired to the Set Scale button. After the settings validate, each slot is refiltered and
        /// redisplayed, and the first page is selected.
        /// </summary>
        private void _setFilterButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.SetFilter())
                {
                    this._tiffImage1.UpdateFilter();
                    this._picture1.Image = this._tiffImage1.Get8BitNormalizedImage();
                    this._picture1.Invalidate();
                    this._tiffImage2.UpdateFilter();
                    this._picture2.Image = this._tiffImage2.Get8BitNormalizedImage();
                    this._picture2.Invalidate();
                    this._tabControl.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Validates the filter size as 1 to 255, so "300" or "abc" is rejected with focus on the
        /// box. Min and max are checked, each 0 to 65534 (uint parsing rejects negatives), only in
        /// fixed-scale mode. They are stored only in that mode, so other modes keep the earlier
        /// values. Returns false at the first bad field.
        /// </summary>
        private bool SetFilter()
        {
            int filterSize;
            uint minScale;
            uint maxScale;
            if (!int.TryParse(this._filterSizeTextBox.Text, out filterSize))
            {
                MessageBox.Show("Invalid filter size");
                this._filterSizeTextBox.SelectAll();
                this._filterSizeTextBox.Focus();
                return false;
            }
            if ((filterSize < 1) || (filterSize > 0xff))
            {
                MessageBox.Show("The allowed filter size is: 1 - 255");
                this._filterSizeTextBox.SelectAll();
                this._filterSizeTextBox.Focus();
                return false;
            }
            if (this._fixedScaleRadioButton.Checked)
            {
                if (!uint.TryParse(this._minScaleTextBox.Text, out minScale))
                {
                    MessageBox.Show("Invalid min scale");
                    this._minScaleTextBox.SelectAll();
                    this._minScaleTextBox.Focus();
                    return false;
                }
                if (minScale > 0xfffe)
                {
                    MessageBox.Show($"The allowed min scale is: 1 - {0xfffe}");
                    this._minScaleTextBox.SelectAll();
                    this._minScaleTextBox.Focus();
                    return false;
                }
                if (!uint.TryParse(this._maxScaleTextBox.Text, out maxScale))
                {
                    MessageBox.Show("Invalid max scale");
                    this._maxScaleTextBox.SelectAll();
                    this._maxScaleTextBox.Focus();
                    return false;
                }
                if (maxScale > 0xfffe)
                {
                    MessageBox.Show($"The allowed max scale is: {minScale + 1} - {0xffff}");
                    this._maxScaleTextBox.SelectAll();
                    this._maxScaleTextBox.Focus();
                    return false;
                }
                Solrato.InstrumentTerminal.Properties.Settings.Default.MinScale = minScale;
                Solrato.InstrumentTerminal.Properties.Settings.Default.MaxScale = maxScale;
            }
            Solrato.InstrumentTerminal.Properties.Settings.Default.FilterSize = filterSize;
            Solrato.InstrumentTerminal.Properties.Settings.Default.UseMedianFilter = this._medianFilterRadioButton.Checked;
            Solrato.InstrumentTerminal.Properties.Settings.Default.UseFixedScale = this._fixedScaleRadioButton.Checked;
            return true;
        }

        private void _fixedScaleRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateUI();
        }

        /// <summary>
        /// The min/max labels and boxes are usable only while fixed scale is chosen.
        /// </summary>
        private void UpdateUI()
        {
            try
            {
                this._minScaleLabel.Enabled = this._fixedScaleRadioButton.Checked;
                this._minScaleTextBox.Enabled = this._fixedScaleRadioButton.Checked;
                this._maxScaleLabel.Enabled = this._fixedScaleRadioButton.Checked;
                this._maxScaleTextBox.Enabled = this._fixedScaleRadioButton.Checked;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Stores the three-state value, then refilters and redisplays only the first image.
        /// </summary>
        private void _invertPictureCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                Solrato.InstrumentTerminal.Properties.Settings.Default.InvertPictureState = this._invertPictureCheckBox.CheckState;
                this._tiffImage1.UpdateFilter();
                this._picture1.Image = this._tiffImage1.Get8BitNormalizedImage();
                this._picture1.Invalidate();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Index 0 shows the first image's metadata, index 1 the second's, and any other index
        /// clears the label.
        /// </summary>
        private void _tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (this._tabControl.SelectedIndex == 0)
                {
                    this._imageMetaDataLabel.Text = this._tiffImage1.MetaData;
                }
                else if (this._tabControl.SelectedIndex == 1)
                {
                    this._imageMetaDataLabel.Text = this._tiffImage2.MetaData;
                }
                else
                {
                    this._imageMetaDataLabel.Text = "";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Passes one-fiftieth of each image's point count, using integer division. For example,
        /// 10000 points gives 200 and 49 points gives 0.
        /// </summary>
        private void _enhanceButton_Click(object sender, EventArgs e)
        {
            try
            {
                this._picture1.Image = this._tiffImage1.Get8BitEnhancedImage(this._tiffImage1.NumberOfPoints / 50);
                this._picture1.Invalidate();
                this._picture2.Image = this._tiffImage2.Get8BitEnhancedImage(this._tiffImage2.NumberOfPoints / 50);
                this._picture2.Invalidate();
                this._tabControl.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Unsubscribes all four link events before disposing, so no late event reaches the closed
        /// form; nulling the field makes this block run at most once.
        /// </summary>
        protected override void OnClosed(System.EventArgs e)
        {
            if (this._link != null)
            {
                this._link.ConnectionStateChanged -= new ConnectionStateChangedEventHandler(this._link_ConnectionStateChanged);
                this._link.Output -= new OutputEventHandler(this._link_Output);
                this._link.BinaryOutput -= new BinaryOutputEventHandler(this._link_BinaryOutput);
                this._link.Ready -= new ReadyEventHandler(this._link_Ready);
                this._link.Dispose();
                this._link = null;
            }
            base.OnClosed(e);
        }

        /// <summary>
        /// Disposes the designer component container when disposing from managed code.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. Run is the AcceptButton, so Enter starts a command. The Set Scale
        /// button is wired to _setFilterButton_Click. The invert box is three-state and starts
        /// Indeterminate before the constructor applies the saved state. The combo's default text
        /// stays only when no recent commands were stored.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GetTiffImageDialogBox));
            this.groupBox1 = new GroupBox();
            this._imageMetaDataLabel = new Label();
            this._saveAsButton = new Button();
            this._runButton = new Button();
            this._commandComboBox = new ComboBox();
            this.label1 = new Label();
            this._resizeCheckBox = new CheckBox();
            this._tabControl = new TabControl();
            this._image1TabPage = new TabPage();
            this._picture1 = new PictureBox();
            this._image2TabPage = new TabPage();
            this._picture2 = new PictureBox();
            this._settingsTabPage = new TabPage();
            this.groupBox3 = new GroupBox();
            this._invertPictureCheckBox = new CheckBox();
            this.groupBox2 = new GroupBox();
            this._enhanceButton = new Button();
            this._setScaleButton = new Button();
            this.groupBox4 = new GroupBox();
            this._maxScaleTextBox = new TextBox();
            this._maxScaleLabel = new Label();
            this._minScaleTextBox = new TextBox();
            this._minScaleLabel = new Label();
            this._fixedScaleRadioButton = new RadioButton();
            this._averageFilterRadioButton = new RadioButton();
            this._medianFilterRadioButton = new RadioButton();
            this._filterSizeTextBox = new TextBox();
            this.label2 = new Label();
            this._saveFileDialog = new SaveFileDialog();
            this.groupBox1.SuspendLayout();
            this._tabControl.SuspendLayout();
            this._image1TabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._picture1)).BeginInit();
            this._image2TabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._picture2)).BeginInit();
            this._settingsTabPage.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox4.SuspendLayout();
            base.SuspendLayout();
            this.groupBox1.Anchor = (AnchorStyles.Top | AnchorStyles.Right) | AnchorStyles.Left;
            this.groupBox1.Controls.Add(this._imageMetaDataLabel);
            this.groupBox1.Controls.Add(this._saveAsButton);
            this.groupBox1.Controls.Add(this._runButton);
            this.groupBox1.Controls.Add(this._commandComboBox);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new Point(5, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(0x248, 0x48);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Command";
            this._imageMetaDataLabel.AutoSize = true;
            this._imageMetaDataLabel.Location = new Point(0x1e, 0x2d);
            this._imageMetaDataLabel.Name = "_imageMetaDataLabel";
            this._imageMetaDataLabel.Size = new Size(0x3b, 13);
            this._imageMetaDataLabel.TabIndex = 5;
            this._imageMetaDataLabel.Text = "[metaData]";
            this._saveAsButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this._saveAsButton.Location = new Point(0x1f7, 0x2b);
            this._saveAsButton.Name = "_saveAsButton";
            this._saveAsButton.Size = new Size(0x4b, 0x17);
            this._saveAsButton.TabIndex = 4;
            this._saveAsButton.Text = "Save &As...";
            this._saveAsButton.UseVisualStyleBackColor = true;
            this._saveAsButton.Click += new EventHandler(this._saveAsButton_Click);
            this._runButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this._runButton.Location = new Point(0x1f6, 0x10);
            this._runButton.Name = "_runButton";
            this._runButton.Size = new Size(0x4b, 0x17);
            this._runButton.TabIndex = 3;
            this._runButton.Text = "Run";
            this._runButton.UseVisualStyleBackColor = true;
            this._runButton.Click += new EventHandler(this._runButton_Click);
            this._commandComboBox.Anchor = ((AnchorStyles.Top | AnchorStyles.Right) | AnchorStyles.Left);
            this._commandComboBox.FormattingEnabled = true;
            this._commandComboBox.Location = new Point(0x77, 0x12);
            this._commandComboBox.Name = "_commandComboBox";
            this._commandComboBox.Size = new Size(0x179, 0x15);
            this._commandComboBox.TabIndex = 1;
            this._commandComboBox.Text = "TiffDemo 200 200";
            this.label1.AutoSize = true;
            this.label1.Location = new Point(6, 0x15);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x6b, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Get image command:";
            this._resizeCheckBox.AutoSize = true;
            this._resizeCheckBox.Location = new Point(6, 0x13);
            this._resizeCheckBox.Name = "_resizeCheckBox";
            this._resizeCheckBox.Size = new Size(0x9e, 0x11);
            this._resizeCheckBox.TabIndex = 2;
            this._resizeCheckBox.Text = "Resize to show entire image";
            this._resizeCheckBox.UseVisualStyleBackColor = true;
            this._resizeCheckBox.CheckedChanged += new EventHandler(this._resizeCheckBox_CheckedChanged);
            this._tabControl.Anchor = (((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Right) | AnchorStyles.Left);
            this._tabControl.Controls.Add(this._image1TabPage);
            this._tabControl.Controls.Add(this._image2TabPage);
            this._tabControl.Controls.Add(this._settingsTabPage);
            this._tabControl.Location = new Point(1, 90);
            this._tabControl.Name = "_tabControl";
            this._tabControl.SelectedIndex = 0;
            this._tabControl.Size = new Size(0x257, 0x184);
            this._tabControl.TabIndex = 1;
            this._tabControl.SelectedIndexChanged += new EventHandler(this._tabControl_SelectedIndexChanged);
            this._image1TabPage.Controls.Add(this._picture1);
            this._image1TabPage.Location = new Point(4, 0x16);
            this._image1TabPage.Name = "_image1TabPage";
            this._image1TabPage.Padding = new Padding(3);
            this._image1TabPage.Size = new Size(0x24f, 0x16a);
            this._image1TabPage.TabIndex = 0;
            this._image1TabPage.Text = "Image 1";
            this._image1TabPage.UseVisualStyleBackColor = true;
            this._picture1.Anchor = (((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Right) | AnchorStyles.Left);
            this._picture1.Location = new Point(7, 6);
            this._picture1.Name = "_picture1";
            this._picture1.Size = new Size(0x241, 0x15e);
            this._picture1.TabIndex = 0;
            this._picture1.TabStop = false;
            this._image2TabPage.Controls.Add(this._picture2);
            this._image2TabPage.Location = new Point(4, 0x16);
            this._image2TabPage.Name = "_image2TabPage";
            this._image2TabPage.Padding = new Padding(3);
            this._image2TabPage.Size = new Size(0x24f, 0x16a);
            this._image2TabPage.TabIndex = 3;
            this._image2TabPage.Text = "Image 2";
            this._image2TabPage.UseVisualStyleBackColor = true;
            this._picture2.Anchor = (((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Right) | AnchorStyles.Left);
            this._picture2.Location = new Point(7, 6);
            this._picture2.Name = "_picture2";
            this._picture2.Size = new Size(0x241, 0x15e);
            this._picture2.TabIndex = 1;
            this._picture2.TabStop = false;
            this._settingsTabPage.Controls.Add(this.groupBox3);
            this._settingsTabPage.Controls.Add(this.groupBox2);
            this._settingsTabPage.Location = new Point(4, 0x16);
            this._settingsTabPage.Name = "_settingsTabPage";
            this._settingsTabPage.Padding = new Padding(3);
            this._settingsTabPage.Size = new Size(0x24f, 0x16a);
            this._settingsTabPage.TabIndex = 2;
            this._settingsTabPage.Text = "Settings";
            this._settingsTabPage.UseVisualStyleBackColor = true;
            this.groupBox3.Anchor = (AnchorStyles.Top | AnchorStyles.Right) | AnchorStyles.Left;
            this.groupBox3.Controls.Add(this._invertPictureCheckBox);
            this.groupBox3.Controls.Add(this._resizeCheckBox);
            this.groupBox3.Location = new Point(9, 6);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(0x238, 0x56);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Picture";
            this._invertPictureCheckBox.AutoSize = true;
            this._invertPictureCheckBox.Checked = true;
            this._invertPictureCheckBox.CheckState = CheckState.Indeterminate;
            this._invertPictureCheckBox.Location = new Point(6, 0x2a);
            this._invertPictureCheckBox.Name = "_invertPictureCheckBox";
            this._invertPictureCheckBox.Size = new Size(170, 0x11);
            this._invertPictureCheckBox.TabIndex = 3;
            this._invertPictureCheckBox.Text = "Invert Picture (0 = White color)";
            this._invertPictureCheckBox.ThreeState = true;
            this._invertPictureCheckBox.UseVisualStyleBackColor = true;
            this._invertPictureCheckBox.CheckedChanged += new EventHandler(this._invertPictureCheckBox_CheckedChanged);
            this.groupBox2.Anchor = (AnchorStyles.Top | AnchorStyles.Right) | AnchorStyles.Left;
            this.groupBox2.Controls.Add(this._enhanceButton);
            this.groupBox2.Controls.Add(this._setScaleButton);
            this.groupBox2.Controls.Add(this.groupBox4);
            this.groupBox2.Controls.Add(this._filterSizeTextBox);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Location = new Point(9, 0x62);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(0x238, 0x9a);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Scaling";
            this._enhanceButton.Location = new Point(0x1af, 0x19);
            this._enhanceButton.Name = "_enhanceButton";
            this._enhanceButton.Size = new Size(0x83, 0x17);
            this._enhanceButton.TabIndex = 4;
            this._enhanceButton.Text = "Set enhanced image";
            this._enhanceButton.UseVisualStyleBackColor = true;
            this._enhanceButton.Click += new EventHandler(this._enhanceButton_Click);
            this._setScaleButton.Location = new Point(0x12e, 0x10);
            this._setScaleButton.Name = "_setScaleButton";
            this._setScaleButton.Size = new Size(0x4b, 0x17);
            this._setScaleButton.TabIndex = 3;
            this._setScaleButton.Text = "Set Scale";
            this._setScaleButton.UseVisualStyleBackColor = true;
            this._setScaleButton.Click += new EventHandler(this._setFilterButton_Click);
            this.groupBox4.Controls.Add(this._maxScaleTextBox);
            this.groupBox4.Controls.Add(this._maxScaleLabel);
            this.groupBox4.Controls.Add(this._minScaleTextBox);
            this.groupBox4.Controls.Add(this._minScaleLabel);
            this.groupBox4.Controls.Add(this._fixedScaleRadioButton);
            this.groupBox4.Controls.Add(this._averageFilterRadioButton);
            this.groupBox4.Controls.Add(this._medianFilterRadioButton);
            this.groupBox4.Location = new Point(12, 50);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new Size(0x16d, 0x62);
            this.groupBox4.TabIndex = 2;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Scale mode";
            this._maxScaleTextBox.Location = new Point(0x10b, 70);
            this._maxScaleTextBox.Name = "_maxScaleTextBox";
            this._maxScaleTextBox.Size = new Size(0x55, 20);
            this._maxScaleTextBox.TabIndex = 6;
            this._maxScaleLabel.AutoSize = true;
            this._maxScaleLabel.Location = new Point(0xe7, 0x49);
            this._maxScaleLabel.Name = "_maxScaleLabel";
            this._maxScaleLabel.Size = new Size(30, 13);
            this._maxScaleLabel.TabIndex = 5;
            this._maxScaleLabel.Text = "Max:";
            this._minScaleTextBox.Location = new Point(150, 70);
            this._minScaleTextBox.Name = "_minScaleTextBox";
            this._minScaleTextBox.Size = new Size(0x3e, 20);
            this._minScaleTextBox.TabIndex = 4;
            this._minScaleLabel.AutoSize = true;
            this._minScaleLabel.Location = new Point(0x75, 0x4b);
            this._minScaleLabel.Name = "_minScaleLabel";
            this._minScaleLabel.Size = new Size(0x1b, 13);
            this._minScaleLabel.TabIndex = 3;
            this._minScaleLabel.Text = "Min:";
            this._fixedScaleRadioButton.AutoSize = true;
            this._fixedScaleRadioButton.Location = new Point(0x12, 0x47);
            this._fixedScaleRadioButton.Name = "_fixedScaleRadioButton";
            this._fixedScaleRadioButton.Size = new Size(0x4e, 0x11);
            this._fixedScaleRadioButton.TabIndex = 2;
            this._fixedScaleRadioButton.TabStop = true;
            this._fixedScaleRadioButton.Text = "Fixed scale";
            this._fixedScaleRadioButton.UseVisualStyleBackColor = true;
            this._fixedScaleRadioButton.CheckedChanged += new EventHandler(this._fixedScaleRadioButton_CheckedChanged);
            this._averageFilterRadioButton.AutoSize = true;
            this._averageFilterRadioButton.Location = new Point(0x12, 0x30);
            this._averageFilterRadioButton.Name = "_averageFilterRadioButton";
            this._averageFilterRadioButton.Size = new Size(0x57, 0x11);
            this._averageFilterRadioButton.TabIndex = 1;
            this._averageFilterRadioButton.TabStop = true;
            this._averageFilterRadioButton.Text = "Average filter";
            this._averageFilterRadioButton.UseVisualStyleBackColor = true;
            this._medianFilterRadioButton.AutoSize = true;
            this._medianFilterRadioButton.Location = new Point(0x12, 0x19);
            this._medianFilterRadioButton.Name = "_medianFilterRadioButton";
            this._medianFilterRadioButton.Size = new Size(0x52, 0x11);
            this._medianFilterRadioButton.TabIndex = 0;
            this._medianFilterRadioButton.TabStop = true;
            this._medianFilterRadioButton.Text = "Median filter";
            this._medianFilterRadioButton.UseVisualStyleBackColor = true;
            this._filterSizeTextBox.Location = new Point(0x73, 0x12);
            this._filterSizeTextBox.Name = "_filterSizeTextBox";
            this._filterSizeTextBox.Size = new Size(0x5d, 20);
            this._filterSizeTextBox.TabIndex = 1;
            this.label2.AutoSize = true;
            this.label2.Location = new Point(9, 0x15);
            this.label2.Name = "label2";
            this.label2.Size = new Size(100, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "&Filter size (samples):";
            this._saveFileDialog.DefaultExt = "tiff";
            this._saveFileDialog.Filter = @"Tiff Files (*.tiff)|*.tiff;*.tif|All Files (*.*)|*.*";
            this._saveFileDialog.SupportMultiDottedExtensions = true;
            this._saveFileDialog.Title = "Save Image As";
            this.AcceptButton = this._runButton;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(0x259, 480);
            base.Controls.Add(this._tabControl);
            base.Controls.Add(this.groupBox1);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MinimizeBox = false;
            base.Name = "GetTiffImageDialogBox";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Get TIFF Image";
            base.FormClosing += new FormClosingEventHandler(this.GetTiffImageDialogBox_FormClosing);
            base.Load += new EventHandler(this.GetTiffImageDialogBox_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this._tabControl.ResumeLayout(false);
            this._image1TabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._picture1)).EndInit();
            this._image2TabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._picture2)).EndInit();
            this._settingsTabPage.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
