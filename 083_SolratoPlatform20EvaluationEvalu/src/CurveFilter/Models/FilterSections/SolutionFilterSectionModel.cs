/*
 * Filter section keyed by the solution of each curve's injection matching the section's injection
 * type and index. It overrides GetInjectionDependentFilterItemKey from
 * InjectionCurveFilterSectionModel to supply that key. It also provides the section's display name
 * and a factory for its default entity.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections
{
    public class SolutionFilterSectionModel : InjectionCurveFilterSectionModel
    {
        public SolutionFilterSectionModel(CurveFilterSectionEntity entity, IEnumerable<ICurveModel> curves)
            : base(entity, curves)
        {
            var displayName = Common.EnumDisplayNames.ToDisplayName(InjectVariableType.Solution);
            DisplayName = CreateDisplayName(displayName);
        }

        public static CurveFilterSectionEntity CreateDefaultEntity(InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            // The injection type and index are stored on the section entity, tying the section to
            // that one injection.
            var curveFilterSectionEntity = new CurveFilterSectionEntity(CurveFilterSectionType.SolutionFilterSection, false,
                injectionTypeAndIndex.Entity);
            return curveFilterSectionEntity;
        }

        protected override CurveFilterSectionItemKey GetInjectionDependentFilterItemKey(
            ICurveModel curve,
            InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            if (!curve.Injections.HasInjectionModel(injectionTypeAndIndex))
            {
                // A curve lacking this injection still gets a key of its own rather than being
                // skipped.
                return CurveFilterSectionItemStringKey.CreateMissingInjectionKey();
            }

            // Reached only when the injection exists, so GetInjectionModel is always called for an
            // injection that is present.
            var solution = curve.Injections.GetInjectionModel(injectionTypeAndIndex).SolutionFromTypePattern();
            return new CurveFilterSectionItemStringKey(solution);
        }
    }
}
