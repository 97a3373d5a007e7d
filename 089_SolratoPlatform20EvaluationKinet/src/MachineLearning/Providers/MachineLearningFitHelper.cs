/*
 * Helpers for affinity fit models. They detect the steady-state model by exact identifier match,
 * run a fit to completion, and read Rmax, KD and chi² as nullable numbers. They also copy or
 * adjust a parameter's fit mode and start expression. Readers return null when the fit results are
 * invalid, and parameter values also become null when NaN or infinite. The assign and copy methods
 * return true only when they changed something, so callers can tell whether a refit is needed.
 */
using System;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers
{
   internal static class MachineLearningFitHelper
   {
      public static string SteadyStateIdentifier = "SteadyState";

      /// <summary>
      /// The comparison is ordinal and case-sensitive, so only the exact identifier matches.
      /// </summary>
      public static bool IsCurrentSteadyState(this SeriesModel seriesModel)
      {
         return string.Equals(seriesModel.SelectedAffinityFittingModelIdentifier, SteadyStateIdentifier, StringComparison.Ordinal);
      }

      public static bool IsSteadyState(FitModel fitModel)
      {
         return IsSteadyState(fitModel.Settings);
      }

      public static bool IsSteadyState(FitSettingsModel fitSettingsModel)
      {
         return string.Equals(fitSettingsModel.Identifier, SteadyStateIdentifier, StringComparison.Ordinal);
      }

      /// <summary>
      /// EndFit is called even when the fit was not initialized and no iterations ran. The handler
      /// is disposed in the finally block even if PerformFit throws. The fit cannot be cancelled,
      /// because CancellationToken.None is passed.
      /// </summary>
      public static void PerformFit(FitModel fitModel)
      {
         var fitHandler = fitModel.BeginFit();
         try
         {
            if (fitHandler.FitInitialized)
            {
               fitHandler.PerformFit(fitModel.Settings.MaxNoIterations, System.Threading.CancellationToken.None);
            }

            fitModel.EndFit(fitHandler);
         }
         finally
         {
            fitHandler?.Dispose();
         }
      }

      public static double? GetValue(this FitModel fitModel, MachineLearningFitParameter parameter)
      {
         return GetValueOfType(fitModel, parameter, FittedParameterType.Value);
      }

      /// <summary>
      /// Chi² is returned without the NaN and infinity filter that GetValue applies.
      /// </summary>
      public static double? GetChi2(FitModel fitModel)
      {
         if (!fitModel.Results.IsValid)
            return null;

         return fitModel.Results.Chi2;
      }

      private static double? GetValueOfType(FitModel fitModel, MachineLearningFitParameter parameter, FittedParameterType parameterType)
      {
         if (!fitModel.Results.IsValid)
            return null;

         return ConvertNaNAndInfinityToNull(fitModel.GetGlobalParameterValue(MachineLearningFitParameterHelper.ToParameterName(parameter), parameterType));
      }

      public static TemplateParameterItem GetParameter(this FitModel fitModel, MachineLearningFitParameter parameter)
      {
         return GetParameter(fitModel.Settings, parameter);
      }

      /// <summary>
      /// SingleOrDefault gives null when no template parameter has the name and throws when more
      /// than one has it.
      /// </summary>
      public static TemplateParameterItem GetParameter(FitSettingsModel fitSettingsModel, MachineLearningFitParameter parameter)
      {
         return fitSettingsModel.TemplateParameters.SingleOrDefault(t => string.Equals(t.Name, MachineLearningFitParameterHelper.ToParameterName(parameter), StringComparison.Ordinal));
      }

      private static double? ConvertNaNAndInfinityToNull(double? valueOrNull)
      {
         if (!valueOrNull.HasValue)
            return null;

         var value = valueOrNull.Value;
         if (double.IsNaN(value) || double.IsInfinity(value))
            return null;

         return value;
      }

      /// <summary>
      /// Sets steady state fit and updates the Rmax fit settings if needed.
      /// </summary>
      /// <returns>True if anything was changed or false if current settings already satisfied conditions.</returns>
      public static bool AssignFitModel(double? expectedRmax, bool fixRmax, SeriesModel seriesModel)
      {
         // AssignRmaxFitSettings is called before the OR, so Rmax settings are always updated even
         // after the model identifier was switched.
         var anyModelChanged = false;

         if (!string.Equals(seriesModel.SelectedAffinityFittingModelIdentifier, SteadyStateIdentifier, StringComparison.Ordinal))
         {
            seriesModel.SelectedAffinityFittingModelIdentifier = SteadyStateIdentifier;
            anyModelChanged = true;
         }

         var anyParameterChanged = AssignRmaxFitSettings(seriesModel.CurrentFitModelAffinity, expectedRmax, fixRmax);

         return anyModelChanged || anyParameterChanged;
      }

      /// <summary>
      /// Copies the fit mode and start expression from the base settings to the same parameter of
      /// the fit model, and only for a steady-state base. Returns false when the base is not steady
      /// state or the two already match.
      /// </summary>
      public static bool CopyFitSettings(FitSettingsModel baseFitSettings, FitModel fitModel, MachineLearningFitParameter parameter)
      {
         if (!IsSteadyState(baseFitSettings))
         {
            return false;
         }

         var baseParameter = GetParameter(baseFitSettings, parameter);
         var fitModelParameter = GetParameter(fitModel, parameter);

         if (fitModelParameter.FitPublic == baseParameter.FitPublic &&
             string.Equals(fitModelParameter.StartValueExpression, baseParameter.StartValueExpression, StringComparison.Ordinal))
         {
            return false;
         }

         fitModelParameter.FitPublic = baseParameter.FitPublic;
         fitModelParameter.StartValueExpression = baseParameter.StartValueExpression;

         return true;
      }

      /// <summary>
      /// Sets the Rmax parameter to fixed or globally fitted and chooses its start expression, then
      /// writes both only if either differs from the current values.
      /// </summary>
      public static bool AssignRmaxFitSettings(FitSettingsModel baseFitSettings, FitModel fitModel, double? expectedRmax, bool fixRmax)
      {
         var baseFitSettingsParameter = GetParameter(baseFitSettings, MachineLearningFitParameter.Rmax);
         var fitModelParameter = GetParameter(fitModel, MachineLearningFitParameter.Rmax);

         var newFitPublic = fixRmax ? ParameterFitPublic.Fixed : ParameterFitPublic.FitGlobal;
         // The base start expression is kept only when the base already has the target fit mode. A
         // mode switch resets it to "YMax".
         var newStartValueExpression = baseFitSettingsParameter.FitPublic == newFitPublic ? baseFitSettingsParameter.StartValueExpression : "YMax";

         if (newFitPublic == ParameterFitPublic.Fixed)
         {
            // A fixed Rmax with "YMax" (any case) or a blank expression gets the expected Rmax
            // with one decimal in invariant culture, e.g. 123.456 becomes "123.5". With no
            // expected Rmax it stays "YMax".
            if (string.Equals(newStartValueExpression, "YMax", StringComparison.OrdinalIgnoreCase) ||
                string.IsNullOrWhiteSpace(newStartValueExpression))
            {
               newStartValueExpression = expectedRmax?.ToString("0.0", CultureInfo.InvariantCulture) ?? "YMax";
            }
         }

         if (fitModelParameter.FitPublic == newFitPublic && string.Equals(fitModelParameter.StartValueExpression, newStartValueExpression, StringComparison.Ordinal))
         {
            return false;
         }

         fitModelParameter.FitPublic = newFitPublic;
         fitModelParameter.StartValueExpression = newStartValueExpression;

         return true;
      }

      /// <summary>
      /// The model's own settings serve as the base, so the base and target parameter are looked up
      /// from the same settings. Its expression is kept only when the fit mode does not change.
      /// </summary>
      private static bool AssignRmaxFitSettings(FitModel fitModel, double? expectedRmax, bool fixRmax)
      {
         return AssignRmaxFitSettings(fitModel.Settings, fitModel, expectedRmax, fixRmax);
      }
   }
}
