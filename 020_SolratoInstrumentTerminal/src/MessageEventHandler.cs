/*
 * Handler signature for events that carry a MessageEventArgs.
 */
namespace Solrato.InstrumentTerminal
{
	internal delegate void MessageEventHandler(object sender, MessageEventArgs e);
}
