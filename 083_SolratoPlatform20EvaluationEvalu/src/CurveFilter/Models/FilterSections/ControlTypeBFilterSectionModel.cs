/*
 * Filter section that groups curves by the control type of the B part of one dual injection,
 * chosen by an injection type and index. Its default entity also carries the item keys to
 * preselect. For each curve it returns an enum key for B's control type. It falls back to a
 * missing-injection key tagged with ControlDataModelType.None when the curve lacks the injection,
 * when the injection is not dual, or when the injection has no B part.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections
{
    public class ControlTypeBFilterSectionModel : InjectionCurveFilterSectionModel
    {
        internal new const string Name = "Control type B";

        public ControlTypeBFilterSectionModel(CurveFilterSectionEntity entity, IEnumerable<ICurveModel> curves)
            : base(entity, curves)
        {
            DisplayName = CreateDisplayName(Name);
        }

        /// <summary>
        /// Creates the default entity through the shared helper, then sets the caller's preselect
        /// keys on it.
        /// </summary>
        public new static CurveFilterSectionEntity CreateDefaultEntity(
            InjectionTypeAndIndexModel injectionTypeAndIndex, IEnumerable<CurveFilterSectionItemKeyEntity> preselectFilterSectionItemKeys)
        {
            var entity = CreateDefaultCurveFilterSectionEntity(CurveFilterSectionType.ControlTypeBFilterSection, injectionTypeAndIndex);
            entity.PreselectedFilterSectionItemKeys = preselectFilterSectionItemKeys;
            return entity;
        }

        protected override CurveFilterSectionItemKey GetInjectionDependentFilterItemKey(ICurveModel curve, InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            if (!curve.Injections.HasInjectionModel(injectionTypeAndIndex))
            {
                return CreateMissingInjectionKey();
            }
            // The null check on B guards the ControlType read. A dual injection without a B part
            // ends on the same fallback key as a missing injection.
            if (curve.Injections.GetInjectionModel(injectionTypeAndIndex) is IInjectionModelDual dualInjection && dualInjection.B != null)
            {
                return new CurveFilterSectionItemEnumKey(dualInjection.B.ControlType);
            }
            return CreateMissingInjectionKey();
        }

        /// <summary>
        /// Supplies the one fallback key, built with ControlDataModelType.None as its enum value.
        /// </summary>
        private static CurveFilterSectionItemKey CreateMissingInjectionKey()
        {
            return CurveFilterSectionItemEnumKey.CreateMissingInjectionKey(ControlDataModelType.None);
        }
    }
}
