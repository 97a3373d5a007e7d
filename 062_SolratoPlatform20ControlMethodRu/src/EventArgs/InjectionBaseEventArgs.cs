/*
 * Gives injection-level event args a second client data slot beside the curve slot inherited from
 * CurveBaseEventArgs. ClientInjectionData reads and writes through that slot object rather than
 * storing a value itself.
 */
namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
    /// <summary>
    /// Event args
    /// </summary>
    public class InjectionBaseEventArgs : CurveBaseEventArgs
    {
        private readonly ClientDataSlot _clientInjectionDataSlot;

        internal InjectionBaseEventArgs(ClientDataSlot clientCurveDataSlot, ClientDataSlot clientInjectionDataSlot) : base(clientCurveDataSlot)
        {
            _clientInjectionDataSlot = clientInjectionDataSlot;
        }

        /// <summary>
        /// User defined data
        /// </summary>
        public object ClientInjectionData
        {
            // Because writes go into the shared slot object, any other args built on the same slot
            // see the value.
            get => _clientInjectionDataSlot.Data;
            set => _clientInjectionDataSlot.Data = value;
        }

    }
}
