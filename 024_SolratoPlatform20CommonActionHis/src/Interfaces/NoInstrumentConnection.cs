/*
 * Instrument connection that never reports an instrument id. Its service-mode flag is freely
 * settable.
 */
namespace Solrato.Platform20.Common.ActionHistory.Interfaces
{
    public class NoInstrumentConnection : IInstrumetConnection
    {
        public int? ConnectedInstrumentId
        {
            get { return null; }
        }

        public bool IsServiceMode { get; set; }
    }
}
