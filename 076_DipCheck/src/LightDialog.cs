/*
 * Base Windows Forms dialog that shows an instrument's actual light value, takes a new value in a
 * text box and sends it through an InstrumentLink. The constructor hooks closing and visibility
 * events, builds the controls, stores the instrument handler and opens the link, leaving a wait
 * cursor until the link's Ready event clears it. Each control and the link sit behind virtual
 * properties whose setters move event handlers from the old object to the new one, and subclasses
 * override these to add their own handlers. Queries record their kind in the link's Tag before
 * queuing, and SendSetValue is virtual so a subclass can validate before the base sends. A close
 * by the user hides the form.
 */
using Solrato.InstrumentCommunication;
using Solrato.InstrumentCommunication.EventArgs;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DipCheck
{
    [System.CLSCompliant(false)]
    public class LightDialog : Form
    {
        /// <summary>
        /// Supplies command strings and the connection check; it is assigned after
        /// InitializeComponent, so it is still null while the property setters first run.
        /// </summary>
        protected InstrumentHandler _currentInstrumentHandler;

       

        /// <summary>
        /// The attribute names the property through which this backing field is used; the label
        /// properties only store the value and hook no events.
        /// </summary>
        [System.Runtime.CompilerServices.AccessedThroughProperty("_currentLightLabel")]
        private Label __currentLightLabel;

        internal virtual Label _currentLightLabel
        {
            get
            {
                return __currentLightLabel;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                __currentLightLabel = value;
            }
        }

        [System.Runtime.CompilerServices.AccessedThroughProperty("_currentLightLabelValue")]
        private Label __currentLightLabelValue;

        internal virtual Label _currentLightLabelValue
        {
            get
            {
                return __currentLightLabelValue;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                __currentLightLabelValue = value;
            }
        }

        [System.Runtime.CompilerServices.AccessedThroughProperty("_currentLightLabelUnit")]
        private Label __currentLightLabelUnit;

        internal virtual Label _currentLightLabelUnit
        {
            get
            {
                return __currentLightLabelUnit;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                __currentLightLabelUnit = value;
            }
        }

        /// <summary>
        /// The setter detaches Ready from the previous link before attaching it to the new one, so
        /// a replaced link no longer drives this form's cursor and error messages.
        /// </summary>
        [System.Runtime.CompilerServices.AccessedThroughProperty("_lightLinkJack")]
        private InstrumentLink __lightLinkJack;

        protected virtual InstrumentLink _lightLinkJack
        {
            get
            {
                return __lightLinkJack;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                Solrato.InstrumentCommunication.EventArgs.ReadyEventHandler readyEventHandler = _lightLinkJack_Ready;
                if (__lightLinkJack != null)
                {
                    __lightLinkJack.Ready -= readyEventHandler;
                }

                __lightLinkJack = value;
                if (__lightLinkJack != null)
                {
                    __lightLinkJack.Ready += readyEventHandler;
                }
            }
        }

        /// <summary>
        /// InitializeComponent does not create this container, so Dispose skips it while it is
        /// null.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The value text box; subclasses read and overwrite its text and may override the property
        /// to hook input events.
        /// </summary>
        [System.Runtime.CompilerServices.AccessedThroughProperty("_intensityTextBox")]
        private TextBox __intensityTextBox;

        internal virtual TextBox _intensityTextBox
        {
            get
            {
                return __intensityTextBox;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                __intensityTextBox = value;
            }
        }

        [System.Runtime.CompilerServices.AccessedThroughProperty("_lightLabel")]
        private Label __lightLabel;

        internal virtual Label _lightLabel
        {
            get
            {
                return __lightLabel;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                __lightLabel = value;
            }
        }

        [System.Runtime.CompilerServices.AccessedThroughProperty("_lightLabelUnit")]
        private Label __lightLabelUnit;

        internal virtual Label _lightLabelUnit
        {
            get
            {
                return __lightLabelUnit;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                __lightLabelUnit = value;
            }
        }

        /// <summary>
        /// Set is wired to _setButton_Click and is the form's AcceptButton, so Enter also triggers
        /// it.
        /// </summary>
        [System.Runtime.CompilerServices.AccessedThroughProperty("_setButton")]
        private Button __setButton;

        internal virtual Button _setButton
        {
            get
            {
                return __setButton;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler setButtonClick = _setButton_Click;
                if (__setButton != null)
                {
                    __setButton.Click -= setButtonClick;
                }

                __setButton = value;
                if (__setButton != null)
                {
                    __setButton.Click += setButtonClick;
                }
            }
        }

        /// <summary>
        /// Close is the form's CancelButton, so Escape also triggers it; its handler hides rather
        /// than closes.
        /// </summary>
        [System.Runtime.CompilerServices.AccessedThroughProperty("_closeButton")]
        private Button __closeButton;

        internal virtual Button _closeButton
        {
            get
            {
                return __closeButton;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = _closeButton_Click;
                if (__closeButton != null)
                {
                    __closeButton.Click -= eventHandler;
                }

                __closeButton = value;
                if (__closeButton != null)
                {
                    __closeButton.Click += eventHandler;
                }
            }
        }

        /// <summary>
        /// This setter hooks nothing, so Restore does nothing unless a subclass overrides the
        /// property to attach a handler.
        /// </summary>
        [System.Runtime.CompilerServices.AccessedThroughProperty("_restoreButton")]
        private Button __restoreButton;

        internal virtual Button _restoreButton
        {
            get
            {
                return __restoreButton;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                __restoreButton = value;
            }
        }

        /// <summary>
        /// Order matters: InitializeComponent assigns the controls through virtual setters, so a
        /// subclass's overridden setters run here before its own constructor body, and Init needs
        /// the controls and handler in place. Both FormClosing handlers are attached and run in the
        /// order subscribed.
        /// </summary>
        public LightDialog(InstrumentHandler currentInstrumentHandler)
        {
            FormClosing += DialogClosing;
            FormClosing += LightIntensityDialog_FormClosing;
            VisibleChanged += VisabilityChanged;
            InitializeComponent();
            _currentInstrumentHandler = currentInstrumentHandler;
            Init();
        }

        /// <summary>
        /// Marks the link as GET_VALUE and queues the actual-intensity read; runs on every
        /// visibility change, including when the form is hidden.
        /// </summary>
        protected void UpdateGetActualLightValue()
        {
            _lightLinkJack.Tag = QueryType.GET_VALUE;
            _lightLinkJack.QueueCommand(_currentInstrumentHandler.GetCommand("GetActualIntensity"));
        }

        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and places the controls; each assignment goes through its property setter, so
        /// event hooks are made here. The label texts and "(0-4095)" unit texts are defaults that a
        /// subclass may overwrite.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            _intensityTextBox = new TextBox();
            _lightLabel = new Label();
            _lightLabelUnit = new Label();
            _setButton = new Button();
            _closeButton = new Button();
            _restoreButton = new Button();
            _currentLightLabel = new Label();
            _currentLightLabelValue = new Label();
            _currentLightLabelUnit = new Label();
            SuspendLayout();
            // 
            // _intensityTextBox
            // 
            _intensityTextBox.Location = new Point(248, 66);
            _intensityTextBox.Name = "_intensityTextBox";
            _intensityTextBox.Size = new Size(70, 26);
            _intensityTextBox.TabIndex = 1;

            // 
            // _lightLabel
            // 
            _lightLabel.Location = new Point(6, 69);
            _lightLabel.Name = "_lightLabel";
            _lightLabel.RightToLeft = RightToLeft.No;
            _lightLabel.Size = new Size(213, 32);
            _lightLabel.TabIndex = 2;
            _lightLabel.Text = "Led Last Current to set";

            // 
            // _lightLabelUnit
            // 
            _lightLabelUnit.Location = new Point(350, 70);
            _lightLabelUnit.Name = "_lightLabelUnit";
            _lightLabelUnit.Size = new Size(87, 32);
            _lightLabelUnit.TabIndex = 3;
            _lightLabelUnit.Text = "(0-4095)";

            // 
            // _setButton
            // 
            _setButton.Location = new Point(445, 23);
            _setButton.Name = "_setButton";
            _setButton.Size = new Size(120, 34);
            _setButton.TabIndex = 2;
            _setButton.Text = "&Set";

            // 
            // _closeButton
            // 
            _closeButton.CausesValidation = false;
            _closeButton.DialogResult = DialogResult.Cancel;
            _closeButton.Location = new Point(445, 140);
            _closeButton.Name = "_closeButton";
            _closeButton.Size = new Size(120, 34);
            _closeButton.TabIndex = 4;
            _closeButton.Text = "&Close";

            // 
            // _restoreButton
            // 
            _restoreButton.CausesValidation = false;
            _restoreButton.Location = new Point(445, 70);
            _restoreButton.Name = "_restoreButton";
            _restoreButton.Size = new Size(120, 34);
            _restoreButton.TabIndex = 3;
            _restoreButton.Text = "&Restore";

            // 
            // _currentLightLabel
            // 
            _currentLightLabel.Location = new Point(6, 23);
            _currentLightLabel.Name = "_currentLightLabel";
            _currentLightLabel.RightToLeft = RightToLeft.No;
            _currentLightLabel.Size = new Size(229, 34);
            _currentLightLabel.TabIndex = 5;
            _currentLightLabel.Text = "Current Led Last Current";

            // 
            // _currentLightLabelValue
            // 
            _currentLightLabelValue.Location = new Point(243, 23);
            _currentLightLabelValue.Name = "_currentLightLabelValue";
            _currentLightLabelValue.RightToLeft = RightToLeft.No;
            _currentLightLabelValue.Size = new Size(75, 34);
            _currentLightLabelValue.TabIndex = 6;
            _currentLightLabelValue.Text = "Missing";

            // 
            // _currentLightLabelUnit
            // 
            _currentLightLabelUnit.Location = new Point(350, 23);
            _currentLightLabelUnit.Name = "_currentLightLabelUnit";
            _currentLightLabelUnit.Size = new Size(95, 34);
            _currentLightLabelUnit.TabIndex = 7;
            _currentLightLabelUnit.Text = "(0-4095)";

            // 
            // LightDialog
            // 
            AcceptButton = _setButton;
            AutoScaleDimensions = new SizeF(144F, 144F);
            AutoScaleMode = AutoScaleMode.Dpi;
            CancelButton = _closeButton;
            CausesValidation = false;
            ClientSize = new Size(585, 196);
            Controls.Add(_currentLightLabelUnit);
            Controls.Add(_currentLightLabelValue);
            Controls.Add(_currentLightLabel);
            Controls.Add(_restoreButton);
            Controls.Add(_closeButton);
            Controls.Add(_setButton);
            Controls.Add(_lightLabelUnit);
            Controls.Add(_lightLabel);
            Controls.Add(_intensityTextBox);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "LightDialog";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Set Light";
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Sets the wait cursor, then creates the link on the current thread's dispatcher and
        /// connects it to the global address; the cursor stays until the Ready handler resets it.
        /// </summary>
        private void Init()
        {
            Cursor = Cursors.WaitCursor;
            _lightLinkJack = new InstrumentLink(System.Windows.Threading.Dispatcher.CurrentDispatcher, false);
            _lightLinkJack.Connect(Global.InstrumentConnectionAdress);
        }



       

        /// <summary>
        /// Default send with no range check: sets Tag to SET_VALUE and queues the set command built
        /// from the raw text. Overrides decide whether to call it.
        /// </summary>
        protected virtual void SendSetValue(string command)
        {
            _lightLinkJack.Tag = QueryType.SET_VALUE;
            _lightLinkJack.QueueCommand(
                _currentInstrumentHandler.GetSetIntensityCommando(command));
        }

        /// <summary>
        /// Runs when the link reports a finished command and first clears the wait cursor. Aborted
        /// or lost-connection results end silently. Since both comparisons must hold, an error
        /// shows a message box unless its error code is 7 or its command id is 91.
        /// </summary>
        private void _lightLinkJack_Ready(object sender, Solrato.InstrumentCommunication.EventArgs.ReadyEventArgs e)
        {
            try
            {
                Cursor = Cursors.Default;
                if (e.ExitCode.IsAborted || e.ExitCode.IsConnectionLost)
                {
                    return;
                }
                if (e.ExitCode.IsError)
                {
                    if ((e.ExitCode.ErrorCode != 7UL) & (e.ExitCode.CommandId != 91))
                    {
                        string instrumentType = __lightLinkJack.ConnectionData.InstrumentType;
                        MessageBox.Show(ExitCodeMessage.GenerateErrorMessage(e.ExitCode, instrumentType),
                                              "InstrumentError",
                                              MessageBoxButtons.OK,
                                              MessageBoxIcon.Hand,
                                              MessageBoxDefaultButton.Button1);
                    }
                }
            }
            catch (Exception e_ReadyEvent)
            {
                Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(e_ReadyEvent);
                Exception e_ex_ReadyEvent = e_ReadyEvent;
                ExceptionMessage.Show(e_ex_ReadyEvent);
                Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Sends the text box content through the virtual SendSetValue when the handler reports a
        /// correct connection. The wait cursor set here is cleared by Ready, by an override that
        /// rejects the value, or by the catch.
        /// </summary>
        private void _setButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (_currentInstrumentHandler.IsCorrectlyConnected(this))
                {
                    Cursor = Cursors.WaitCursor;
                    SendSetValue(_intensityTextBox.Text);
                }
            }
            catch (Exception e_Set)
            {
                Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(e_Set);
                Exception e_Ex_Set = e_Set;
                Cursor = Cursors.Default;
                ExceptionMessage.Show(e_Ex_Set);
                Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Hides instead of closing, so the form and its link remain for later use.
        /// </summary>
        private void _closeButton_Click(object sender, System.EventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// On a user close the form is hidden. For any other close reason, each direct child
        /// control stops causing validation so no Validating event runs during the close, and any
        /// error is swallowed.
        /// </summary>
        private void DialogClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                this.Hide();
            }
            else
            {
                try
                {
                    foreach (Control objCtl in Controls)
                    {
                        objCtl.CausesValidation = false;
                    }
                }
                catch (Exception e_Closing)
                {
                    Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(e_Closing);
                    Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
                }
            }
        }

        /// <summary>
        /// Same steps as DialogClosing, run a second time for the same event.
        /// </summary>
        private void LightIntensityDialog_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (e.CloseReason == System.Windows.Forms.CloseReason.UserClosing)
            {
                this.Hide();
            }
            else
            {
                try
                {
                    foreach (Control objCtl in Controls)
                    {
                        objCtl.CausesValidation = false;
                    }
                }
                catch (Exception e_FormClosing)
                {
                    Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(e_FormClosing);
                    Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
                }
            }

        }

        /// <summary>
        /// Refreshes the actual value whenever the form is shown or hidden.
        /// </summary>
        private void VisabilityChanged(object sender, System.EventArgs e)
        {
            this.UpdateGetActualLightValue();
        }

        /// <summary>
        /// Kinds of query kept in the link's Tag. GET_VALUE is 0, the value the subclass's Output
        /// handler compares against, so reordering the members changes that test.
        /// </summary>
        protected enum QueryType
        {
            GET_VALUE,
            SET_VALUE
        }
    }
}
