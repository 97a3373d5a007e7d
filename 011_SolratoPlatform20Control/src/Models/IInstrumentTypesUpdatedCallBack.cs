/*
 * Callback raised after a user's instrument type selection changes.
 */
namespace Solrato.Platform20.Control.Models
{
    public interface IInstrumentTypesUpdatedCallBack
    {
        void InstrumentPreferencesUpdated();
    }
}
