/*
 * Handler signature for events signalling that a command is ready.
 */
namespace Solrato.InstrumentCommunication.EventArgs
{
    public delegate void ReadyEventHandler(object sender, ReadyEventArgs e);
}
