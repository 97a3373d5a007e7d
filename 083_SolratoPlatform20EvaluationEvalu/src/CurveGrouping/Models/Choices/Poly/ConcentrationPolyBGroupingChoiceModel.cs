/*
 * Builds a curve's grouping key from the concentration of sub-injection B of its poly injection,
 * followed by a space and the unit display name for the curve's run and injection type. The
 * injection comes from the base class's GetInjectionModel, and B is chosen both here and by
 * NamedSubInjectionType. If the concentration prints as 5 and the unit name is nM, the key is "5
 * nM".
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

#nullable enable

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices.Poly
{
  public class ConcentrationPolyBGroupingChoiceModel : InjectionGroupingChoiceModel
  {
    private readonly IConcentrationUnitDisplayNameProvider _concentrationUnitDisplayNameProvider;

    public ConcentrationPolyBGroupingChoiceModel(InjectionGroupingChoiceEntity entity,
      IAssignableInjections assignableInjections,
      IConcentrationUnitDisplayNameProvider concentrationUnitDisplayNameProvider,
      IGroupingModelCallback groupingModelCallback) : base(entity, assignableInjections, groupingModelCallback) =>
      _concentrationUnitDisplayNameProvider = concentrationUnitDisplayNameProvider;

    public override NamedSubInjectionType NamedSubInjectionType => NamedSubInjectionType.B;

    public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
      => new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.ConcentrationPolyB, injectionGroupingType);

    public override string GetGroupingKey(ICurveModel? curve)
    {
      // A null curve throws instead of producing a key.
      if (curve is null)
      {
        throw new System.ArgumentNullException(nameof(curve));
      }

      // Stays null when the injection is not poly. Non-poly injections then take the
      // ConvertEmptyStrings branch, and no unit lookup is made.
      string? concentration = null;
      IInjectionModel injectionModel = GetInjectionModel(curve);

      if (injectionModel is IInjectionModelPoly polyModel)
      {
        concentration = polyModel.B.Concentration.ToString();
      }

      if (string.IsNullOrEmpty(concentration))
      {
        return ConvertEmptyStrings(string.Empty);
      }

      string concentrationUnitDisplayName = _concentrationUnitDisplayNameProvider.GetConcentrationUnitDisplayName(curve.CurveOrigin.RunId, injectionModel.InjectionType);

      return concentration + " " + concentrationUnitDisplayName;
    }
  }
}
