/*
 * Decides whether a curve carries every injection that the epitope binning assignment needs. A
 * curve passes only if the antigen, primary antibody and secondary antibody assignments are each
 * unassigned, taken from the immobilized ligand, or matched by an injection model on the curve.
 * The match ignores named sub-injections.
 */
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models
{
    public class InjectionAssignmentsCurveFilter
    {
        private readonly EpitopeBinningAssignableInjectionsModel _assignableInjections;

        public InjectionAssignmentsCurveFilter(EpitopeBinningAssignableInjectionsModel assignableInjections)
        {
            _assignableInjections = assignableInjections;
        }

        public bool HasAssignableInjections(ICurveModel curveModel)
            => HasAssignableInjection(curveModel, _assignableInjections.AntigenInjection) &&
               HasAssignableInjection(curveModel, _assignableInjections.PrimaryAntibodyInjection) &&
               HasAssignableInjection(curveModel, _assignableInjections.SecondaryAntibodyInjection);

        /// <summary>
        /// Unassigned and immobilized-ligand assignments need nothing on the curve, so they pass
        /// without checking its injections.
        /// </summary>
        private static bool HasAssignableInjection(ICurveModel curveModel, EpitopeBinningAssignableInjection assignableInjection)
            => assignableInjection.IsNone ||
               assignableInjection.IsImmobilizedLigand ||
               curveModel.Injections.HasInjectionModel(assignableInjection.TypeAndIndexAndSubInjection.ToTypeAndIndexIgnoreNamedSubInjection());
    }
}
