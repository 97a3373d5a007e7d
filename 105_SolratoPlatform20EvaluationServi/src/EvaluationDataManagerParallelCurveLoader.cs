/*
 * Fills in the curve data of runs that were loaded without curves, by splitting all curve ids into
 * at most the configured number of batches and fetching each batch in parallel. The method
 * collects the curves from every run's cycles into one id-keyed map, slices the ids into
 * equal-sized chunks, and hands each chunk to its own task. Each task opens its own evaluation
 * service, fetches its curves and copies their values into the matching existing Curve objects.
 * The runs passed in are therefore updated in place.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Evaluation.Services
{
    public sealed class EvaluationDataManagerParallelCurveLoader : IEvaluationDataManagerCurveLoader
    {
        /// <summary>
        /// Always at least 2, because the constructor rejects smaller values.
        /// </summary>
        private readonly int _maxParallelTasksLoadingRun;

        private readonly ILogger _logger;

        /// <summary>
        /// False because this loader fills curves afterwards in
        /// LoadCurvesInParallelIfNotIncludedWhenLoadingRun instead of with the run.
        /// </summary>
        public bool IncludeCurvesWhenLoadingRun => false;

        public EvaluationDataManagerParallelCurveLoader(int maxParallelTasksLoadingRun, ILogHandler logHandler)
        {
            if (maxParallelTasksLoadingRun < 2)
            {
                throw new ArgumentException("Parallel loading requires more than one task.", "maxParallelTasksLoadingRun");
            }

            _maxParallelTasksLoadingRun = maxParallelTasksLoadingRun;
            _logger = logHandler.GetLogger(GetType());
        }

        public void LoadCurvesInParallelIfNotIncludedWhenLoadingRun(IEvaluationServiceFactory evaluationServiceFactory, string connectionString, bool hasGxPRole, IEnumerable<Run> runsFromEvaluation)
        {
            // ToDictionary throws if the same CurveId appears twice across the runs. The map holds
            // the runs' own Curve objects, so the updates made by the tasks land in those runs.
            var curveIdToCurveDictionary =
                new ConcurrentDictionary<int, Curve>(
                    runsFromEvaluation.SelectMany(r => r.Cycles).SelectMany(cy => cy.Curves).ToDictionary(t => t.CurveId, c => c));

            var allCurveIds = curveIdToCurveDictionary.Select(p => p.Key).ToArray();

            int remainder;
            // Rounds the batch size up. For example, 10 ids and 4 tasks give 2 with remainder 2,
            // so 3 per task and batches of 3, 3, 3 and 1.
            int curveIdsPerTask = Math.DivRem(allCurveIds.Length, _maxParallelTasksLoadingRun, out remainder);
            if (remainder > 0)
            {
                curveIdsPerTask++;
            }

            // The Where drops empty slices, so fewer tasks than the maximum may run. With no
            // curves the batch size is 0, every slice is empty and ForEach does nothing.
            var partitionsOfCurveIds = Enumerable.Range(0, _maxParallelTasksLoadingRun)
                .Select(
                    t => allCurveIds.Skip(t * curveIdsPerTask).Take(curveIdsPerTask).ToArray())
                .Where(c => c.Any()).ToArray();

            _logger.Info(string.Format(CultureInfo.CurrentCulture, "Loading curves using max {0} parallel tasks (current {1}).", _maxParallelTasksLoadingRun, partitionsOfCurveIds.Length));

            // Blocks until every batch has finished. The batches are disjoint, so no two tasks
            // ever write to the same Curve.
            Parallel.ForEach(partitionsOfCurveIds, curveIds => LoadCurves(evaluationServiceFactory, connectionString, hasGxPRole, curveIds, curveIdToCurveDictionary));
        }

        private static void LoadCurves(IEvaluationServiceFactory evaluationServiceFactory, string connectionString, bool hasGxPRole, IEnumerable<int> curveIds, ConcurrentDictionary<int, Curve> curveIdToCurveDictionary)
        {
            // A new service is created per batch so that no service instance is shared across
            // threads.
            using (var evaluationService = evaluationServiceFactory.CreateNewEvaluationService(connectionString, hasGxPRole))
            {
                var curves = evaluationService.GetCurves(curveIds).ToArray();
                foreach (var curve in curves)
                {
                    // The indexer throws if the service returns an id that is not in the map.
                    var targetCurve = curveIdToCurveDictionary[curve.CurveId];
                    targetCurve.XValues = curve.XValues;
                    targetCurve.YValues = curve.YValues;
                    // Appends to the target's existing collections rather than replacing them, so
                    // any items already there are kept.
                    AddAll(curve.CurveMetaDataCollection, targetCurve.CurveMetaDataCollection);
                    AddAll(curve.DipWarnings, targetCurve.DipWarnings);
                    AddAll(curve.InjectDataCollection, targetCurve.InjectDataCollection);
                    AddAll(curve.ReportPoints, targetCurve.ReportPoints);
                    AddAll(curve.TimeCorrections, targetCurve.TimeCorrections);
                    AddAll(curve.XDeltaValues, targetCurve.XDeltaValues);
                }
            }
        }

        private static void AddAll<T>(IEnumerable<T> source, ICollection<T> target)
        {
            foreach (var t in source)
            {
                target.Add(t);
            }
        }
    }
}
