/*
 * Opens a modeless window that runs a list command on the instrument and fills a details ListView
 * with one row per parsed descriptor. ShowModeless shows the window before the first load, so an
 * error in that first load reaches its caller. Later loads from the Refresh button report errors
 * in a message box instead.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Solrato.InstrumentCommunication;
using Solrato.InstrumentTerminal.BelvitraCom;

namespace Solrato.InstrumentTerminal
{
    /// <summary>
    /// Lists the instrument's BelvitraCom descriptors and their counters, as reported by
    /// "BelvitraCom List -L" (blank cells printed as "-").
    /// </summary>
    internal class BelvitraComDebugWindow : Form
    {
        private const string ListCommand = "BelvitraCom List -L";
        private const string BlankCell = "-";

        /// <summary>
        /// Each refresh opens its own InstrumentRun on this address, and no connection is held
        /// between refreshes.
        /// </summary>
        private readonly InstrumentAddress _address;

        public static void ShowModeless(Form owner, InstrumentAddress address)
        {
            BelvitraComDebugWindow window = new BelvitraComDebugWindow(address);
            window.Icon = owner.Icon;
            window.Show(owner);
            // Exceptions from this first load are not caught here.
            window.RefreshList();
        }

        public BelvitraComDebugWindow(InstrumentAddress address)
        {
            _address = address;
            InitializeComponent();
        }

        private void RefreshList()
        {
            string output;
            // The run is disposed as soon as the output is read, before any list work starts.
            using (InstrumentRun run = new InstrumentRun(_address))
            {
                output = run.RunCommand(ListCommand, 10000);
            }

            _listView.BeginUpdate();
            // The rows are cleared only after the command returned, so a failed command leaves the
            // previous list in place.
            _listView.Items.Clear();
            foreach (BelvitraComLogItem item in BelvitraComListParser.ParseBelvitraComListOutput(output, BlankCell))
            {
                // Cell order must match the eleven columns added in InitializeComponent, with
                // SentBytes under Write and ReceivedBytes under Read; fields without ToString are
                // already strings.
                _listView.Items.Add(new ListViewItem(new[] { item.Name, item.Card, item.Address, item.RegisterAddress.ToString(), item.LastWrite, item.LastRead,
                                                             item.Packets.ToString(), item.SentBytes, item.ReceivedBytes.ToString(), item.Sequence.ToString(), item.Log.ToString() }));
            }
            _listView.EndUpdate();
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
        private ListView _listView;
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
            this._listView = new System.Windows.Forms.ListView();
            this._refreshButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _listView
            // 
            this._listView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            foreach (string column in new[] { "Name", "Card", "Address", "Register", "LastWrite", "LastRead", "Packets", "Write", "Read", "Sequence", "Log" })
            {
                this._listView.Columns.Add(column, 90);
            }
            this._listView.FullRowSelect = true;
            this._listView.Location = new System.Drawing.Point(12, 12);
            this._listView.Name = "_listView";
            this._listView.Size = new System.Drawing.Size(1000, 500);
            this._listView.TabIndex = 0;
            this._listView.View = System.Windows.Forms.View.Details;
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
            // BelvitraComDebugWindow
            // 
            this.ClientSize = new System.Drawing.Size(1024, 564);
            this.Controls.Add(this._listView);
            this.Controls.Add(this._refreshButton);
            this.Name = "BelvitraComDebugWindow";
            this.Text = "BelvitraCom Debug";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
