/*
 * Handler signature for events that carry a TerminalClosedEventArgs.
 */
namespace Solrato.InstrumentTerminal
{
	public delegate void TerminalClosedEventHandler(object sender, TerminalClosedEventArgs e);
}
