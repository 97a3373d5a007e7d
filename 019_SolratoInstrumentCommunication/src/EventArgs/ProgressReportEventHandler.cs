/*
 * Handler signature for events that report progress.
 */
using System;

namespace Solrato.InstrumentCommunication.EventArgs
{
    public delegate void ProgressReportEventHandler(object sender, ProgressReportEventArgs e);
}
