/*
 * Reads a curve's molecular weight from the injection model chosen by the curve's injection type
 * and index.
 */
using Solrato.BelbeZo;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using System;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Extensions
{
   internal static class KinCurveModelExtensions
   {
      public static bool HasMolecularWeight(this KinCurveModel curve)
      {
         return curve.Injections.GetInjectionModel(curve.InjectionTypeAndIndexModel).MolecularWeightFromTypePatternPreferSubInjectionA().HasValue;
      }

      /// <summary>
      /// Throws InvalidOperationException when the injection model has no molecular weight, so
      /// callers test HasMolecularWeight first; both methods repeat the same lookup.
      /// </summary>
      public static float MolecularWeight(this KinCurveModel curve)
      {
         var molecularWeight = curve.Injections.GetInjectionModel(curve.InjectionTypeAndIndexModel).MolecularWeightFromTypePatternPreferSubInjectionA();
         if (!molecularWeight.HasValue)
            throw new InvalidOperationException("Molecular weight missing.");

         return molecularWeight.Value;
      }
   }
}
