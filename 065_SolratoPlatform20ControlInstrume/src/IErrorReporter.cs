/*
 * Declares error reporting for positioning. Errors are added either by a row's positioning id with
 * an ErrorType, or as a whole ErrorInfo. They can then be checked per row, listed in full, or
 * tested for any presence.
 */
using System.Collections;
using System.Collections.Generic;

using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Control.Instruments.Series1.Positioning
{
    public interface IErrorReporter
    {
        void ReportError(int positioningId, ErrorType type);
        void ReportError(ErrorInfo error);

        /// <summary>
        /// Takes the same positioning id that the first ReportError overload receives.
        /// </summary>
        bool RowHasError(int positioningId);
        IEnumerable<ErrorInfo> AllReportedErrors { get; }
        bool HasErrors { get; }
    }
}
