/*
 * Starts each kind of instrument activity from a request Guid plus a parameter object for that
 * kind, and returns an IInstrumentActivity; UndockChip is the only one that needs just the Guid.
 * The interface also removes a request with removal parameters, clears the list with client data
 * typed as object, and offers a CheckAbort bool.
 */
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;

namespace Solrato.Platform20.Control.Interfaces
{
    public interface IInstrumentActivityStarter
    {
        bool RemoveActivityOnRequest(System.Guid requestId, InstrumentActivityParametersRemoveAction removeParameters);
        void ClearInstrumentActivityList(object clientData);
        bool CheckAbort();
        IInstrumentActivity StartMethod(System.Guid requestId, InstrumentActivityParametersMethodRun methodRunParameters);
        IInstrumentActivity DockChip(System.Guid requestId, InstrumentActivityParametersDockChip dockChipParameters);
        IInstrumentActivity UndockChip(System.Guid requestId);
        IInstrumentActivity SetAnalysisTemperature(System.Guid requestId, InstrumentActivityParametersSetTemperature setTemperatureParameters);
        IInstrumentActivity SetTrayTemperature(System.Guid requestId, InstrumentActivityParametersSetTemperature setTemperatureParameters);
        IInstrumentActivity ChangeBufferPosition(System.Guid requestId, InstrumentActivityParametersChangeBufferPosition changePositionParameter);
        IInstrumentActivity StartImmobilizationCheckpoint(System.Guid requestId, InstrumentActivityParametersImmobilizationCheckpoint parameters);
    }
}
