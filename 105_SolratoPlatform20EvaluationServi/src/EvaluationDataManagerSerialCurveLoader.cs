/*
 * Loader for the mode where curves arrive together with each run. IncludeCurvesWhenLoadingRun
 * returns true, and the loading method fetches nothing.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Evaluation.Services
{
    public sealed class EvaluationDataManagerSerialCurveLoader : IEvaluationDataManagerCurveLoader
    {
        private readonly ILogger _logger;

        public bool IncludeCurvesWhenLoadingRun => true;

        public EvaluationDataManagerSerialCurveLoader(ILogHandler logHandler)
        {
            _logger = logHandler.GetLogger(GetType());
        }

        public void LoadCurvesInParallelIfNotIncludedWhenLoadingRun(IEvaluationServiceFactory evaluationServiceFactory, string connectionString, bool hasGxPRole, IEnumerable<Run> runsFromEvaluation)
        {
            // Only logs. The runs are left unchanged, because their curves came with the run load.
            _logger.Info("Loading curves in serial.");
        }
    }
}
