/*
 * Describes one injection time window: its injection type and start time, plus a stop time,
 * dissociation end, contact time and dissociation time, each marked CanBeNull.
 */
using JetBrains.Annotations;
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public interface IInjectWindow
    {
        InjectionDataModelType InjectType { get; }
        double StartTime { get; }
        [CanBeNull]
        Nullable<double> StopTime { get; }
        [CanBeNull]
        Nullable<double> DissociationEndTime { get; }
        [CanBeNull]
        Nullable<short> ContactTime { get; }
        [CanBeNull]
        Nullable<short> DissociationTime { get; }
    }
}
