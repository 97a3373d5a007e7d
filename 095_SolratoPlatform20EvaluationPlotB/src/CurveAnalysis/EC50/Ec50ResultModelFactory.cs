/*
 * Sorts curve analysis data into positive-control and non-control curves, each grouped by run,
 * temperature and solution, and builds one EC50 result model for each pairing. When only one kind
 * is present, each of its curves gets a model whose other side is an empty list with an empty name
 * and solution. When both are present, every control curve is paired with every non-control curve.
 * Each model either reuses a stored result entity whose control and non-control names match, or
 * gets a fresh default entity. The out parameter reports which side, if any, has no data.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.EC50
{
    using EvaluationManagement.CurveGrouping.Models;
    using DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis;
    using PLA;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Maps EC50 group and creates result model
    /// </summary>
    public static class Ec50ResultModelFactory
    {
        /// <summary>
        /// Creates a readonly collection of ec50 models based on data.
        /// </summary>
        /// <param name="entity">The Ec50 entity.</param>
        /// <param name="data">The data.</param>
        /// <param name="curveGroupModel">The curve group model.</param>
        /// <param name="missingDataInfo">The curve analysis missing data info.</param>
        /// <param name="normalized">Normalization type used for model</param>
        /// <param name="groupName">Name of group</param>
        /// <param name="relativePotencyType">Type of relative potency used for curve analysis</param>
        /// <returns>Read only collection of CurveAnalysisResultModelBase based on ec50 results</returns>
        public static IReadOnlyCollection<CurveAnalysisResultModelBase> Create(Ec50GroupEntity entity, IEnumerable<CurveAnalysisData> data, string groupName, RelativePotencyType relativePotencyType, ICurveGroupModel curveGroupModel, out EvaluationManagement.Common.CurveAnalysisMissingData missingDataInfo, NormalizationType normalized)
        {
            // The data is materialized once because it is enumerated by several calls and queries
            // below.
            var controlAndTestData = data.ToList();
            // These two flags are passed to every GroupName call below, together with each curve's
            // run, temperature and solution.
            var manyRuns = PlaResultModelFactory.ManyRuns(controlAndTestData);
            var manyTemperatures = PlaResultModelFactory.ManyTemperatures(controlAndTestData);

            // Each distinct (run, temperature, solution) triple forms one curve. For example,
            // solution A measured in runs 1 and 2 gives two control groups.
            var controlCurves = controlAndTestData.Where(p => p.ControlType == EvaluationManagement.DataModels.ControlDataModelType.PositiveControl)
                                   .GroupBy(d => new { d.RunNumber, Temperature = d.Temperature, d.Solution })
                                   .ToList();

            // Every record that is not a positive control falls here, whatever its other control
            // type.
            var nonControlCurves = controlAndTestData.Where(p => !(p.ControlType == EvaluationManagement.DataModels.ControlDataModelType.PositiveControl))
                                     .GroupBy(d => new { d.RunNumber, d.Temperature, d.Solution })
                                     .ToList();

            var resultModels = new List<CurveAnalysisResultModelBase>();
            // The out parameter is assigned before any return path, which the language requires.
            // It is computed only from whether each side has at least one group.
            missingDataInfo = PlaResultModelFactory.MapAnyMissingData(nonControlCurves.Any(), controlCurves.Any());

            // Only non-control curves exist, so each becomes the sample side of its own model,
            // with an empty control name.
            if (!controlCurves.Any() && nonControlCurves.Any())
            {
                foreach (var nonControlCurve in nonControlCurves)
                {
                    var nonControlName = PlaResultModelFactory.GroupName(nonControlCurve.Key.RunNumber, nonControlCurve.Key.Temperature, nonControlCurve.Key.Solution, manyRuns, manyTemperatures);

                    var resultModel = new Ec50ResultModel(new List<CurveAnalysisData>(), nonControlCurve, GroupEntity(entity, string.Empty, nonControlName), groupName, relativePotencyType, string.Empty, nonControlCurve.Key.Solution, curveGroupModel, normalized);
                    resultModels.Add(resultModel);
                }

                return resultModels;
            }

            // This mirrors the previous case: each control curve gets a model with an empty sample
            // list and an empty non-control name.
            if (controlCurves.Any() && !nonControlCurves.Any())
            {
                foreach (var controlCurve in controlCurves)
                {
                    var controlName = PlaResultModelFactory.GroupName(controlCurve.Key.RunNumber, controlCurve.Key.Temperature, controlCurve.Key.Solution, manyRuns, manyTemperatures);
                    var resultModel = new Ec50ResultModel(controlCurve, new List<CurveAnalysisData>(), GroupEntity(entity, controlName, string.Empty), groupName, relativePotencyType, controlCurve.Key.Solution, string.Empty, curveGroupModel, normalized);

                    resultModels.Add(resultModel);
                }

                return resultModels;
            }

            // This builds the cross product. Two control groups and three non-control groups give
            // six models. If both sides are empty, neither loop runs and an empty list is
            // returned.
            foreach (var controlCurve in controlCurves)
            {
                foreach (var noControlCurve in nonControlCurves)
                {
                    // The control name depends only on the outer curve, so every inner iteration
                    // recomputes the same value.
                    var controlName = PlaResultModelFactory.GroupName(controlCurve.Key.RunNumber, controlCurve.Key.Temperature, controlCurve.Key.Solution, manyRuns, manyTemperatures);
                    var nonControlName = PlaResultModelFactory.GroupName(noControlCurve.Key.RunNumber, noControlCurve.Key.Temperature, noControlCurve.Key.Solution, manyRuns, manyTemperatures);

                    var resultModel = new Ec50ResultModel(controlCurve, noControlCurve, GroupEntity(entity, controlName, nonControlName), groupName, relativePotencyType, controlCurve.Key.Solution, noControlCurve.Key.Solution, curveGroupModel, normalized);

                    resultModels.Add(resultModel);
                }
            }

            return resultModels;
        }

        /// <summary>
        /// Updates Group Entity with most up to date settings data
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="controlName">The name of control.</param>
        /// <param name="sampleName">The name of sample.</param>
        /// <returns>Group Entity</returns>
        private static Ec50ResultModelEntity GroupEntity(Ec50GroupEntity entity, string controlName, string sampleName)
        {
            // Names are compared with exact string equality. An empty name on the absent side
            // matches only stored results whose name is also empty.
            var filteredResultEntity =
                entity.Results.Where(
                    g => g.ControlName.Equals(controlName) && g.NonControlName.Equals(sampleName)).ToList();

            if (filteredResultEntity.Any())
            {
                // The Any check rules out zero matches. Single still throws if more than one
                // stored result has the same name pair.
                return filteredResultEntity.Single();
            }

            // The new default entity is returned to the caller but is not added to entity.Results
            // here.
            var resultEntity = Ec50ResultModel.CreateDefaultEntity();
            resultEntity.ControlName = controlName;
            resultEntity.NonControlName = sampleName;

            return resultEntity;
        }
    }
}
