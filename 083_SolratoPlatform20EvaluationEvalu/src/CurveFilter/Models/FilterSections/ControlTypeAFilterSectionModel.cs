/*
 * Filter section that groups curves by the control type of the A part of one dual injection,
 * chosen by an injection type and index. Its default entity also carries the item keys to
 * preselect. For each curve it returns an enum key for A's control type. It falls back to a
 * missing-injection key tagged with ControlDataModelType.None when the curve lacks the injection,
 * when the injection is not dual, or when the injection has no A part.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections
{
    public class ControlTypeAFilterSectionModel : InjectionCurveFilterSectionModel
    {
        internal new const string Name = "Control type A";

        public ControlTypeAFilterSectionModel(CurveFilterSectionEntity entity, IEnumerable<ICurveModel> curves)
            : base(entity, curves)
        {
            DisplayName = CreateDisplayName(Name);
        }

        /// <summary>
        /// Builds the default entity through the shared helper, then attaches the preselect keys
        /// that the caller supplies.
        /// </summary>
        public new static CurveFilterSectionEntity CreateDefaultEntity(
            InjectionTypeAndIndexModel injectionTypeAndIndex, IEnumerable<CurveFilterSectionItemKeyEntity> preselectFilterSectionItemKeys)
        {
            var entity = CreateDefaultCurveFilterSectionEntity(CurveFilterSectionType.ControlTypeAFilterSection, injectionTypeAndIndex);
            entity.PreselectedFilterSectionItemKeys = preselectFilterSectionItemKeys;
            return entity;
        }

        protected override CurveFilterSectionItemKey GetInjectionDependentFilterItemKey(ICurveModel curve, InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            if (!curve.Injections.HasInjectionModel(injectionTypeAndIndex))
            {
                return CreateMissingInjectionKey();
            }
            // The null check on A guards the ControlType read. A dual injection without an A part
            // goes through the same CreateMissingInjectionKey as a missing injection, so the two
            // cases share one key.
            if (curve.Injections.GetInjectionModel(injectionTypeAndIndex) is IInjectionModelDual dualInjection && dualInjection.A != null)
            {
                return new CurveFilterSectionItemEnumKey(dualInjection.A.ControlType);
            }
            return CreateMissingInjectionKey();
        }

        /// <summary>
        /// Gives both fallback paths a single enum key whose value is ControlDataModelType.None.
        /// </summary>
        private static CurveFilterSectionItemKey CreateMissingInjectionKey()
        {
            return CurveFilterSectionItemEnumKey.CreateMissingInjectionKey(ControlDataModelType.None);
        }
    }
}
