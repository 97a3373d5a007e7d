namespace Solrato.Platform20.Common.Export
{
    /// <summary>
    /// Cycle event ids of the injection events whose parameters carry the injection text ('i' field),
    /// numbered as in the instrument event log (CycleEventId) that the BLR import also reads.
    /// </summary>
    internal enum BlrApiCommandRepetoire : short
    {
        /// <summary>Injection started (EV_INJECT_START).</summary>
        StartInject = 33,

        /// <summary>Injection ready, dissociation starts (EV_INJECT_READY).</summary>
        StartDissociate = 34,

        /// <summary>Injection stopped (EV_INJECT_STOP).</summary>
        Inject = 35,

        /// <summary>Dissociation ready, the wash after the injection group starts (EV_DISSOC_READY).</summary>
        StartWash = 37
    }
}
