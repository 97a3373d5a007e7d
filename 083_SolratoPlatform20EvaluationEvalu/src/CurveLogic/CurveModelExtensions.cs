/*
 * Extension helpers for curves. One finds the latest capture injection. Two give a repeatable sort
 * by the curve origin, for wrappers and for bare curves. Grouping and subtraction code relies on
 * that sort so that equal inputs give equal orders.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
    using System.Collections.Generic;
    using System.Linq;
    using CurveInjection;
    using DataModels;

    public static class CurveModelExtensions
    {
        /// <summary>
        /// Returns null when the curve has no Injections or has no capture entries. Otherwise it
        /// returns the capture with the highest InjectionIndex. If indexes tie, the stable
        /// OrderByDescending picks the first such entry in input order. For example, captures with
        /// indexes 1, 3 and 3 give the first entry with index 3.
        /// </summary>
        public static InjectionTypeAndIndexModel LastCaptureInjection(this ICurveModel curve)
        {
            return curve.Injections
                ?.InjectionTypeAndIndexAndSubIndexModels
                .Where(i => i.InjectionType == InjectionDataModelType.Capture)
                .OrderByDescending(i => i.InjectionIndex)
                .FirstOrDefault()
                ?.InjectionTypeAndIndexModel;
        }

        /// <summary>
        /// Gives a deterministic order by origin fields, run first and sensorgram type last;
        /// curves equal in all five keep their input order because OrderBy is stable.
        /// </summary>
        public static IOrderedEnumerable<T> OrderUniquely<T>(this IEnumerable<T> curves) where T : ICurveModelAsProperty
            => curves.OrderBy(c => c.CurveModel.CurveOrigin.RunNumber)
                .ThenBy(c => c.CurveModel.CurveOrigin.CycleNumber)
                .ThenBy(c => c.CurveModel.CurveOrigin.FlowChannel)
                .ThenBy(c => c.CurveModel.CurveOrigin.FlowCell)
                .ThenBy(c => c.CurveModel.CurveOrigin.SensorgramType);

        /// <summary>
        /// Uses the same five keys in the same order as the generic overload, but reads them
        /// straight from the curve. Change both together so that wrapped and bare curves sort
        /// alike.
        /// </summary>
        public static IOrderedEnumerable<ICurveModel> OrderUniquely(this IEnumerable<ICurveModel> curves)
            => curves.OrderBy(c => c.CurveOrigin.RunNumber)
                .ThenBy(c => c.CurveOrigin.CycleNumber)
                .ThenBy(c => c.CurveOrigin.FlowChannel)
                .ThenBy(c => c.CurveOrigin.FlowCell)
                .ThenBy(c => c.CurveOrigin.SensorgramType);
    }
}
