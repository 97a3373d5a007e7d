/*
 * Completes a line from the typed prefix, current item and direction.
 */
namespace Solrato.InstrumentTerminal.AutoComplete
{
    interface IAutoFill
    {
        AssistText AutoFill(string requiredPrefix, string lastItem, AutoCompleteDirection direction);
    }
}
