/*
 * Event data for a closed terminal window: the form, the count of terminal forms still open, and
 * the instrument address it used.
 */
using System;
using System.Windows.Forms;
using Solrato.InstrumentCommunication;

namespace Solrato.InstrumentTerminal
{
    public class TerminalClosedEventArgs : EventArgs
    {
        public readonly Form Form;
        public readonly int TerminalCount;
        public readonly InstrumentAddress InstrumentAddress;

        public TerminalClosedEventArgs(Form closedForm, int remainingTerminalForms, InstrumentAddress usedAddress)
        {
            Form = closedForm;
            TerminalCount = remainingTerminalForms;
            InstrumentAddress = usedAddress;
        }
    }

}
