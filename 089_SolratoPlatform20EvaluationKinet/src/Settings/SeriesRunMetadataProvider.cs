/*
 * Looks up a run's name and instrument type by run id in the run metadata of the given evaluation
 * data.
 */
using System;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;


namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    public class SeriesRunMetadataProvider : ISeriesRunMetadataProvider
    {
        private readonly EvaluationData _evaluationData;

        public SeriesRunMetadataProvider(EvaluationData evaluationData)
        {
            _evaluationData = evaluationData;
        }

        public string GetRunName(Guid runId)
        {
            // Single throws unless exactly one run has this id, whereas GetInstrumentType uses
            // First and only throws when none does.
            return _evaluationData.RunMetadataModels().Single(r => r.RunId == runId).Name;
        }

        public InstrumentType GetInstrumentType(Guid runId)
        {
            return _evaluationData.RunMetadataModels().First(r => Equals(r.RunId, runId)).InstrumentType;
        }
    }
}
