/*
 * Lets the user change the communication settings in a property grid while the settings in use
 * stay untouched until OK. The constructor writes the default settings into an in-memory Unicode
 * stream and deserializes them back into a second settings object, and the grid edits that
 * object's Communication part. OK puts the edited Communication onto the default settings and
 * saves them, to DefaultFileName when the current file name is blank. A failed save shows its
 * message and keeps the dialog open.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using CommunicationSettingsFile = Solrato.InstrumentCommunication.Settings;

namespace Solrato.InstrumentTerminal
{
    /// <summary>
    /// Edits the connection (communication) settings of the instrument communication library. The
    /// edits are made on a copy; OK makes the copy the one in use and saves it in the settings file.
    /// </summary>
    internal class SettingsEditorDialogBox : Form
    {
        private readonly CommunicationSettingsFile _copy;

        public SettingsEditorDialogBox()
        {
            InitializeComponent();

            using (MemoryStream stream = new MemoryStream())
            {
                // The last argument leaves the stream open when the writer is disposed, so it can
                // be rewound and read below; disposing the writer also flushes its buffered text
                // into the stream first.
                using (StreamWriter writer = new StreamWriter(stream, System.Text.Encoding.Unicode, 1024, true))
                {
                    CommunicationSettingsFile.Default.Serialize(writer);
                }
                // Rewind to the start so Deserialize reads everything that was just written.
                stream.Position = 0;
                _copy = CommunicationSettingsFile.Deserialize(stream);
            }
            _propertyGrid.SelectedObject = _copy.Communication;
        }

        private void _okButton_Click(object sender, EventArgs e)
        {
            try
            {
                string file = CommunicationSettingsFile.Default.FileName;
                // A null, empty or whitespace-only file name falls back to DefaultFileName.
                if (string.IsNullOrWhiteSpace(file))
                {
                    file = CommunicationSettingsFile.DefaultFileName;
                }

                CommunicationSettingsFile.Default.Communication = _copy.Communication;
                CommunicationSettingsFile.Default.Serialize(file);
                // Only reached when the save did not throw; setting DialogResult closes the modal
                // dialog with OK, while Cancel closes through the DialogResult set on its button
                // in the designer.
                DialogResult = DialogResult.OK;
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message);
            }
        }

        #region Windows Form Designer generated code

        private IContainer components = null;
        private PropertyGrid _propertyGrid;
        private Button _okButton;
        private Button _cancelButton;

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
            this._propertyGrid = new System.Windows.Forms.PropertyGrid();
            this._okButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _propertyGrid
            // 
            this._propertyGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._propertyGrid.Location = new System.Drawing.Point(12, 12);
            this._propertyGrid.Name = "_propertyGrid";
            this._propertyGrid.Size = new System.Drawing.Size(460, 400);
            this._propertyGrid.TabIndex = 0;
            this._propertyGrid.ToolbarVisible = false;
            // 
            // _okButton
            // 
            this._okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._okButton.Location = new System.Drawing.Point(278, 424);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(94, 30);
            this._okButton.TabIndex = 1;
            this._okButton.Text = "OK";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this._okButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(378, 424);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(94, 30);
            this._cancelButton.TabIndex = 2;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            // 
            // SettingsEditorDialogBox
            // 
            this.AcceptButton = this._okButton;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new System.Drawing.Size(484, 466);
            this.Controls.Add(this._propertyGrid);
            this.Controls.Add(this._okButton);
            this.Controls.Add(this._cancelButton);
            this.MinimizeBox = false;
            this.Name = "SettingsEditorDialogBox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Connection Preferences";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
