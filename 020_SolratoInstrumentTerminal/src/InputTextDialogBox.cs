/*
 * A modal dialog that asks for one line of text. The static ShowInputDialogBox creates, fills,
 * shows and disposes the dialog, and reports whether the user accepted.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Solrato.InstrumentTerminal
{
    /// <summary>
    /// Asks for one line of text.
    /// </summary>
    internal class InputTextDialogBox : Form
    {
        /// <summary>
        /// The text box starts with the given text; it is replaced only when OK is chosen.
        /// </summary>
        public static bool ShowInputDialogBox(IWin32Window owner, string title, string prompt, ref string text)
        {
            using (InputTextDialogBox dialog = new InputTextDialogBox())
            {
                dialog.Text = title;
                dialog._promptLabel.Text = prompt;
                dialog._textBox.Text = text;
                // Any result other than OK, such as Escape through CancelButton or closing the
                // window, returns false and leaves text unchanged.
                if (dialog.ShowDialog(owner) != DialogResult.OK)
                {
                    return false;
                }
                // The text is read before the using block disposes the dialog.
                text = dialog._textBox.Text;
                return true;
            }
        }

        public InputTextDialogBox()
        {
            InitializeComponent();
        }

        #region Windows Form Designer generated code

        private IContainer components = null;
        private Label _promptLabel;
        private TextBox _textBox;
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
            this._promptLabel = new System.Windows.Forms.Label();
            this._textBox = new System.Windows.Forms.TextBox();
            this._okButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _promptLabel
            // 
            this._promptLabel.AutoSize = true;
            this._promptLabel.Location = new System.Drawing.Point(12, 9);
            this._promptLabel.Name = "_promptLabel";
            this._promptLabel.TabIndex = 0;
            // 
            // _textBox
            // 
            this._textBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._textBox.Location = new System.Drawing.Point(12, 32);
            this._textBox.Name = "_textBox";
            this._textBox.Size = new System.Drawing.Size(400, 26);
            this._textBox.TabIndex = 1;
            // 
            // _okButton
            // 
            this._okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._okButton.Location = new System.Drawing.Point(218, 72);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(94, 30);
            this._okButton.TabIndex = 2;
            this._okButton.Text = "OK";
            this._okButton.UseVisualStyleBackColor = true;
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(318, 72);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(94, 30);
            this._cancelButton.TabIndex = 3;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            // 
            // InputTextDialogBox
            // 
            this.AcceptButton = this._okButton;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new System.Drawing.Size(424, 114);
            this.Controls.Add(this._promptLabel);
            this.Controls.Add(this._textBox);
            this.Controls.Add(this._okButton);
            this.Controls.Add(this._cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InputTextDialogBox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
