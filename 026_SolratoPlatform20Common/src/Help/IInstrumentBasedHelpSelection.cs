/*
 * Exposes which help content type is currently selected for the instrument.
 */
namespace Solrato.Platform20.Common.Help
{
    public interface IInstrumentBasedHelpSelection
    {
        HelpContentType CurrentHelpContentType { get; }
    }
}
