/*
 * Shows a modal dialog bound to one log file on the instrument, offering to view it in Notepad or
 * delete it. DisplayDialog fills the labels, file and address on a fresh dialog before showing it,
 * and the button handlers read those fields, so the dialog relies on being opened through
 * DisplayDialog. Each action opens its own instrument connection and shows any failure in a
 * message box rather than letting it escape.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Solrato.InstrumentCommunication;

namespace Solrato.InstrumentTerminal
{
    /// <summary>
    /// Views or clears one of the instrument's debug logs.
    /// </summary>
    internal class DebugLogHandlerDialogBox : Form
    {
        private InstrumentAddress _address;
        private string _instrumentLogFile;
        /// <summary>
        /// Holds the most recent uploaded copy after View returns; each View replaces it.
        /// </summary>
        private Snapshot _snapshot;

        public static void DisplayDialog(IWin32Window owner, string title, string description, string logName, string instrumentLogFile, InstrumentAddress address)
        {
            try
            {
                using (DebugLogHandlerDialogBox dialog = new DebugLogHandlerDialogBox())
                {
                    dialog.Text = title;
                    dialog._descriptionLabel.Text = description;
                    // For example, log name and path appear as "name: path".
                    dialog._fileLabel.Text = string.Format(CultureInfo.InvariantCulture, "{0}: {1}", logName, instrumentLogFile);
                    dialog._instrumentLogFile = instrumentLogFile;
                    dialog._address = address;
                    dialog.ShowDialog(owner);
                }
            }
            catch (Exception exc)
            {
                // Errors while building or showing the dialog go to a message box on the owner.
                MessageBox.Show(owner, exc.Message);
            }
        }

        public DebugLogHandlerDialogBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The log is copied from the instrument with the dialog title as its first line and
        /// opened in Notepad.
        /// </summary>
        private void _viewButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Text here is the title set by DisplayDialog.
                _snapshot = Snapshot.UploadFileFromInstrument(_address, _instrumentLogFile, Text);
                _snapshot.OpenInNotepad(this);
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message);
            }
        }

        private void _clearButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The default button is Cancel (Button2), so pressing Enter does not delete; any
                // answer but OK returns without contacting the instrument.
                if (MessageBox.Show(this, string.Format(CultureInfo.CurrentCulture, "Delete \"{0}\" on the instrument?", _instrumentLogFile), Text,
                                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.OK)
                {
                    return;
                }
                using (InstrumentRun run = new InstrumentRun(_address))
                {
                    // The file name is placed inside double quotes in the Del command, formatted
                    // with the invariant culture.
                    run.RunCommand(string.Format(CultureInfo.InvariantCulture, "Del -i \"{0}\"", _instrumentLogFile), 10000);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message);
            }
        }

        #region Windows Form Designer generated code

        private IContainer components = null;
        private Label _descriptionLabel;
        private Label _fileLabel;
        private Button _viewButton;
        private Button _clearButton;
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
            this._descriptionLabel = new System.Windows.Forms.Label();
            this._fileLabel = new System.Windows.Forms.Label();
            this._viewButton = new System.Windows.Forms.Button();
            this._clearButton = new System.Windows.Forms.Button();
            this._closeButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _descriptionLabel
            // 
            this._descriptionLabel.Location = new System.Drawing.Point(12, 12);
            this._descriptionLabel.Name = "_descriptionLabel";
            this._descriptionLabel.Size = new System.Drawing.Size(420, 80);
            this._descriptionLabel.TabIndex = 0;
            // 
            // _fileLabel
            // 
            this._fileLabel.AutoSize = true;
            this._fileLabel.Location = new System.Drawing.Point(12, 100);
            this._fileLabel.Name = "_fileLabel";
            this._fileLabel.TabIndex = 1;
            // 
            // _viewButton
            // 
            this._viewButton.Location = new System.Drawing.Point(12, 136);
            this._viewButton.Name = "_viewButton";
            this._viewButton.Size = new System.Drawing.Size(130, 30);
            this._viewButton.TabIndex = 2;
            this._viewButton.Text = "&View Log";
            this._viewButton.UseVisualStyleBackColor = true;
            this._viewButton.Click += new System.EventHandler(this._viewButton_Click);
            // 
            // _clearButton
            // 
            this._clearButton.Location = new System.Drawing.Point(152, 136);
            this._clearButton.Name = "_clearButton";
            this._clearButton.Size = new System.Drawing.Size(130, 30);
            this._clearButton.TabIndex = 3;
            this._clearButton.Text = "&Clear Log...";
            this._clearButton.UseVisualStyleBackColor = true;
            this._clearButton.Click += new System.EventHandler(this._clearButton_Click);
            // 
            // _closeButton
            // 
            this._closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._closeButton.Location = new System.Drawing.Point(338, 136);
            this._closeButton.Name = "_closeButton";
            this._closeButton.Size = new System.Drawing.Size(94, 30);
            this._closeButton.TabIndex = 4;
            this._closeButton.Text = "Close";
            this._closeButton.UseVisualStyleBackColor = true;
            // 
            // DebugLogHandlerDialogBox
            // 
            this.CancelButton = this._closeButton;
            this.ClientSize = new System.Drawing.Size(444, 178);
            this.Controls.Add(this._descriptionLabel);
            this.Controls.Add(this._fileLabel);
            this.Controls.Add(this._viewButton);
            this.Controls.Add(this._clearButton);
            this.Controls.Add(this._closeButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DebugLogHandlerDialogBox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
