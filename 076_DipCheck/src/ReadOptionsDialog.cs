/*
 * Shows a three-tab dialog for editing one shared Settings object, with one tab each for detector
 * rows, pixel chart and row chart. Each tab's user control gets the settings through Init when the
 * form loads. When OK is clicked, four checks run in a fixed order. If they pass, or the user
 * accepts the one warning, every control writes back through Save and the form closes with
 * DialogResult.OK. Cancel closes without calling any Save. The parameterless constructor leaves
 * the settings null, so each Init and Save then receives null.
 */
namespace DipCheck
{
    using System;
    using System.Diagnostics;
    using System.Windows.Forms;
    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.CompilerServices;

    public class ReadOptionsDialog : Form
    {
        /// <summary>
        /// The single Settings instance handed to every tab's Init on load and Save on OK; it is
        /// set only by the constructor that takes it.
        /// </summary>
        private Settings _dipSettings;
        private System.ComponentModel.IContainer components;

        [System.Runtime.CompilerServices.AccessedThroughProperty("_settingsTabControl")]
        private System.Windows.Forms.TabControl __settingsTabControl;

        /// <summary>
        /// Like the other plain control properties, the setter only stores the field; only the two
        /// button properties also move an event handler.
        /// </summary>
        internal virtual System.Windows.Forms.TabControl _settingsTabControl
        {
            get
            {
                return this.__settingsTabControl;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                this.__settingsTabControl = value;
            }
        }

        [System.Runtime.CompilerServices.AccessedThroughProperty("_detectorRowsTabPage")]
        private System.Windows.Forms.TabPage __detectorRowsTabPage;

        internal virtual System.Windows.Forms.TabPage _detectorRowsTabPage
        {
            get
            {
                return this.__detectorRowsTabPage;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                this.__detectorRowsTabPage = value;
            }
        }

        [System.Runtime.CompilerServices.AccessedThroughProperty("_rowChartTabPage")]
        private System.Windows.Forms.TabPage __rowChartTabPage;

        internal virtual System.Windows.Forms.TabPage _rowChartTabPage
        {
            get
            {
                return this.__rowChartTabPage;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                this.__rowChartTabPage = value;
            }
        }

        [System.Runtime.CompilerServices.AccessedThroughProperty("_cancelButton")]
        private System.Windows.Forms.Button __cancelButton;

        internal virtual System.Windows.Forms.Button _cancelButton
        {
            get
            {
                return this.__cancelButton;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                // Detaches the Click handler from the old button before storing the new one, then
                // attaches it to the new one. Reassigning therefore never leaves the handler on
                // two buttons or attached twice. Because InitializeComponent assigns through this
                // property, this is also what wires the handler at construction.
                EventHandler obj = this._cancelButton_Click;
                System.Windows.Forms.Button existingObj = this.__cancelButton;
                if (existingObj != null)
                {
                    existingObj.Click -= obj;
                }

                this.__cancelButton = value;
                existingObj = this.__cancelButton;
                if (existingObj != null)
                {
                    existingObj.Click += obj;
                }
            }
        }

        [System.Runtime.CompilerServices.AccessedThroughProperty("_okButton")]
        private System.Windows.Forms.Button __okButton;

        internal virtual System.Windows.Forms.Button _okButton
        {
            get
            {
                return this.__okButton;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                // Same handler move as the cancel button, for _okButton_Click; this is the only
                // place the OK click is wired.
                EventHandler okObj = _okButton_Click;
                System.Windows.Forms.Button existingObj = __okButton;
                if (existingObj != null)
                {
                    existingObj.Click -= okObj;
                }

                __okButton = value;
                existingObj = __okButton;
                if (existingObj != null)
                {
                    existingObj.Click += okObj;
                }
            }
        }

        [System.Runtime.CompilerServices.AccessedThroughProperty("_pixelChartTabPage")]
        private System.Windows.Forms.TabPage __pixelChartTabPage;

        internal virtual System.Windows.Forms.TabPage _pixelChartTabPage
        {
            get
            {
                return this.__pixelChartTabPage;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                this.__pixelChartTabPage = value;
            }
        }

        [System.Runtime.CompilerServices.AccessedThroughProperty("_pixelChartUserControl")]
        private PixelChartUserControl __pixelChartUserControl;

        internal virtual PixelChartUserControl _pixelChartUserControl
        {
            get
            {
                return this.__pixelChartUserControl;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                this.__pixelChartUserControl = value;
            }
        }

        [System.Runtime.CompilerServices.AccessedThroughProperty("_detectorRowsUserControl")]
        private DetectorRowsUserControl __detectorRowsUserControl;

        internal virtual DetectorRowsUserControl _detectorRowsUserControl
        {
            get
            {
                return this.__detectorRowsUserControl;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                this.__detectorRowsUserControl = value;
            }
        }

        [System.Runtime.CompilerServices.AccessedThroughProperty("_rowChartUserControl")]
        private RowChartUserControl __rowChartUserControl;

        internal virtual RowChartUserControl _rowChartUserControl
        {
            get
            {
                return this.__rowChartUserControl;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                this.__rowChartUserControl = value;
            }
        }

        [CLSCompliant(false)]
        public ReadOptionsDialog(Settings dipSettings) : this()
        {
            this._dipSettings = dipSettings;
        }

        public ReadOptionsDialog()
        {
            this.Load += this.ReadOptionsDialog_Load;
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The cancel button carries DialogResult.Cancel, but the OK button has no DialogResult.
        /// The OK result therefore comes only from _okButton_Click after its checks pass.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            this._settingsTabControl = new System.Windows.Forms.TabControl();
            this._detectorRowsTabPage = new System.Windows.Forms.TabPage();
            this._detectorRowsUserControl = new DetectorRowsUserControl();
            this._pixelChartTabPage = new System.Windows.Forms.TabPage();
            this._pixelChartUserControl = new PixelChartUserControl();
            this._rowChartTabPage = new System.Windows.Forms.TabPage();
            this._rowChartUserControl = new RowChartUserControl();
            this._cancelButton = new System.Windows.Forms.Button();
            this._okButton = new System.Windows.Forms.Button();
            this._settingsTabControl.SuspendLayout();
            this._detectorRowsTabPage.SuspendLayout();
            this._pixelChartTabPage.SuspendLayout();
            this._rowChartTabPage.SuspendLayout();
            this.SuspendLayout();
            //
            // _settingsTabControl
            //
            this._settingsTabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._settingsTabControl.Controls.Add(this._detectorRowsTabPage);
            this._settingsTabControl.Controls.Add(this._pixelChartTabPage);
            this._settingsTabControl.Controls.Add(this._rowChartTabPage);
            this._settingsTabControl.Location = new System.Drawing.Point(2, 3);
            this._settingsTabControl.Name = "_settingsTabControl";
            this._settingsTabControl.SelectedIndex = 0;
            this._settingsTabControl.Size = new System.Drawing.Size(844, 563);
            this._settingsTabControl.TabIndex = 0;
            //
            // _detectorRowsTabPage
            //
            this._detectorRowsTabPage.Controls.Add(this._detectorRowsUserControl);
            this._detectorRowsTabPage.Location = new System.Drawing.Point(4, 29);
            this._detectorRowsTabPage.Name = "_detectorRowsTabPage";
            this._detectorRowsTabPage.Padding = new Padding(3);
            this._detectorRowsTabPage.Size = new System.Drawing.Size(836, 530);
            this._detectorRowsTabPage.TabIndex = 0;
            this._detectorRowsTabPage.Text = "Detector Rows";
            this._detectorRowsTabPage.UseVisualStyleBackColor = true;
            //
            // _detectorRowsUserControl
            //
            this._detectorRowsUserControl.Dock = DockStyle.Fill;
            this._detectorRowsUserControl.Location = new System.Drawing.Point(3, 3);
            this._detectorRowsUserControl.Margin = new Padding(4);
            this._detectorRowsUserControl.Name = "_detectorRowsUserControl";
            this._detectorRowsUserControl.Size = new System.Drawing.Size(830, 524);
            this._detectorRowsUserControl.TabIndex = 0;
            //
            // _pixelChartTabPage
            //
            this._pixelChartTabPage.Controls.Add(this._pixelChartUserControl);
            this._pixelChartTabPage.Location = new System.Drawing.Point(4, 29);
            this._pixelChartTabPage.Name = "_pixelChartTabPage";
            this._pixelChartTabPage.Size = new System.Drawing.Size(836, 530);
            this._pixelChartTabPage.TabIndex = 2;
            this._pixelChartTabPage.Text = "Pixel Chart";
            this._pixelChartTabPage.UseVisualStyleBackColor = true;
            //
            // _pixelChartUserControl
            //
            this._pixelChartUserControl.AutoSize = true;
            this._pixelChartUserControl.Location = new System.Drawing.Point(11, 4);
            this._pixelChartUserControl.Margin = new Padding(4);
            this._pixelChartUserControl.Name = "_pixelChartUserControl";
            this._pixelChartUserControl.Size = new System.Drawing.Size(1227, 417);
            this._pixelChartUserControl.TabIndex = 0;
            //
            // _rowChartTabPage
            //
            this._rowChartTabPage.Controls.Add(this._rowChartUserControl);
            this._rowChartTabPage.Location = new System.Drawing.Point(4, 29);
            this._rowChartTabPage.Name = "_rowChartTabPage";
            this._rowChartTabPage.Padding = new Padding(3);
            this._rowChartTabPage.Size = new System.Drawing.Size(836, 530);
            this._rowChartTabPage.TabIndex = 1;
            this._rowChartTabPage.Text = "Row Chart";
            this._rowChartTabPage.UseVisualStyleBackColor = true;
            //
            // _rowChartUserControl
            //
            this._rowChartUserControl.AutoSize = true;
            this._rowChartUserControl.Location = new System.Drawing.Point(11, 4);
            this._rowChartUserControl.Margin = new Padding(4);
            this._rowChartUserControl.Name = "_rowChartUserControl";
            this._rowChartUserControl.Size = new System.Drawing.Size(1227, 417);
            this._rowChartUserControl.TabIndex = 0;
            //
            // _cancelButton
            //
            this._cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this._cancelButton.DialogResult = DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(723, 576);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(120, 34);
            this._cancelButton.TabIndex = 12;
            this._cancelButton.Text = "Cancel";
            //
            // _okButton
            //
            this._okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this._okButton.Location = new System.Drawing.Point(576, 576);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(120, 34);
            this._okButton.TabIndex = 11;
            this._okButton.Text = "OK";
            //
            // ReadOptionsDialog
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(144f, 144f);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(857, 627);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._okButton);
            this.Controls.Add(this._settingsTabControl);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ReadOptionsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Read Options";
            this._settingsTabControl.ResumeLayout(false);
            this._detectorRowsTabPage.ResumeLayout(false);
            this._pixelChartTabPage.ResumeLayout(false);
            this._pixelChartTabPage.PerformLayout();
            this._rowChartTabPage.ResumeLayout(false);
            this._rowChartTabPage.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Initializes the tabs in the order pixel chart, row chart, detector rows. An exception in
        /// one Init skips the Inits after it and is reported through ExceptionMessage, while the
        /// dialog stays open.
        /// </summary>
        private void ReadOptionsDialog_Load(object sender, EventArgs e)
        {
            try
            {
                _pixelChartUserControl.Init(_dipSettings);
                _rowChartUserControl.Init(_dipSettings);
                _detectorRowsUserControl.Init(_dipSettings);
            }
            catch (Exception ex)
            {
                // SetProjectError and ClearProjectError keep the Visual Basic Err state in step
                // with the caught exception around the message.
                ProjectData.SetProjectError(ex);
                ExceptionMessage.Show(ex);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Sets Cancel and closes without calling any Save; unlike the other handlers, an exception
        /// here is recorded and cleared without a message.
        /// </summary>
        private void _cancelButton_Click(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
        }

        private void _okButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The checks run in a fixed order: pixel Verify, row Verify, pixel
                // VerifyIntervals, then row VerifyIntervals. The first failure shows its message
                // and stops. For example, invalid pixel selections produce only the first message,
                // and the row checks are not run. The first three failures block saving outright.
                bool notValid = !_pixelChartUserControl.Verify();
                if (notValid)
                {
                    MessageBox.Show("It is not possible to save because of invalid pixel selections on the Pixel Chart tab.", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                {
                    notValid = !_rowChartUserControl.Verify();
                    if (notValid)
                    {
                        MessageBox.Show("It is not possible to save because of invalid row selections on the Row Chart tab.", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    else
                    {
                        notValid = !_pixelChartUserControl.VerifyIntervals();
                        if (notValid)
                        {
                            MessageBox.Show("Average calculation in the Pixel Chart is not supported.", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        else
                        {
                            // Passes the detector rows control itself rather than the settings, so
                            // the check sees that tab's current state before anything is saved.
                            // This is the only check that can be overridden.
                            notValid = !_rowChartUserControl.VerifyIntervals(_detectorRowsUserControl);
                            if (notValid)
                            {
                                DialogResult answer = MessageBox.Show("You are using a sequence of detector rows for average calculation \r\nin the row Chart tab. Some of the rows will be excluded from the calculation \r\nbecause they have not been selected in the Detector Rows tab.", Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
                                // Cancel on the warning returns with the dialog still open and
                                // nothing saved; OK falls through to saving.
                                if (answer == DialogResult.Cancel)
                                {
                                    return;
                                }
                            }

                            // Saves in the order detector rows, row chart, pixel chart. If one
                            // Save throws, the ones before it have already run, the error is shown
                            // and the dialog stays open.
                            _detectorRowsUserControl.Save(_dipSettings);
                            _rowChartUserControl.Save(_dipSettings);
                            _pixelChartUserControl.Save(_dipSettings);
                            // Set before Close so that a caller using ShowDialog receives OK.
                            DialogResult = DialogResult.OK;
                            Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ExceptionMessage.Show(ex);
                ProjectData.ClearProjectError();
            }
        }
    }
}
