/*
 * Builds the per-injection tooltip entries shown for a curve in an epitope binning evaluation.
 * Slots in the immobilized-ligand or none state get tooltips made here. All other slots are handed
 * to the generic CurveTooltipInjectionDataProvider, which is built over the same slot model and
 * slot list.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection
{
    public class EpitopeBinningCurveTooltipInjectionDataProvider : ICurveTooltipInjectionDataProvider
    {
        [NotNull]
        private readonly EpitopeBinningAssignableInjectionsModel _assignableInjections;

        [NotNull]
        private readonly CurveTooltipInjectionDataProvider _curveTooltipInjectionDataProvider;

        /// <summary>
        /// Fixed slot order primary antibody, secondary antibody, antigen; it sets both the order
        /// of tooltip entries and the slots passed to the generic provider.
        /// </summary>
        [NotNull]
        private readonly AssignableInjectionType[] _assignableInjectionTypes;

        public EpitopeBinningCurveTooltipInjectionDataProvider([NotNull] EpitopeBinningAssignableInjectionsModel assignableInjections)
        {
            _assignableInjections = assignableInjections;
            _assignableInjectionTypes = new[]
            {
                AssignableInjectionType.PrimaryAntibodyInjection,
                AssignableInjectionType.SecondaryAntibodyInjection,
                AssignableInjectionType.AntigenInjection
            };
            _curveTooltipInjectionDataProvider = new CurveTooltipInjectionDataProvider(assignableInjections, _assignableInjectionTypes, false);
        }

        [NotNull]
        public IEnumerable<InjectionToolTipData> CreateTooltipDataForInjections(ICurveModel curve)
        {
            // Holds at most one entry per slot, in slot order; a normal slot for which the generic
            // provider returns null is left out, so fewer than three entries can come back.
            var injectionTooltipDataList = new List<InjectionToolTipData>();
            foreach (var assignableInjectionType in _assignableInjectionTypes)
            {
                var epitopeBinningAssignableInjection = _assignableInjections.AssignedInjectionEpitopeBinning(assignableInjectionType);
                // Immobilized ligand is tested before None; the two cannot both hold, since the
                // wrapper keeps a single state value.
                if (epitopeBinningAssignableInjection.IsImmobilizedLigand)
                {
                    var tooltipDataForImmobilizedLigand = CreateTooltipDataForImmobilizedLigand(assignableInjectionType, curve);
                    injectionTooltipDataList.Add(tooltipDataForImmobilizedLigand);
                }
                else if (epitopeBinningAssignableInjection.IsNone)
                {
                    var tooltipDataForNone = CreateTooltipDataForNone(assignableInjectionType);
                    injectionTooltipDataList.Add(tooltipDataForNone);
                }
                else
                {
                    var tooltipData = _curveTooltipInjectionDataProvider.CreateTooltipDataForAssignableInjectionType(
                        assignableInjectionType,
                        curve);

                    if (tooltipData != null)
                    {
                        injectionTooltipDataList.Add(tooltipData);
                    }
                }
            }

            return injectionTooltipDataList;
        }

        [NotNull, Pure]
        private static InjectionToolTipData CreateTooltipDataForImmobilizedLigand(AssignableInjectionType assignableInjectionType, [NotNull] ICurveModel curve)
        {
            var injectionToolTipData = new InjectionToolTipData(assignableInjectionType, "Immobilized ligand");
            // The solution shown is the curve's immobilization ligand name, since an
            // immobilized-ligand slot has an emptied injection model with nothing to describe.
            injectionToolTipData.AddDataItem("Solution", curve.LigandModel.ImmobilizationLigandName);
            return injectionToolTipData;
        }

        [NotNull, Pure]
        private static InjectionToolTipData CreateTooltipDataForNone(AssignableInjectionType assignableInjectionType)
        {
            // Carries only the slot type and the title None, with no data items.
            var injectionToolTipData = new InjectionToolTipData(assignableInjectionType, "None");
            return injectionToolTipData;
        }
    }
}
