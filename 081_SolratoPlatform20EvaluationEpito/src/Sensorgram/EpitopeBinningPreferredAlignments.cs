/*
 * Chooses which injection and report point the sensorgram chart should align or normalize on,
 * across every curve the callback currently supplies. Each call to CurrentCurves asks the callback
 * again, and every candidate is checked against all of those curves. An injection counts only if
 * all curves share it, found by intersecting their injection sets. The secondary antibody
 * injection from the injections model is preferred, with the first shared injection as fallback.
 * The report point choices then start from that injection, search the first curve, and keep a key
 * only if every curve has an equal key.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram
{
    public class EpitopeBinningPreferredAlignments : IPreferredAlignments
    {
        private readonly IPreferredReportPointCallback _callback;
        private readonly EpitopeBinningAssignableInjectionsModel _injectionsModel;

        public EpitopeBinningPreferredAlignments(IPreferredReportPointCallback callback,
            EpitopeBinningAssignableInjectionsModel injectionsModel)
        {
            _callback = callback;
            _injectionsModel = injectionsModel;
        }

        /// <summary>
        /// Hands back the callback's curves as given, with no caching, so each caller sees the
        /// callback's current set.
        /// </summary>
        public IEnumerable<ICurveModel> CurrentCurves()
        {
            return _callback.CurrentCurves();
        }

        /// <summary>
        /// With no curves there is nothing to intersect, so an empty sequence is returned instead
        /// of the intersection.
        /// </summary>
        public IEnumerable<InjectionTypeAndIndexAndSubIndexModel> AvailableInjects()
        {
            if (!CurrentCurves().Any())
            {
                return Enumerable.Empty<InjectionTypeAndIndexAndSubIndexModel>();
            }

            return GetInjectionsAvailableInAllCurves();
        }

        /// <summary>
        /// Starts from the first curve's injections and intersects with each curve in turn, so only
        /// injections present on every curve remain. For example, {P, Q, R} and {Q, R} leave {Q,
        /// R}. The first curve is intersected with itself, which changes nothing. With no curves
        /// the seed is empty and so is the result.
        /// </summary>
        private IEnumerable<InjectionTypeAndIndexAndSubIndexModel> GetInjectionsAvailableInAllCurves()
        {
            if (CurrentCurves() == null)
            {
                return null;
            }

            var seed = CurrentCurves().FirstOrDefault()?.Injections.InjectionTypeAndIndexAndSubIndexModels ?? Enumerable
                           .Empty<InjectionTypeAndIndexAndSubIndexModel>();

            return CurrentCurves().Aggregate(new HashSet<InjectionTypeAndIndexAndSubIndexModel>(seed),
                (current, curve) =>
                {
                    current.IntersectWith(curve.Injections.InjectionTypeAndIndexAndSubIndexModels);
                    return current;
                });
        }

        /// <summary>
        /// Builds a match from the secondary antibody's type, index, named sub-injection and
        /// derived sub-index, then looks for it among the shared injections. If nothing matches, or
        /// a curve lacks that sub-injection, the first shared injection is used instead. This
        /// method returns null only when the shared set is null, and the FirstOrDefault fallback
        /// gives null when it is empty.
        /// </summary>
        public InjectionTypeAndIndexAndSubIndexModel PreferredInject()
        {
            var subIndex = PreferredAlignmentsHelper.GetSubInjectionIndex(
                _injectionsModel.SecondaryAntibodyInjection.TypeAndIndexAndSubInjection.InjectionType,
                _injectionsModel.SecondaryAntibodyInjection.TypeAndIndexAndSubInjection.NamedSubInjection);

            var prefered = GetInjectionsAvailableInAllCurves()?.FirstOrDefault(i =>
                i.InjectionType ==
                _injectionsModel.SecondaryAntibodyInjection.TypeAndIndexAndSubInjection.InjectionType &&
                i.InjectionIndex ==
                _injectionsModel.SecondaryAntibodyInjection.TypeAndIndexAndSubInjection.Index &&
                i.ToNamedSubInjection() ==
                _injectionsModel.SecondaryAntibodyInjection.TypeAndIndexAndSubInjection.NamedSubInjection &&
                i.SubInjectionIndex == subIndex);

            if (AllCurvesHaveInject(prefered))
            {
                return prefered;
            }

            var availableInject = GetInjectionsAvailableInAllCurves();
            if (availableInject == null)
            {
                return null;
            }

            return availableInject.FirstOrDefault();
        }

        /// <summary>
        /// A null injection counts as not present, so PreferredInject falls back to the first
        /// shared injection.
        /// </summary>
        private bool AllCurvesHaveInject(InjectionTypeAndIndexAndSubIndexModel injection)
        {
            if (injection == null)
            {
                return false;
            }

            return CurrentCurves().All(curve => curve.Injections.GetSubInjection(injection) != null);
        }

        /// <summary>
        /// Picks the last non-baseline report point on the first curve that matches the preferred
        /// injection's type and index, skipping reportPointToAvoid. That key is returned only when
        /// every curve has an equal key. Otherwise the result is null.
        /// </summary>
        public ReportPointDataModelKey PreferredReportPointForNormalize(
            ReportPointDataModelKey reportPointToAvoid)
        {
            var preferedInject = PreferredInject();
            if (preferedInject == null)
            {
                return null;
            }

            var curves = CurrentCurves().ToList();
            if (!curves.Any())
            {
                return null;
            }

            var firstCurve = curves[0];
            var filteredReportPoints = firstCurve.ReportPoints.Keys.Where(r =>
                !firstCurve.ReportPoints.IsBaseline(r) && !Equals(r, reportPointToAvoid));
            var inject = filteredReportPoints.LastOrDefault(rp =>
                rp.HasInjection && rp.InjectionTypeAndIndexModel.Equals(preferedInject.InjectionTypeAndIndexModel));
            if (inject == null)
            {
                return null;
            }

            if (AllCurvesHaveReportPoint(curves, inject))
            {
                return inject;
            }

            return null;
        }

        /// <summary>
        /// Joins the report point keys of all curves, keeps those whose injection is in the shared
        /// set, and drops repeats with Distinct.
        /// </summary>
        public IEnumerable<ReportPointDataModelKey> AvailableReportPoints()
        {
            if (CurrentCurves() == null || !CurrentCurves().Any())
            {
                return Enumerable.Empty<ReportPointDataModelKey>();
            }

            var injections = GetInjectionsAvailableInAllCurves();
            var list = CurrentCurves().SelectMany(
                c => c.ReportPoints.Keys.Where(k => injections.Contains(k.InjectionTypeAndIndexAndSubIndexModel)));
            return list.Distinct();
        }

        /// <summary>
        /// A preferred sub-injection B maps to its partner A. Any other value maps to None, which
        /// means no dual-specific report point is looked up.
        /// </summary>
        private static NamedSubInjectionType PreferredDualSubInjectionType(
            InjectionTypeAndIndexAndSubIndexModel preferredSubInjection)
        {
            var namedSubInjection = preferredSubInjection.ToNamedSubInjection();
            if (namedSubInjection.Equals(NamedSubInjectionType.B))
            {
                return NamedSubInjectionType.A;
            }

            return NamedSubInjectionType.None;
        }

        /// <summary>
        /// Tries the dual-specific key first. Otherwise it takes the first report point on the
        /// first curve that matches the preferred injection. A baseline point is used as it is, and
        /// any other point is replaced by its reference report point. The result must exist on
        /// every curve, or null is returned.
        /// </summary>
        public ReportPointDataModelKey PreferredReportPoint()
        {
            var preferredInject = PreferredInject();
            if (preferredInject == null)
            {
                return null;
            }

            var curves = CurrentCurves().ToList();
            if (!curves.Any())
            {
                return null;
            }

            var reportPointKey = GetPreferredDualReportPointKey(preferredInject, curves);
            if (reportPointKey != null)
            {
                return reportPointKey;
            }

            var curve0 = curves[0];
            var inject = curve0.ReportPoints.Keys.FirstOrDefault(rp =>
                rp.HasInjection && rp.InjectionTypeAndIndexModel.Equals(preferredInject.InjectionTypeAndIndexModel));

            if (inject != null)
            {
                var rp = (curve0.ReportPoints.IsBaseline(inject) ? inject : curve0.ReportPoints.ReferenceReportPointKey(inject));
                if (rp == null)
                {
                    return null;
                }

                if (AllCurvesHaveReportPoint(curves, rp))
                {
                    return rp;
                }
            }

            return null;
        }

        /// <summary>
        /// Applies only to dual injections whose preferred sub-injection is B. It then searches the
        /// first curve for the sub-injection A point with the exact report point type "Dual A
        /// binding late", and keeps it only if every curve has it.
        /// </summary>
        private static ReportPointDataModelKey GetPreferredDualReportPointKey(InjectionTypeAndIndexAndSubIndexModel preferredInject,
            IReadOnlyList<ICurveModel> curves)
        {
            if (preferredInject.InjectionType != InjectionDataModelType.Dual)
            {
                return null;
            }

            var preferredSubInjectionType = PreferredDualSubInjectionType(preferredInject);
            if (preferredSubInjectionType == NamedSubInjectionType.None)
            {
                return null;
            }

            var reportPointKeyPreferred = curves[0].ReportPoints.Keys.FirstOrDefault(rp =>
            {
                if (rp.HasInjection && rp.InjectionTypeAndIndexModel.Equals(preferredInject.InjectionTypeAndIndexModel))
                {
                    if (rp.NamedSubInjection.Equals(preferredSubInjectionType))
                    {
                        return rp.ReportPointType.Equals("Dual A binding late");
                    }
                }

                return false;
            });

            if (reportPointKeyPreferred != null && AllCurvesHaveReportPoint(curves, reportPointKeyPreferred))
            {
                return reportPointKeyPreferred;
            }

            return null;
        }

        /// <summary>
        /// Compares keys with Equals, so two keys must be equal by value and not the same object.
        /// </summary>
        private static bool AllCurvesHaveReportPoint(IEnumerable<ICurveModel> curves,
            ReportPointDataModelKey reportPointKey)
        {
            return curves.All(curve => curve.ReportPoints.Keys.Any(rp => rp.Equals(reportPointKey)));
        }
    }
}
