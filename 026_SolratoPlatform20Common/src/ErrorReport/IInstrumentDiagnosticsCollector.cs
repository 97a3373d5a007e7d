using System.Collections.Generic;

namespace Solrato.Platform20.Common.ErrorReport
{
    // Each instrument implements their own diagnostic file collector and returns subreport(s)
    // from different diagnostic log files
    public interface IInstrumentDiagnosticsCollector
    {
        /// <summary>
        /// Identifies which instrument the collected subreports belong to.
        /// </summary>
        string InstrumentType { get; }
        string InstrumentId { get; }
        /// <summary>
        /// Starts collection early, so that CollectDiagnosticsFiles can return sooner.
        /// </summary>
        void StartPrefetchingDiagnosticsFiles();
        IReadOnlyList<SubReport> CollectDiagnosticsFiles();
        void CancelCollectionAndClear();
    }
}
