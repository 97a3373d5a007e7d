/*
 * Handler signature for events that carry an ErrorEventArgs.
 */
namespace Solrato.InstrumentTerminal
{
	internal delegate void ErrorEventHandler(object sender, ErrorEventArgs e);
}
