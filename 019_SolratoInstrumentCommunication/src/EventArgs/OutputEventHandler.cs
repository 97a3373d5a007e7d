/*
 * Handler signature for events that carry a line of output.
 */
namespace Solrato.InstrumentCommunication.EventArgs
{
    public delegate void OutputEventHandler(object sender, OutputEventArgs e);
}
