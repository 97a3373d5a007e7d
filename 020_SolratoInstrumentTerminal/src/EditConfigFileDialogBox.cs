/*
 * Lets the user read and change single instrument configuration keys by sending text commands to
 * one fixed instrument address. Loading the form fills the section list, choosing a section fills
 * the key list, and Read and Write build commands from the current section, key and value texts.
 * Every command goes through TryRun, which echoes the command and its result into the output box.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Solrato.InstrumentCommunication;

namespace Solrato.InstrumentTerminal
{
    /// <summary>
    /// Reads and writes single keys of the instrument configuration through the instrument's
    /// Config command: "Config assist" lists the sections, "Config assist [Section]" their keys,
    /// "Config [Section] Key" reads a key and "Config [Section] Key=Value -m" writes and checks it.
    /// </summary>
    internal class EditConfigFileDialogBox : Form
    {
        private readonly InstrumentAddress _address;

        public EditConfigFileDialogBox(InstrumentAddress address)
        {
            _address = address;
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            string answer;
            // If listing fails, the section list stays empty and the output box shows why.
            if (TryRun("Config assist", out answer))
            {
                // Splitting on both CR and LF with empty entries removed turns CRLF-separated
                // lines into one item each, with no blank items between them.
                _sectionComboBox.Items.AddRange(answer.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
            }
        }

        /// <summary>
        /// Runs one command and shows its answer, or its exit code when it fails.
        /// </summary>
        private bool TryRun(string command, out string answer)
        {
            try
            {
                // A new run is opened and disposed for each command, so nothing stays connected
                // between clicks; 10000 is the timeout handed to the run.
                using (InstrumentRun run = new InstrumentRun(_address))
                {
                    ExitCode exitCode;
                    bool ok = run.TryRunCommand(command, 10000, out exitCode, out answer);
                    // On failure the exit code's text is shown in place of the answer.
                    _outputTextBox.Text = command + Environment.NewLine + (ok ? answer : exitCode.ToString());
                    return ok;
                }
            }
            catch (Exception exc)
            {
                // Exceptions are caught here so no event handler throws, and answer is set to
                // empty to satisfy the out parameter.
                _outputTextBox.Text = command + Environment.NewLine + exc.Message;
                answer = "";
                return false;
            }
        }

        private void _sectionComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing first means a failed key query leaves no keys from the previous section.
            _keyComboBox.Items.Clear();
            string answer;
            if (TryRun("Config assist " + _sectionComboBox.Text, out answer))
            {
                _keyComboBox.Items.AddRange(answer.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
            }
        }

        private void _readButton_Click(object sender, EventArgs e)
        {
            string answer;
            if (TryRun(string.Format(CultureInfo.InvariantCulture, "Config {0} {1}", _sectionComboBox.Text, _keyComboBox.Text), out answer))
            {
                // The split happens only at the first '=': "Port=5000\r\n" trims to "Port=5000"
                // and gives "5000", while "Name=a=b" gives "a=b"; an answer with no '=' is shown
                // whole.
                string[] keyValue = answer.Trim().Split(new[] { '=' }, 2);
                _valueTextBox.Text = keyValue[keyValue.Length - 1];
            }
        }

        private void _writeButton_Click(object sender, EventArgs e)
        {
            string answer;
            // The result is ignored; success or failure appears only in the output box.
            TryRun(string.Format(CultureInfo.InvariantCulture, "Config {0} {1}={2} -m", _sectionComboBox.Text, _keyComboBox.Text, _valueTextBox.Text), out answer);
        }

        #region Windows Form Designer generated code

        private IContainer components = null;
        private Label _sectionLabel;
        private ComboBox _sectionComboBox;
        private Label _keyLabel;
        private ComboBox _keyComboBox;
        private Label _valueLabel;
        private TextBox _valueTextBox;
        private Button _readButton;
        private Button _writeButton;
        private TextBox _outputTextBox;
        private Button _closeButton;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._sectionLabel = new System.Windows.Forms.Label();
            this._sectionComboBox = new System.Windows.Forms.ComboBox();
            this._keyLabel = new System.Windows.Forms.Label();
            this._keyComboBox = new System.Windows.Forms.ComboBox();
            this._valueLabel = new System.Windows.Forms.Label();
            this._valueTextBox = new System.Windows.Forms.TextBox();
            this._readButton = new System.Windows.Forms.Button();
            this._writeButton = new System.Windows.Forms.Button();
            this._outputTextBox = new System.Windows.Forms.TextBox();
            this._closeButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _sectionLabel
            // 
            this._sectionLabel.AutoSize = true;
            this._sectionLabel.Location = new System.Drawing.Point(12, 15);
            this._sectionLabel.Name = "_sectionLabel";
            this._sectionLabel.TabIndex = 0;
            this._sectionLabel.Text = "&Section:";
            // 
            // _sectionComboBox
            // 
            this._sectionComboBox.Location = new System.Drawing.Point(90, 12);
            this._sectionComboBox.Name = "_sectionComboBox";
            this._sectionComboBox.Size = new System.Drawing.Size(380, 28);
            this._sectionComboBox.TabIndex = 1;
            this._sectionComboBox.SelectedIndexChanged += new System.EventHandler(this._sectionComboBox_SelectedIndexChanged);
            // 
            // _keyLabel
            // 
            this._keyLabel.AutoSize = true;
            this._keyLabel.Location = new System.Drawing.Point(12, 51);
            this._keyLabel.Name = "_keyLabel";
            this._keyLabel.TabIndex = 2;
            this._keyLabel.Text = "&Key:";
            // 
            // _keyComboBox
            // 
            this._keyComboBox.Location = new System.Drawing.Point(90, 48);
            this._keyComboBox.Name = "_keyComboBox";
            this._keyComboBox.Size = new System.Drawing.Size(380, 28);
            this._keyComboBox.TabIndex = 3;
            // 
            // _valueLabel
            // 
            this._valueLabel.AutoSize = true;
            this._valueLabel.Location = new System.Drawing.Point(12, 87);
            this._valueLabel.Name = "_valueLabel";
            this._valueLabel.TabIndex = 4;
            this._valueLabel.Text = "&Value:";
            // 
            // _valueTextBox
            // 
            this._valueTextBox.Location = new System.Drawing.Point(90, 84);
            this._valueTextBox.Name = "_valueTextBox";
            this._valueTextBox.Size = new System.Drawing.Size(380, 26);
            this._valueTextBox.TabIndex = 5;
            // 
            // _readButton
            // 
            this._readButton.Location = new System.Drawing.Point(90, 120);
            this._readButton.Name = "_readButton";
            this._readButton.Size = new System.Drawing.Size(94, 30);
            this._readButton.TabIndex = 6;
            this._readButton.Text = "&Read";
            this._readButton.UseVisualStyleBackColor = true;
            this._readButton.Click += new System.EventHandler(this._readButton_Click);
            // 
            // _writeButton
            // 
            this._writeButton.Location = new System.Drawing.Point(190, 120);
            this._writeButton.Name = "_writeButton";
            this._writeButton.Size = new System.Drawing.Size(94, 30);
            this._writeButton.TabIndex = 7;
            this._writeButton.Text = "&Write";
            this._writeButton.UseVisualStyleBackColor = true;
            this._writeButton.Click += new System.EventHandler(this._writeButton_Click);
            // 
            // _outputTextBox
            // 
            this._outputTextBox.Location = new System.Drawing.Point(12, 160);
            this._outputTextBox.Multiline = true;
            this._outputTextBox.Name = "_outputTextBox";
            this._outputTextBox.ReadOnly = true;
            this._outputTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this._outputTextBox.Size = new System.Drawing.Size(458, 120);
            this._outputTextBox.TabIndex = 8;
            // 
            // _closeButton
            // 
            this._closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._closeButton.Location = new System.Drawing.Point(376, 290);
            this._closeButton.Name = "_closeButton";
            this._closeButton.Size = new System.Drawing.Size(94, 30);
            this._closeButton.TabIndex = 9;
            this._closeButton.Text = "Close";
            this._closeButton.UseVisualStyleBackColor = true;
            // 
            // EditConfigFileDialogBox
            // 
            this.CancelButton = this._closeButton;
            this.ClientSize = new System.Drawing.Size(482, 332);
            this.Controls.Add(this._sectionLabel);
            this.Controls.Add(this._sectionComboBox);
            this.Controls.Add(this._keyLabel);
            this.Controls.Add(this._keyComboBox);
            this.Controls.Add(this._valueLabel);
            this.Controls.Add(this._valueTextBox);
            this.Controls.Add(this._readButton);
            this.Controls.Add(this._writeButton);
            this.Controls.Add(this._outputTextBox);
            this.Controls.Add(this._closeButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditConfigFileDialogBox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit Instrument Configuration";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
