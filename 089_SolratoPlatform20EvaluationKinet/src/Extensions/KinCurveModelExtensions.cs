/*
 * Reads a curve's molecular weight from the injection model chosen by the curve's injection type
 * and index. HasMolecularWeight tests whether a value exists, while MolecularWeight returns the
 * value or throws. Callers can test first to avoid the exception. Each method repeats the same
 * lookup.
 */
using System;

using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

using JetBrains.Annotations;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Extensions
{
    internal static class KinCurveModelExtensions
    {
        [Pure]
        public static bool HasMolecularWeight(this IKinCurveModel curve)
        {
            var molecularWeight = curve.CurveModel.Injections.GetInjectionModel(curve.InjectionTypeAndIndexModel).MolecularWeightFromTypePatternPreferSubInjectionA();

            return molecularWeight.HasValue;
        }

        [Pure]
        public static float MolecularWeight(this IKinCurveModel curve)
        {
            var molecularWeight = curve.CurveModel.Injections.GetInjectionModel(curve.InjectionTypeAndIndexModel).MolecularWeightFromTypePatternPreferSubInjectionA();

            if (!molecularWeight.HasValue)
            {
                // Thrown exactly in the cases where HasMolecularWeight returns false for the same
                // curve.
                throw new InvalidOperationException("Molecular weight missing.");
            }

            return molecularWeight.Value;
        }
    }
}
