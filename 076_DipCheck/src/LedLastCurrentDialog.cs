/*
 * Reads and sets an LED current value on an instrument, reusing LightDialog's form, link and
 * buttons. The constructor takes the allowed range and unit text from application settings, then
 * queues three reads: the instrument maximum, the actual value and the stored value. Replies come
 * back through the link's Output event as "name=value" text and are routed by name to the maximum,
 * the actual-value label or the text box. A value is checked against the range before the base
 * class sends it, and the last accepted value is kept in the handler's settings so a rejected
 * entry can be put back.
 */
using Solrato.InstrumentCommunication;
using Solrato.InstrumentCommunication.EventArgs;
using System;
using System.Windows;
using System.Windows.Forms;

namespace DipCheck
{
    [System.CLSCompliant(false)]
    public class LedLastCurrentDialog : LightDialog
    {
        /// <summary>
        /// Lower bound for an accepted set value, read once from settings and never updated from
        /// the instrument.
        /// </summary>
        private int _minLedLastCurrent;

        /// <summary>
        /// Upper bound for an accepted set value and the multiplier for actual-value replies;
        /// starts from settings and is replaced when the instrument reports a different maximum.
        /// </summary>
        private int _maxLedLastCurrent;

        
        /// <summary>
        /// The base constructor has already built the controls, hooked this class's overridden
        /// property events and started the link, so these fields are still zero while that runs.
        /// Each of the three queries sets the link's Tag to GET_VALUE, which the Output handler
        /// requires before it reads any reply.
        /// </summary>
        [System.CLSCompliant(false)]
        public LedLastCurrentDialog(InstrumentHandler currentInstrumentHandler) : base(currentInstrumentHandler)
        {
            _minLedLastCurrent = DipCheck.My.MySettings.Default.ledSetCurrentMin;
            _maxLedLastCurrent = DipCheck.My.MySettings.Default.ledSetCurrentMax;
            _currentLightLabelUnit.Text = DipCheck.My.MySettings.Default.ledSetCurrentInterval;
            _lightLabelUnit.Text = _currentLightLabelUnit.Text;
            _currentLightLabel.Text = "Actual led last current";
            _lightLabel.Text = "Led last current to set";
            // The maximum is queued before the actual-value read; until its reply is handled,
            // actual values are scaled by the settings maximum.
            SendMaxLedLastCurrent();
            UpdateGetActualLedLastCurrentValue();
            SendGetLedLastCurrentValue();
        }

        /// <summary>
        /// Queues a read of the stored value; its reply fills the text box and
        /// TemporaryLedLastCurrent.
        /// </summary>
        private void SendGetLedLastCurrentValue()
        {
            base._lightLinkJack.Tag = QueryType.GET_VALUE;
            base._lightLinkJack.QueueCommand(
                this._currentInstrumentHandler.GetCommand("GetLedLastCurrent"));
        }

        /// <summary>
        /// Queues a read of the instrument's maximum, whose reply reaches MaxLedLastCurrentChanged
        /// through the Output handler.
        /// </summary>
        private void SendMaxLedLastCurrent()
        {
            base._lightLinkJack.Tag = QueryType.GET_VALUE;
            base._lightLinkJack.QueueCommand(
                this._currentInstrumentHandler.GetCommand("GetMaxLedLastCurrent"));
        }

        private void UpdateGetActualLedLastCurrentValue()
        {
            base.UpdateGetActualLightValue();
        }

        /// <summary>
        /// Checks before sending: the text must parse as an int and lie within min and max
        /// inclusive. With min 0 and max 4095, "4095" is sent, while "5000", "-1" or "abc" take the
        /// else branch.
        /// </summary>
        protected override void SendSetValue(string ledLastCurrentString)
        {
            int ledLastCurrent;
            if (int.TryParse(ledLastCurrentString, out ledLastCurrent) &&
                ledLastCurrent >= _minLedLastCurrent && ledLastCurrent <= _maxLedLastCurrent)
            {
                base.SendSetValue(ledLastCurrentString);
                // The base call set Tag to SET_VALUE and this query sets it back to GET_VALUE; Tag
                // holds only the latest query type, not one per queued command.
                this.UpdateGetActualLedLastCurrentValue();
                // The value is stored when the command is queued, not when the instrument confirms
                // it.
                _currentInstrumentHandler.UsedSettings.TemporaryLedLastCurrent = ledLastCurrent;
            }
            else
            {
                // A rejected entry is replaced by the last stored value. The cursor is reset here
                // because no command was queued, so no Ready event will reset it.
                this._intensityTextBox.Text = Microsoft.VisualBasic.Strings.Format(this._currentInstrumentHandler.UsedSettings.TemporaryLedLastCurrent);
                base.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Marks every key that is neither a digit nor a control character such as Backspace as
        /// handled, so it never reaches the text box; errors are swallowed.
        /// </summary>
        private void _ledLastCurrentTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            try
            {
                if (!(Char.IsDigit(e.KeyChar) | Char.IsControl(e.KeyChar)))
                {
                    e.Handled = true;
                }
            }
            catch (Exception e_txtKeyPress)
            {
                Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(e_txtKeyPress);
                Exception e_ex_txtKeyPress = e_txtKeyPress;
                Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            }

        }

        /// <summary>
        /// Discards an edit by re-reading the stored value into the text box and refreshing the
        /// actual value. The wait cursor is cleared by the Ready handler or, on failure, in the
        /// catch.
        /// </summary>
        private void _restoreButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (this._currentInstrumentHandler.IsCorrectlyConnected(this))
                {
                    base.Cursor = Cursors.WaitCursor;
                    this.SendGetLedLastCurrentValue();
                    this.UpdateGetActualLedLastCurrentValue();
                }
            }
            catch (Exception e_Restore)
            {
                Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(e_Restore);
                Exception e_Ex_Restore = e_Restore;
                base.Cursor = Cursors.Default;
                ExceptionMessage.Show(e_Ex_Restore);
                Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            }

        }

        
        /// <summary>
        /// Moves the Click handler from the old button to the new one whenever the control is
        /// replaced. InitializeComponent assigns it from the base constructor, so the handler is
        /// hooked before this class's constructor body runs. Synchronized makes the setter lock on
        /// this instance.
        /// </summary>
        internal override Button _restoreButton
        {
            get
            {
                return base._restoreButton;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = _restoreButton_Click;
                if (_restoreButton != null)
                {
                    _restoreButton.Click -= eventHandler;
                }

                base._restoreButton = value;
                if (_restoreButton != null)
                {
                    _restoreButton.Click += eventHandler;
                }
            }
        }

        /// <summary>
        /// Same pattern as _restoreButton, attaching the digit-only KeyPress filter to the value
        /// text box.
        /// </summary>
        internal override TextBox _intensityTextBox
        {
            get
            {
                return base._intensityTextBox;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.Windows.Forms.KeyPressEventHandler keyPress = _ledLastCurrentTextBox_KeyPress;
                if (_intensityTextBox != null)
                {
                    _intensityTextBox.KeyPress -= keyPress;
                }

                base._intensityTextBox = value;
                if (_intensityTextBox != null)
                {
                    _intensityTextBox.KeyPress += keyPress;
                }
            }
        }
       
        /// <summary>
        /// Moves the Output handler between links; the base setter it calls also moves the Ready
        /// handler, so the link created in Init carries both.
        /// </summary>
        protected override InstrumentLink _lightLinkJack
        {
            get
            {
                return base._lightLinkJack;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                OutputEventHandler output = _lightLink_Output;
                if (_lightLinkJack != null)
                {
                    _lightLinkJack.Output -= output;
                }

                base._lightLinkJack = value;
                if (_lightLinkJack != null)
                {
                    _lightLinkJack.Output += output;
                }
            }
        }

        /// <summary>
        /// Splits a reply at its first '=' into name and value; text without '=' is ignored.
        /// Replies are read only while Tag converts to 0, the value of GET_VALUE. Each command
        /// string is tested with Contains(replyName), so an empty name matches the first branch.
        /// </summary>
        private void _lightLink_Output(object sender, Solrato.InstrumentCommunication.EventArgs.OutputEventArgs e)
        {
            try
            {
                if ((e.Text.IndexOf('=') != -1))
                {
                    string replyName = e.Text.Substring(0, e.Text.IndexOf('='));
                    string ledString = e.Text.Substring(e.Text.IndexOf('=') + 1);
                    if (Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(this._lightLinkJack.Tag) == 0)
                    {
                        if (_currentInstrumentHandler.GetCommand("GetActualIntensity").Contains(replyName))
                        {
                            // The reply is multiplied by the maximum: "0.5" with a maximum of 4095
                            // gives 2047.5, which Math.Round's default to-even rounding makes
                            // 2048. checked makes an out-of-range result throw into the catch
                            // below.
                            int ledCurrent = checked((int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(ledString) * _maxLedLastCurrent));
                            _currentLightLabelValue.Text = Microsoft.VisualBasic.Strings.Format(ledCurrent);
                        }
                        else if (_currentInstrumentHandler.GetCommand("GetLedLastCurrent").Contains(replyName))
                        {
                            // Val reads a leading number leniently, but ToInteger below throws on
                            // text it cannot convert, which lands in the catch and shows the
                            // message.
                            _intensityTextBox.Text = Microsoft.VisualBasic.Strings.Format(Microsoft.VisualBasic.Conversion.Val(ledString));
                            _currentInstrumentHandler.UsedSettings.TemporaryLedLastCurrent = Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(ledString);
                        }
                        else if (_currentInstrumentHandler.GetCommand("GetMaxLedLastCurrent").Contains(replyName))
                        {
                            this.MaxLedLastCurrentChanged(Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(ledString));
                        }
                    }
                }
            }
            catch (Exception e_SendLinkOut)
            {
                Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(e_SendLinkOut);
                Exception e_Ex_SendLinkOut = e_SendLinkOut;
                ExceptionMessage.Show(e_Ex_SendLinkOut);
                Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Updates the maximum and both unit labels only when the value differs: with min 0 and a
        /// reported 2000, both labels read "(0-2000)". An equal value leaves the settings unit text
        /// in place.
        /// </summary>
        private void MaxLedLastCurrentChanged(int maxLedLastCurrent)
        {
            if (_maxLedLastCurrent != maxLedLastCurrent)
            {
                _maxLedLastCurrent = maxLedLastCurrent;
                string unit = "(" + _minLedLastCurrent.ToString() + "-" + _maxLedLastCurrent.ToString() + ")";
                _currentLightLabelUnit.Text = unit; 
                _lightLabelUnit.Text = unit;
            }
        }
    }
}
