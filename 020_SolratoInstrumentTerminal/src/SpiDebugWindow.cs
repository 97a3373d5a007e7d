/*
 * Shows what the instrument prints for the SPI list command in a read-only monospace text box.
 * ShowModeless opens the window over its owner and fills it once, and the Refresh button runs the
 * command again. Each fill opens its own InstrumentRun on the stored address and disposes it when
 * done. Line ends are converted to the platform newline so the multiline box breaks lines
 * correctly.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Solrato.InstrumentCommunication;

namespace Solrato.InstrumentTerminal
{
    /// <summary>
    /// Shows the instrument's SPI device list, as reported by "Spi List -L".
    /// </summary>
    internal class SpiDebugWindow : Form
    {
        private const string ListCommand = "Spi List -L";

        private readonly InstrumentAddress _address;

        public static void ShowModeless(Form owner, InstrumentAddress address)
        {
            SpiDebugWindow window = new SpiDebugWindow(address);
            window.Icon = owner.Icon;
            window.Show(owner);
            // The first fill runs after Show and outside any try, so an error here reaches the
            // caller instead of a message box.
            window.RefreshList();
        }

        public SpiDebugWindow(InstrumentAddress address)
        {
            _address = address;
            InitializeComponent();
        }

        private void RefreshList()
        {
            using (InstrumentRun run = new InstrumentRun(_address))
            {
                // Replacing CRLF with LF first and then every LF with Environment.NewLine turns
                // "a\r\nb\nc" into three lines without doubling the CR.
                _outputTextBox.Text = run.RunCommand(ListCommand, 10000).Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
            }
        }

        private void _refreshButton_Click(object sender, EventArgs e)
        {
            try
            {
                RefreshList();
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message);
            }
        }

        #region Windows Form Designer generated code

        private IContainer components = null;
        private TextBox _outputTextBox;
        private Button _refreshButton;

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
            this._outputTextBox = new System.Windows.Forms.TextBox();
            this._refreshButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _outputTextBox
            // 
            this._outputTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._outputTextBox.Font = new System.Drawing.Font("Courier New", 10F);
            this._outputTextBox.Location = new System.Drawing.Point(12, 12);
            this._outputTextBox.Multiline = true;
            this._outputTextBox.Name = "_outputTextBox";
            this._outputTextBox.ReadOnly = true;
            this._outputTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this._outputTextBox.Size = new System.Drawing.Size(800, 500);
            this._outputTextBox.TabIndex = 0;
            this._outputTextBox.WordWrap = false;
            // 
            // _refreshButton
            // 
            this._refreshButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._refreshButton.Location = new System.Drawing.Point(12, 522);
            this._refreshButton.Name = "_refreshButton";
            this._refreshButton.Size = new System.Drawing.Size(94, 30);
            this._refreshButton.TabIndex = 1;
            this._refreshButton.Text = "&Refresh";
            this._refreshButton.UseVisualStyleBackColor = true;
            this._refreshButton.Click += new System.EventHandler(this._refreshButton_Click);
            // 
            // SpiDebugWindow
            // 
            this.ClientSize = new System.Drawing.Size(824, 564);
            this.Controls.Add(this._outputTextBox);
            this.Controls.Add(this._refreshButton);
            this.Name = "SpiDebugWindow";
            this.Text = "SPI Debug";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
