/*
 * Direction, forward or backward, carried by each completion request.
 */
namespace Solrato.InstrumentTerminal.AutoComplete
{
    enum AutoCompleteDirection
    {
        Forward,
        Backward
    }
}
