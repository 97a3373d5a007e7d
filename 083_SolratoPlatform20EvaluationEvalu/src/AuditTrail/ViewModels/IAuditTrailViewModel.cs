/*
 * Disposable audit trail view that exposes its rows only as an enumerable sequence.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.ViewModels
{
    public interface IAuditTrailViewModel : IDisposable
    {
        IEnumerable<IAuditTrailRowViewModel> EnumerableRows { get; }
    }
}
