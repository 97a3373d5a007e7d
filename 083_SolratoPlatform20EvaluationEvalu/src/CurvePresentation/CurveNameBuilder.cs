/*
 * Builds a display name for a curve from its identifier string. When the curve has a response
 * injection, the name also carries that injection's solution and sub-injection concentrations, all
 * taken from the supplied provider.
 */
using System;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using System.Globalization;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation
{
  public static class CurveNameBuilder
  {
    public static string CreateCurveNameWithSolutionAndConcentration(ICurveModel curveModel,
      VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
    {
      // A null curve yields a null name rather than an exception, but the provider must still be
      // non-null.
      if (curveModel == null)
      {
        return null;
      }
      var curveIdentifierString = CurveIdentifierStringProvider.SemicolonCurveInfo(curveModel);
      if (variableAndResponseInjectionProvider.ResponseInjection(curveModel.Injections) == null)
      {
        // For titration curves and sensorgram model, the response injection is always null.
        // This is because they are not directly attached to an injection.
        return curveIdentifierString;
      }
      var solution = GetSolution(curveModel, variableAndResponseInjectionProvider);
      var concentrations = variableAndResponseInjectionProvider.ResponseInjection(curveModel.Injections).SubInjectionConcentrations.ToList();
      // Concentrations are separated by spaces. For values 10 and 20 with a unit set, the name
      // ends in 'Conc 10 20 ' followed by the unit's display text.
      var concentration = string.Join(" ", concentrations);
      if (string.IsNullOrEmpty(concentration))
      {
        // An injection with no sub-injection concentrations shows N/A, still followed by the unit
        // unless the unit is None.
        concentration = "N/A";
      }
      var unit = curveModel.ConcentrationUnit;
      if (unit != ConcentrationUnitDataModelType.None)
      {
        concentration +=  " " + unit.ToStringForDisplay();
      }
      return string.Format(CultureInfo.CurrentCulture, "{0}; {1}; Conc {2}", curveIdentifierString, solution, concentration);
    }

    private static string GetSolution(ICurveModel curveModel, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
    {
      var injection = variableAndResponseInjectionProvider.ResponseInjection(curveModel.Injections);
      // IInjectionModelAba is tested before IInjectionModelCommon, so an injection implementing
      // both reports the Aba solution. A dual injection lists A's solution, then B's, joined by ';
      // '.
      switch (injection)
      {
        case IInjectionModelAba injectionModelAba:
          return injectionModelAba.Solution;
        case IInjectionModelCommon injectionModelCommon:
          return injectionModelCommon.Solution;
        case IInjectionModelDual injectionModelDual:
          return $"{injectionModelDual.A.Solution}; {injectionModelDual.B.Solution}";
        default:
          // Any injection that implements none of the three interfaces ends here.
          throw new InvalidOperationException("Invalid injection type.");
      }
    }
  }
}
