/*
 * Builds a fixed-size modal About form. Its label shows two assembly versions: the terminal's own
 * and that of the assembly holding InstrumentLink.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Solrato.InstrumentCommunication;

namespace Solrato.InstrumentTerminal
{
    /// <summary>
    /// Shows the versions of the terminal and of the instrument communication library.
    /// </summary>
    internal class AboutDialogBox : Form
    {
        public AboutDialogBox()
        {
            InitializeComponent();
            // Both versions are read from assembly metadata at run time, and \r\n puts them on
            // separate lines.
            _versionLabel.Text = string.Format("Instrument Terminal {0}\r\nInstrument Communication {1}",
                typeof(AboutDialogBox).Assembly.GetName().Version,
                typeof(InstrumentLink).Assembly.GetName().Version);
        }

        #region Windows Form Designer generated code

        private IContainer components = null;
        private Label _versionLabel;
        private Button _okButton;

        protected override void Dispose(bool disposing)
        {
            // components is never assigned in this class, so only the base form's disposal does
            // work here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._versionLabel = new System.Windows.Forms.Label();
            this._okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _versionLabel
            // 
            this._versionLabel.Location = new System.Drawing.Point(12, 12);
            this._versionLabel.Name = "_versionLabel";
            this._versionLabel.Size = new System.Drawing.Size(360, 60);
            this._versionLabel.TabIndex = 0;
            // 
            // _okButton
            // 
            this._okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._okButton.Location = new System.Drawing.Point(278, 84);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(94, 30);
            this._okButton.TabIndex = 1;
            this._okButton.Text = "OK";
            this._okButton.UseVisualStyleBackColor = true;
            // 
            // AboutDialogBox
            // 
            this.AcceptButton = this._okButton;
            this.CancelButton = this._okButton;
            this.ClientSize = new System.Drawing.Size(384, 126);
            this.Controls.Add(this._versionLabel);
            this.Controls.Add(this._okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutDialogBox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "About Instrument Terminal";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
