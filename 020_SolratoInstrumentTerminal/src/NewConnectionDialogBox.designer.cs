using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Solrato.InstrumentCommunication;
using Settings = Solrato.InstrumentTerminal.Properties.Settings;

namespace Solrato.InstrumentTerminal
{
    partial class NewConnectionDialogBox : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this._cancelButton = new System.Windows.Forms.Button();
            this._OKButton = new System.Windows.Forms.Button();
            this._addressComboBox = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 23);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(159, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "IP &address/USB port:";
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(154, 112);
            this._cancelButton.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(112, 35);
            this._cancelButton.TabIndex = 3;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            // 
            // _OKButton
            // 
            this._OKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._OKButton.Location = new System.Drawing.Point(280, 112);
            this._OKButton.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._OKButton.Name = "_OKButton";
            this._OKButton.Size = new System.Drawing.Size(112, 35);
            this._OKButton.TabIndex = 2;
            this._OKButton.Text = "OK";
            this._OKButton.UseVisualStyleBackColor = true;
            this._OKButton.Click += new System.EventHandler(this._OKButton_Click);
            // 
            // _addressComboBox
            // 
            this._addressComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._addressComboBox.FormattingEnabled = true;
            this._addressComboBox.Location = new System.Drawing.Point(168, 18);
            this._addressComboBox.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._addressComboBox.Name = "_addressComboBox";
            this._addressComboBox.Size = new System.Drawing.Size(223, 28);
            this._addressComboBox.Sorted = true;
            this._addressComboBox.TabIndex = 1;
            // 
            // NewConnectionDialogBox
            // 
            this.AcceptButton = this._OKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new System.Drawing.Size(405, 160);
            this.Controls.Add(this._addressComboBox);
            this.Controls.Add(this._OKButton);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewConnectionDialogBox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New Connection";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Label label1;
        private Button _cancelButton;
        private Button _OKButton;
        private ComboBox _addressComboBox;
        private InstrumentAddress _address;

        public InstrumentAddress GetInstrumentAddress()
        {
            return _address;
        }

        public NewConnectionDialogBox(InstrumentAddress address)
        {
            InitializeComponent();

            // Display last used address first. Don't list twice.
            string IPAddress = address.ToString();
            Dictionary<string, string> added = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            added.Add(address.PortNameOrIPAddress, address.PortNameOrIPAddress);
            try
            {
                string[] knownIPAddresses = Settings.Default.AddressList.Split(';');
                foreach (string knownIPAddress in knownIPAddresses)
                {
                    if (!added.ContainsKey(knownIPAddress) && !string.IsNullOrEmpty(knownIPAddress) )
                    {
                        added.Add(knownIPAddress, knownIPAddress);
                    }
                }
            }
            catch { }

            _addressComboBox.Items.Clear();
            foreach (string knownIPAddress in added.Values)
            {
                _addressComboBox.Items.Add(knownIPAddress);
            }
            _addressComboBox.Text = IPAddress;
        }

        private void _OKButton_Click(object sender, EventArgs e)
        {
            try
            {
                string text = _addressComboBox.Text.Trim();

                InstrumentAddress address;
                if (!InstrumentAddress.TryParse(text, out address))
                {
                    MessageBox.Show(this, "Invalid instrument address, valid syntax is: USB#: or #.#.#.# or #.#.#.#:##");
                    _addressComboBox.Focus();
                    return;
                }

                _address = address;

                string IPAddress = address.ToString();
                Settings.Default.IPAddress = IPAddress; // Save the current IP address and port (in case it wasn't saved before)

                // Save the 10 last used IP addresses
                List<string> knownIPAddresses = new List<string>();
                Dictionary<string, string> added = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

                added.Add(IPAddress, IPAddress);
                knownIPAddresses.Add(IPAddress);
                try
                {
                    // The current IP address is already saved, so just keep the others up to 10 addresses
                    string[] currentIPAddresses = Settings.Default.AddressList.Split(';');
                    foreach (string knownIPAddress in currentIPAddresses)
                    {
                        if (!added.ContainsKey(knownIPAddress) && !string.IsNullOrEmpty(knownIPAddress) )
                        {
                            added.Add(knownIPAddress, knownIPAddress);
                            knownIPAddresses.Add(knownIPAddress);
                        }
                    }
                }
                catch { }

                // Remove addresses not to be used in our list
                while (knownIPAddresses.Count > 10)
                {
                    knownIPAddresses.RemoveAt(knownIPAddresses.Count - 1);
                }
                Settings.Default.AddressList = string.Join(";", knownIPAddresses.ToArray());
                Settings.Default.Save();

                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message);
            }
        }
    }
}
