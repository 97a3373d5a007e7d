/*
 * Looks up a run's name and its instrument type, both keyed by the same Guid run identifier.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using System;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    public interface ISeriesRunMetadataProvider
    {
        string GetRunName(Guid runId);

        InstrumentType GetInstrumentType(Guid runId);
    }
}
