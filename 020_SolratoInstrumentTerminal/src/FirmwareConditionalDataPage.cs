/*
 * A page that shows one conditional data directory's deploy id and passes its button clicks and
 * text validation on to the owner through events, handling no files itself. It keeps the last
 * accepted id in _deployId. After the text box validates, the trimmed text is compared with that
 * id, and only a change raises Renamed with the old and new names. If the owner cancels in
 * DeployId_Validating, WinForms keeps focus in the box and Validated, and thus Renamed, does not
 * follow.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Solrato.InstrumentTerminal
{
    /// <summary>
    /// Page of a conditional data directory of a firmware package: its deploy id (the directory
    /// name) and the buttons to add or clear its files. The owner checks a new deploy id in
    /// DeployId_Validating and renames the directory on Renamed.
    /// </summary>
    internal class FirmwareConditionalDataPage : UserControl
    {
        public event EventHandler AddData_Click;
        public event EventHandler ClearData_Click;
        /// <summary>
        /// Handlers get the text box's CancelEventArgs itself, so setting Cancel blocks the rename.
        /// </summary>
        public event CancelEventHandler DeployId_Validating;
        public event EventHandler<RenamedEventArgs> Renamed;

        /// <summary>
        /// Starts empty, so the first validated non-empty text counts as a rename from "".
        /// </summary>
        private string _deployId = "";

        public FirmwareConditionalDataPage()
        {
            InitializeComponent();
        }

        public TextBox DeployIdTextBox => _deployIdTextBox;

        public Button ClearAllDataFilesButton => _clearAllDataFilesButton;

        /// <summary>
        /// The directory name as last accepted; setting it also fills the text box.
        /// </summary>
        public string DeployId
        {
            get { return _deployId; }
            set
            {
                // Assigning here updates both field and text box without raising Renamed.
                _deployId = value;
                _deployIdTextBox.Text = value;
            }
        }

        private void _addDataFilesButton_Click(object sender, EventArgs e)
        {
            // The page, not the button, is passed as sender, so one handler shared by several
            // pages can tell them apart.
            AddData_Click?.Invoke(this, e);
        }

        private void _clearAllDataFilesButton_Click(object sender, EventArgs e)
        {
            ClearData_Click?.Invoke(this, e);
        }

        private void _deployIdTextBox_Validating(object sender, CancelEventArgs e)
        {
            DeployId_Validating?.Invoke(this, e);
        }

        private void _deployIdTextBox_Validated(object sender, EventArgs e)
        {
            // Example: with _deployId "abc", the text " abc " trims to "abc", matches and raises
            // nothing, though the box keeps its spaces.
            string newName = _deployIdTextBox.Text.Trim();
            if (newName == _deployId)
            {
                return;
            }
            // The old name is saved before the field is overwritten so the event can carry both.
            string oldName = _deployId;
            _deployId = newName;
            Renamed?.Invoke(this, new RenamedEventArgs(oldName, newName));
        }

        #region Windows Form Designer generated code

        private IContainer components = null;
        private Label _descriptionLabel;
        private Label _deployIdLabel;
        private TextBox _deployIdTextBox;
        private Button _addDataFilesButton;
        private Button _clearAllDataFilesButton;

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
            this._deployIdLabel = new System.Windows.Forms.Label();
            this._deployIdTextBox = new System.Windows.Forms.TextBox();
            this._addDataFilesButton = new System.Windows.Forms.Button();
            this._clearAllDataFilesButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _descriptionLabel
            // 
            this._descriptionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._descriptionLabel.Location = new System.Drawing.Point(21, 20);
            this._descriptionLabel.Name = "_descriptionLabel";
            this._descriptionLabel.Size = new System.Drawing.Size(460, 60);
            this._descriptionLabel.TabIndex = 0;
            this._descriptionLabel.Text = "The files of this folder are deployed only to instruments that ask for its deploy id.";
            // 
            // _deployIdLabel
            // 
            this._deployIdLabel.AutoSize = true;
            this._deployIdLabel.Location = new System.Drawing.Point(21, 95);
            this._deployIdLabel.Name = "_deployIdLabel";
            this._deployIdLabel.TabIndex = 1;
            this._deployIdLabel.Text = "&Deploy id:";
            // 
            // _deployIdTextBox
            // 
            this._deployIdTextBox.Location = new System.Drawing.Point(120, 92);
            this._deployIdTextBox.Name = "_deployIdTextBox";
            this._deployIdTextBox.Size = new System.Drawing.Size(200, 26);
            this._deployIdTextBox.TabIndex = 2;
            this._deployIdTextBox.Validating += new System.ComponentModel.CancelEventHandler(this._deployIdTextBox_Validating);
            this._deployIdTextBox.Validated += new System.EventHandler(this._deployIdTextBox_Validated);
            // 
            // _addDataFilesButton
            // 
            this._addDataFilesButton.Location = new System.Drawing.Point(24, 136);
            this._addDataFilesButton.Name = "_addDataFilesButton";
            this._addDataFilesButton.Size = new System.Drawing.Size(182, 46);
            this._addDataFilesButton.TabIndex = 3;
            this._addDataFilesButton.Text = "&Add Data File(s)...";
            this._addDataFilesButton.UseVisualStyleBackColor = true;
            this._addDataFilesButton.Click += new System.EventHandler(this._addDataFilesButton_Click);
            // 
            // _clearAllDataFilesButton
            // 
            this._clearAllDataFilesButton.Location = new System.Drawing.Point(24, 190);
            this._clearAllDataFilesButton.Name = "_clearAllDataFilesButton";
            this._clearAllDataFilesButton.Size = new System.Drawing.Size(182, 46);
            this._clearAllDataFilesButton.TabIndex = 4;
            this._clearAllDataFilesButton.Text = "&Clear...";
            this._clearAllDataFilesButton.UseVisualStyleBackColor = true;
            this._clearAllDataFilesButton.Click += new System.EventHandler(this._clearAllDataFilesButton_Click);
            // 
            // FirmwareConditionalDataPage
            // 
            this.Controls.Add(this._descriptionLabel);
            this.Controls.Add(this._deployIdLabel);
            this.Controls.Add(this._deployIdTextBox);
            this.Controls.Add(this._addDataFilesButton);
            this.Controls.Add(this._clearAllDataFilesButton);
            this.Name = "FirmwareConditionalDataPage";
            this.Size = new System.Drawing.Size(500, 679);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
