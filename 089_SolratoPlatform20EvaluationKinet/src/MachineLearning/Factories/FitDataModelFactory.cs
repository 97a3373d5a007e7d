/*
 * Reads Rmax, chi² and KD from a series' current affinity fit into a FitDataModel. The series must
 * first pass three checks: an affinity fit exists, the steady-state model is selected, and the
 * series has exactly one injection. The private constructor leaves Instance as the only object,
 * which is shared by all callers.
 */
using System;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Factories
{
   internal class FitDataModelFactory : IFitDataModelFactory
   {
      public static IFitDataModelFactory Instance = new FitDataModelFactory();

      private FitDataModelFactory()
      {
      }

      /// <summary>
      /// The guards run in order and each throws InvalidOperationException. The returned values can
      /// still be null, because the helper gives null for invalid fit results and for NaN or
      /// infinite parameter values.
      /// </summary>
      public FitDataModel Create(SeriesModel seriesModel)
      {
         if (!seriesModel.FitExistsAffinity)
         {
            throw new InvalidOperationException("Affinity fit is not available.");
         }

         if (!MachineLearningFitHelper.IsCurrentSteadyState(seriesModel))
         {
            throw new InvalidOperationException("Only the 'Steady state affinity' fitting model is supported.");
         }

         // Any count other than one is rejected, including zero.
         if (seriesModel.MaxNoInjections != 1)
         {
            throw new InvalidOperationException("Single cycle affinity is not supported.");
         }

         var fitModelAffinity = seriesModel.CurrentFitModelAffinity;

         return new FitDataModel(
            MachineLearningFitHelper.GetValue(fitModelAffinity, MachineLearningFitParameter.Rmax),
            MachineLearningFitHelper.GetChi2(fitModelAffinity),
            MachineLearningFitHelper.GetValue(fitModelAffinity, MachineLearningFitParameter.KD));
      }
   }
}
