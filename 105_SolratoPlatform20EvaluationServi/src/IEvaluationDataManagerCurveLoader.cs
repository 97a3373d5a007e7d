/*
 * Declares a curve loader with a flag that tells whether curves arrive with each loaded run, and a
 * method that loads curves in parallel for an evaluation's runs when that flag says they did not.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;
using JetBrains.Annotations;

namespace Solrato.Platform20.Evaluation.Services
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public interface IEvaluationDataManagerCurveLoader
    {
        bool IncludeCurvesWhenLoadingRun { get; }

        void LoadCurvesInParallelIfNotIncludedWhenLoadingRun(
            IEvaluationServiceFactory evaluationServiceFactory,
            string connectionString,
            bool hasGxPRole,
            IEnumerable<Run> runsFromEvaluation);
    }
}
