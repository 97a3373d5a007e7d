/*
 * Completes a whole command line from its parsed context and prefix.
 */
namespace Solrato.InstrumentTerminal.AutoComplete
{
    interface IAutoFillCommand
    {
        AssistText AutoFillCommandLine(AutoFillContext context, string requiredPrefix, string currentItem);
    }
}
