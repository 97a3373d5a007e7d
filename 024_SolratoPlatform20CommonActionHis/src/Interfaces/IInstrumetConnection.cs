/*
 * Exposes an optional connected instrument id and a service-mode flag.
 */
namespace Solrato.Platform20.Common.ActionHistory.Interfaces
{
    public interface IInstrumetConnection
    {
        int? ConnectedInstrumentId { get; }

        bool IsServiceMode { get; }
    }
}
