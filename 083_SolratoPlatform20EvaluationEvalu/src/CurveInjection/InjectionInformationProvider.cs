/*
 * Finds the largest sub-injection count of any poly injection across a set of curves. Each
 * instance is built around one source: either a curve filter model, using its filtered curves, or
 * an evaluation item data provider, using its included curves. The public method passes the call
 * to the matching overload. That overload takes the maximum over curves of each curve's maximum
 * over its poly injections. A curve or set without poly injections counts as 0.
 */
using System;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection
{
  public sealed class InjectionInformationProvider : IInjectionInformationProvider
  {
    private readonly CurveFilterModel _curveFilterModel;
    private readonly IEvaluationItemDataProvider _dataProvider;

    /// <summary>
    /// Each constructor sets only one of the two fields and leaves the other null, and the public
    /// method uses that to pick the source.
    /// </summary>
    public InjectionInformationProvider(CurveFilterModel curveFilterModel) => _curveFilterModel = curveFilterModel;

    public InjectionInformationProvider(IEvaluationItemDataProvider dataProvider) => _dataProvider = dataProvider;

    public int MaximumPolyInjectionSubInjectionCount()
    {
      if (_curveFilterModel != null)
      {
        return MaximumPolyInjectionSubInjectionCount(_curveFilterModel);
      }
      else if (_dataProvider != null)
      {
        return MaximumPolyInjectionSubInjectionCount(_dataProvider);
      }
      else
      {
        // Reached only when the source passed to the constructor was itself null.
        throw new InvalidOperationException("No provider is available.");
      }
    }

    private static int MaximumPolyInjectionSubInjectionCount(IEvaluationItemDataProvider dataProvider)
    {
      var includedCurveModels = dataProvider.CurveProvider.IncludedCurves.ToList();

      // The empty checks are needed because Enumerable.Max throws InvalidOperationException on an
      // empty int sequence. For example, curves whose poly injections have 2 and 4 sub-injections,
      // plus one curve with none, give 4.
      if (!includedCurveModels.Any())
      {
        return 0;
      }

      return includedCurveModels.Max(MaximumPolyInjectionSubInjectionCount);
    }

    private static int MaximumPolyInjectionSubInjectionCount(ICurveDataModel curveDataModel)
    {
      var polyModels = curveDataModel.InjectionModels.Where(i => i.InjectionType == InjectionDataModelType.Poly).ToList();

      if (!polyModels.Any())
      {
        return 0;
      }

      return polyModels.Max(p => p.SubInjectionCount(SubInjectionFilter.All));
    }

    private static int MaximumPolyInjectionSubInjectionCount(CurveFilterModel curveFilterModel)
    {
      var filteredCurveModels = curveFilterModel.FilteredCurves.ToList();

      if (!filteredCurveModels.Any())
      {
        return 0;
      }

      return filteredCurveModels.Max(MaximumPolyInjectionSubInjectionCount);
    }

    private static int MaximumPolyInjectionSubInjectionCount(CurveLogic.ICurveModel curveModel)
    {
      CurveLogic.InjectionsModel injections = curveModel.Injections;
      var polyModels = injections.InjectTypeAndIndexModels
                                 .Where(i => i.InjectionType == InjectionDataModelType.Poly)
                                 .Select(i => injections.GetInjectionModel(i)).ToList();

      if (!polyModels.Any())
      {
        return 0;
      }

      return polyModels.Max(p => p.SubInjectionCount(SubInjectionFilter.All));
    }
  }
}
