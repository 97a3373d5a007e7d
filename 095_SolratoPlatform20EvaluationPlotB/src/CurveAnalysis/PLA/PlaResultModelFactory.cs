/*
 * Turns a group's raw data into PLA result models, one per pairing of a positive-control subgroup
 * with a non-control subgroup. Subgroups are keyed by run, temperature and solution. Their display
 * names include run or temperature only when the data spans several of them. Each pairing reuses a
 * stored result entity with matching names, or else gets a fresh default entity. The method also
 * reports which of the two sides is entirely missing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.PLA
{
  public static class PlaResultModelFactory
  {
    public static IReadOnlyCollection<CurveAnalysisResultModelBase> Create(
      PlaSettingsModelEntity entity, IEnumerable<CurveAnalysisData> data, string groupName,
      RelativePotencyType relativePotencyType, NormalizationType normalized, ICurveGroupModel curveGroupModel, out CurveAnalysisMissingData missingDataInfo)
    {
      var dataList = data.ToList();
      var manyRuns = ManyRuns(dataList);
      var manyTemperatures = ManyTemperatures(dataList);
      // Positive controls and all other data types are split first and then grouped by the same
      // key, so names built from each key can later be matched against stored result entities.
      var runTempSampleGroupsC = dataList.Where(p => p.ControlType == ControlDataModelType.PositiveControl)
        .GroupBy(d => new { RunNumber = d.RunNumber, Temperature = d.Temperature, Solution = d.Solution })
        .ToList();
      var runTempSampleGroupsS = dataList.Where(p => p.ControlType != ControlDataModelType.PositiveControl)
        .GroupBy(d => new { RunNumber = d.RunNumber, Temperature = d.Temperature, Solution = d.Solution })
        .ToList();
      var resultModels = new List<CurveAnalysisResultModelBase>();
      missingDataInfo = MapAnyMissingData(runTempSampleGroupsS.Any(), runTempSampleGroupsC.Any());
      // Every control subgroup is paired with every sample subgroup. For example, 2 control groups
      // and 3 sample groups give 6 result models. If either side is empty, no models are produced
      // and `missingDataInfo` records which side is absent. Each model starts with NaN limits.
      foreach (var group in runTempSampleGroupsC)
      {
        foreach (var sampleGroup in runTempSampleGroupsS)
        {

          var name = GroupName(group.Key.RunNumber, group.Key.Temperature, group.Key.Solution, manyRuns, manyTemperatures);
          var sampleName = GroupName(sampleGroup.Key.RunNumber, sampleGroup.Key.Temperature, sampleGroup.Key.Solution, manyRuns, manyTemperatures);

          var resultModel = new PlaResultModel(group, sampleGroup, GroupEntity(entity, name, sampleName), 
            new LimitRange(Double.NaN, Double.NaN), groupName, group.Key.Solution, sampleGroup.Key.Solution, 
            relativePotencyType, curveGroupModel, normalized);
          resultModels.Add(resultModel);
        }
      }
      return resultModels;
    }

    /// <summary>
    /// Example: samples present and no controls gives `Control`; controls present and no samples
    /// gives `Sample`; neither gives `SampleAndControl`; both give `None`.
    /// </summary>
    internal static CurveAnalysisMissingData MapAnyMissingData(bool anySamples, bool anyControls)
    {
      CurveAnalysisMissingData result = CurveAnalysisMissingData.None;
      result = anyControls ? result : CurveAnalysisMissingData.Control;
      result = anySamples ? result : CurveAnalysisMissingData.Sample;
      result = !anyControls && !anySamples ? CurveAnalysisMissingData.SampleAndControl : result;

      return result;
    }
    /// <summary>
    /// Example: manyRuns=true, run 2, solution "A", manyTemperatures=true, temperature 25 gives
    /// "Run 2; A; Temp 25". With a single run, solution "A" and a single temperature, the name is
    /// just "A". Numbers use invariant culture, so names stay stable across locales.
    /// </summary>
    public static string GroupName(int runNumber, float? temperature, string solution, bool manyRuns, bool manyTemperatures)
    {
      var name = "";
      var added = false;
      if (manyRuns)
      {
        name += "Run " + runNumber.ToString(CultureInfo.InvariantCulture);
        added = true;
      }
      if (added)
      {
        name = name + "; ";
      }

      name = name + solution;
      if (!string.IsNullOrEmpty(solution))
      {
        added = true;
      }


      if (manyTemperatures)
      {
        if (added)
        {
          name = name + "; ";
        }

        if (temperature != null)
        {
          name = name + "Temp " + temperature.Value.ToString(CultureInfo.InvariantCulture);
        }
      }

      return name;
    }

    public static bool ManyRuns(List<CurveAnalysisData> data)
    {
      var distinctRuns = data.Select(d => d.RunNumber).Distinct().Count();
      return distinctRuns > 1;
    }

    public static bool ManyTemperatures(List<CurveAnalysisData> data)
    {
      var distinctTemperatures = data.Select(d => d.Temperature).Distinct().Count();
      return distinctTemperatures > 1;
    }

    /// <summary>
    /// Names are compared with ordinal `Equals`. `Single` throws if more than one stored result has
    /// the same control and sample names. When none matches, a default entity carrying those names
    /// is returned and is not yet added to `entity.Results`.
    /// </summary>
    private static PlaResultModelEntity GroupEntity(PlaSettingsModelEntity entity, string controlName, string sampleName)
    {
      var results = entity.Results.Where(g => g.ControlName.Equals(controlName) && g.NonControlName.Equals(sampleName)).ToList();
      if (results.Any())
      {
        return results.Single();
      }
      var result = PlaResultModel.CreateDefaultEntity();
      result.ControlName = controlName;
      result.NonControlName = sampleName;

      return result;
    }
  }

}
