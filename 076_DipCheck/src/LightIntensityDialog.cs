/*
 * Adapts the base light dialog so that LED intensity is shown and entered as a percentage. The
 * constructor queues queries for the maximum and the last set LED current on the instrument link.
 * The link's Output handler turns each "name=value" reply into one of three things: the
 * actual-intensity label, the intensity text box, or the stored maximum. A typed percentage is
 * checked against 0 to 100, scaled to a fraction and passed to the base SendSetValue. The property
 * overrides move event handlers whenever a new text box, link or restore button is assigned.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace DipCheck
{
    [System.CLSCompliant(false)]
    public class LightIntensityDialog : LightDialog
    {
        /// <summary>
        /// Divisor that turns a last-current reply into a percentage. It starts from the
        /// ledSetCurrentMax setting and is replaced when a GetMaxLedLastCurrent reply is parsed.
        /// </summary>
        private int _maxLedLastCurrent;

        [System.CLSCompliant(false)]
        public LightIntensityDialog(InstrumentHandler currentInstrumentHandler) : base(currentInstrumentHandler)
        {
            this._maxLedLastCurrent = My.MySettingsProperty.Settings.ledSetCurrentMax;
            // The maximum query is queued before the last-current query. Both set the link tag
            // first, so the Output handler parses their replies.
            this.SendMaxLedLastCurrent();
            this.SendGetIntensityValue();
            // Both unit labels show percent because each value here is scaled by 100 for display.
            this._currentLightLabelUnit.Text = "%";
            this._lightLabelUnit.Text = "%";
            this._currentLightLabel.Text = "Actual intensity";
            this._lightLabel.Text = "Intensity to set";
            this.UpdateGetIntensityValue();
        }

        protected void SendGetIntensityValue()
        {
            // The tag tells _lightLinkJack_Output which kind of query the replies that follow
            // answer.
            this._lightLinkJack.Tag = LightDialog.QueryType.GET_VALUE;
            this._lightLinkJack.QueueCommand(base._currentInstrumentHandler.GetCommand("GetLedLastCurrent"));
        }

        private void SendMaxLedLastCurrent()
        {
            this._lightLinkJack.Tag = LightDialog.QueryType.GET_VALUE;
            this._lightLinkJack.QueueCommand(this._currentInstrumentHandler.GetCommand("GetMaxLedLastCurrent"));
        }

        private void UpdateGetIntensityValue()
        {
            base.UpdateGetActualLightValue();
        }

        /// <summary>
        /// Reads the percentage from the intensity text box, not from intensityStr, and sends it as
        /// a four-decimal fraction in invariant culture; for example, "45" becomes 0.45 and is sent
        /// as "0.4500". A refresh of the actual value follows the send.
        /// </summary>
        protected override void SendSetValue(string intensityStr)
        {
            // percentage value for led i.e. a number 0 to 100 -> [0; 1]
            double number = Conversions.ToDouble(this._intensityTextBox.Text);
            number = number / 100.0;
            string xmlFormatValue = number.ToString("0.0000", System.Globalization.NumberFormatInfo.InvariantInfo);

            base.SendSetValue(xmlFormatValue);
            this.UpdateGetIntensityValue();
        }

        private void _intensityTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                double number;
                // Parsing uses the current culture, so the decimal separator typed must match it.
                // Both bounds, 0 and 100, are accepted.
                if (double.TryParse(this._intensityTextBox.Text, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.CurrentInfo, out number))
                {
                    if (number < 0.0 | number > 100.0)
                    {
                        this.SendFailIntensityMessage(e);
                    }
                }
                else
                {
                    this.SendFailIntensityMessage(e);
                }
            }
            catch (Exception exc)
            {
                ProjectData.SetProjectError(exc);
                this.SendFailIntensityMessage(e);
                ProjectData.ClearProjectError();
            }
        }

        private void SendFailIntensityMessage(System.ComponentModel.CancelEventArgs e)
        {
            // Shows the rejected text; setting Cancel keeps focus in the text box until the value
            // passes.
            MessageBox.Show(this._intensityTextBox.Text, "FailedValidateLightIntensity", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            e.Cancel = true;
        }

        private void _intensityTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            try
            {
                // Blocks any key that is not a digit, a control key such as Backspace, or
                // punctuation. Punctuation lets the decimal separator through, and Validating
                // still does the range check.
                if (!(char.IsDigit(e.KeyChar) | char.IsControl(e.KeyChar) | char.IsPunctuation(e.KeyChar)))
                {
                    e.Handled = true;
                }
            }
            catch (Exception exception)
            {
                ProjectData.SetProjectError(exception);
                ProjectData.ClearProjectError();
            }
        }

        private void _lightLinkJack_Output(object sender, Solrato.InstrumentCommunication.EventArgs.OutputEventArgs e)
        {
            try
            {
                // Replies have the form "name=value" and are split at the first '=', so the value
                // may itself contain '='. Text without '=' is ignored.
                if (e.Text.IndexOf('=') != -1)
                {
                    string replyName = e.Text.Substring(0, e.Text.IndexOf('='));
                    string replyValue = e.Text.Substring(e.Text.IndexOf('=') + 1);
                    // Replies are parsed only while the link tag converts to zero. A reply name
                    // matches when the queried command's text contains it.
                    if (Conversions.ToInteger(this._lightLinkJack.Tag) == 0)
                    {
                        if (this._currentInstrumentHandler.GetCommand("GetActualIntensity").Contains(replyName))
                        {
                            // The actual intensity arrives as a fraction; for example, 0.4567
                            // becomes 45.67 after scaling and the "#0.##" format.
                            this._currentLightLabelValue.Text = Strings.Format(Conversion.Val(replyValue) * 100, "#0.##");
                        }
                        else if (this._currentInstrumentHandler.GetCommand("GetLedLastCurrent").Contains(replyName))
                        {
                            // The last current is taken as a share of the stored maximum; for
                            // example, 150 with a maximum of 300 gives 0.5, shown as "50".
                            float ledling = (float)(Conversion.Val(replyValue) / _maxLedLastCurrent);
                            _intensityTextBox.Text = Strings.Format(ledling * 100, "#0.##");
                        }
                        else if (this._currentInstrumentHandler.GetCommand("GetMaxLedLastCurrent").Contains(replyName))
                        {
                            // Only replies parsed after this one use the new maximum.
                            this._maxLedLastCurrent = Conversions.ToInteger(replyValue);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Any conversion or parse failure is shown through ExceptionMessage instead of
                // leaving this handler.
                ProjectData.SetProjectError(exception);
                ExceptionMessage.Show(exception);
                ProjectData.ClearProjectError();
            }
        }

        private void _restoreButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Nothing is queried unless the handler reports a correct connection. When it
                // does, the wait cursor is set and the text box is refilled from a new
                // last-current query.
                if (this._currentInstrumentHandler.IsCorrectlyConnected(this))
                {
                    this.Cursor = Cursors.WaitCursor;
                    this.SendGetIntensityValue();
                    this.UpdateGetIntensityValue();
                }
            }
            catch (Exception exception)
            {
                ProjectData.SetProjectError(exception);
                this.Cursor = Cursors.Default;
                ExceptionMessage.Show(exception);
                ProjectData.ClearProjectError();
            }
        }

        internal override TextBox _intensityTextBox
        {
            get
            {
                return base._intensityTextBox;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // The handlers are built from the same methods each time, so -= removes the pair
                // attached to the previous text box before the new one is hooked. Assigning null
                // only detaches.
                CancelEventHandler handler = new CancelEventHandler(this._intensityTextBox_Validating);
                KeyPressEventHandler eventHandler1 = new KeyPressEventHandler(this._intensityTextBox_KeyPress);
                TextBox textBox1 = base._intensityTextBox;
                if (textBox1 != null)
                {
                    textBox1.Validating -= handler;
                    textBox1.KeyPress -= eventHandler1;
                }

                base._intensityTextBox = value;
                textBox1 = base._intensityTextBox;
                if (textBox1 != null)
                {
                    textBox1.Validating += handler;
                    textBox1.KeyPress += eventHandler1;
                }
            }
        }

        protected override Solrato.InstrumentCommunication.InstrumentLink _lightLinkJack
        {
            get
            {
                return base._lightLinkJack;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Same detach-then-attach pattern, so this dialog's Output handler follows
                // whichever link is currently assigned.
                Solrato.InstrumentCommunication.EventArgs.OutputEventHandler handler = new Solrato.InstrumentCommunication.EventArgs.OutputEventHandler(this._lightLinkJack_Output);
                if (base._lightLinkJack != null)
                {
                    base._lightLinkJack.Output -= handler;
                }

                base._lightLinkJack = value;
                if (base._lightLinkJack != null)
                {
                    base._lightLinkJack.Output += handler;
                }
            }
        }

        internal override Button _restoreButton
        {
            get
            {
                return base._restoreButton;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Moves the Click handler from the previous restore button to the new one.
                EventHandler handler = new EventHandler(this._restoreButton_Click);
                if (base._restoreButton != null)
                {
                    base._restoreButton.Click -= handler;
                }

                base._restoreButton = value;
                if (base._restoreButton != null)
                {
                    base._restoreButton.Click += handler;
                }
            }
        }
    }
}
