/*
 * Builds a chooser of instrument status values to plot. DoModal queries the instrument before
 * showing the form, keeping the first value for each name, compared without case, both in a
 * dictionary and as an item of a sorted checked list. After OK with at least one item checked, it
 * returns one StatusItem of type Double per checked name, carrying the value read at setup, and
 * passes the chosen interval out in milliseconds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Solrato.InstrumentCommunication;
using Solrato.InstrumentTerminal.Plot;

namespace Solrato.InstrumentTerminal.StatusPlot
{
    /// <summary>
    /// Lets the user pick the instrument status values to plot and the update interval. The
    /// values are listed from the "name=value" lines of "Status -i *".
    /// </summary>
    public class SetupStatusPlotForm : Form
    {
        /// <summary>
        /// Maps a name to the value read at setup; comparison ignores case, so "Temp" and "TEMP"
        /// count as one name and only the first is kept.
        /// </summary>
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// Returns null when cancelled or when nothing was chosen.
        /// </summary>
        public static IList<StatusItem> DoModal(Form parent, InstrumentAddress address, out int msInterval)
        {
            // The out value has to be set on every path, including the null returns.
            msInterval = 0;
            using (SetupStatusPlotForm form = new SetupStatusPlotForm())
            {
                form.Icon = parent.Icon;
                using (InstrumentRun run = new InstrumentRun(address))
                {
                    // Splitting on both '\r' and '\n' and dropping empty entries handles CRLF and
                    // LF output alike and skips blank lines.
                    foreach (string line in run.RunCommand("Status -i *", 10000).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        // A count of 2 splits only at the first '=', so "Mode=a=b" gives the name
                        // "Mode" and the value "a=b"; a line without '=' gives one part and is
                        // skipped.
                        string[] keyValue = line.Split(new[] { '=' }, 2);
                        if (keyValue.Length == 2 && !form._values.ContainsKey(keyValue[0]))
                        {
                            form._values.Add(keyValue[0], keyValue[1]);
                            form._statusListBox.Items.Add(keyValue[0]);
                        }
                    }
                }

                // The OK button carries DialogResult.OK from the designer, so closing with it
                // needs no click handler.
                if (form.ShowDialog(parent) != DialogResult.OK || form._statusListBox.CheckedItems.Count == 0)
                {
                    return null;
                }

                List<StatusItem> items = new List<StatusItem>();
                foreach (string name in form._statusListBox.CheckedItems)
                {
                    // Every checked item is a name that was added as a dictionary key, so this
                    // lookup finds it.
                    items.Add(new StatusItem(name, form._values[name], StatusType.Double));
                }
                // The up-down range is 100 to 3,600,000 in steps of 100, so the cast to int cannot
                // overflow.
                msInterval = (int)form._intervalUpDown.Value;
                return items;
            }
        }

        public SetupStatusPlotForm()
        {
            InitializeComponent();
        }

        #region Windows Form Designer generated code

        private IContainer components = null;
        private CheckedListBox _statusListBox;
        private Label _intervalLabel;
        private NumericUpDown _intervalUpDown;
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
            this._statusListBox = new System.Windows.Forms.CheckedListBox();
            this._intervalLabel = new System.Windows.Forms.Label();
            this._intervalUpDown = new System.Windows.Forms.NumericUpDown();
            this._okButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this._intervalUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // _statusListBox
            // 
            this._statusListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._statusListBox.CheckOnClick = true;
            this._statusListBox.Location = new System.Drawing.Point(12, 12);
            this._statusListBox.Name = "_statusListBox";
            this._statusListBox.Size = new System.Drawing.Size(360, 340);
            this._statusListBox.Sorted = true;
            this._statusListBox.TabIndex = 0;
            // 
            // _intervalLabel
            // 
            this._intervalLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._intervalLabel.AutoSize = true;
            this._intervalLabel.Location = new System.Drawing.Point(12, 369);
            this._intervalLabel.Name = "_intervalLabel";
            this._intervalLabel.TabIndex = 1;
            this._intervalLabel.Text = "&Interval (ms):";
            // 
            // _intervalUpDown
            // 
            this._intervalUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._intervalUpDown.Increment = new decimal(new int[] { 100, 0, 0, 0 });
            this._intervalUpDown.Location = new System.Drawing.Point(130, 366);
            this._intervalUpDown.Maximum = new decimal(new int[] { 3600000, 0, 0, 0 });
            this._intervalUpDown.Minimum = new decimal(new int[] { 100, 0, 0, 0 });
            this._intervalUpDown.Name = "_intervalUpDown";
            this._intervalUpDown.Size = new System.Drawing.Size(100, 26);
            this._intervalUpDown.TabIndex = 2;
            this._intervalUpDown.Value = new decimal(new int[] { 1000, 0, 0, 0 });
            // 
            // _okButton
            // 
            this._okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._okButton.Location = new System.Drawing.Point(178, 404);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(94, 30);
            this._okButton.TabIndex = 3;
            this._okButton.Text = "OK";
            this._okButton.UseVisualStyleBackColor = true;
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(278, 404);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(94, 30);
            this._cancelButton.TabIndex = 4;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            // 
            // SetupStatusPlotForm
            // 
            this.AcceptButton = this._okButton;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new System.Drawing.Size(384, 446);
            this.Controls.Add(this._statusListBox);
            this.Controls.Add(this._intervalLabel);
            this.Controls.Add(this._intervalUpDown);
            this.Controls.Add(this._okButton);
            this.Controls.Add(this._cancelButton);
            this.MinimizeBox = false;
            this.Name = "SetupStatusPlotForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Status Plot";
            ((System.ComponentModel.ISupportInitialize)(this._intervalUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
