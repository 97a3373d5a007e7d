/*
 * Provides the injection-based filter section that groups curves by the control type taken from an
 * injection's type pattern. The shared injection logic lives in InjectionCurveFilterSectionModel.
 * This class supplies the display name, a default entity that carries preselected keys, and the
 * key for each curve. Curves that lack the tracked injection, and curves whose injection yields no
 * control type, all map to one missing-injection key built with ControlDataModelType.None.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections
{
    public class ControlTypeFilterSectionModel : InjectionCurveFilterSectionModel
    {
        internal const string Name = "Control type";

        public ControlTypeFilterSectionModel(CurveFilterSectionEntity entity, IEnumerable<ICurveModel> curves)
            : base(entity, curves)
        {
            DisplayName = CreateDisplayName(Name);
        }

        #region Creation

        public static CurveFilterSectionEntity CreateDefaultEntity(InjectionTypeAndIndexModel injectionTypeAndIndex,
                                                                   IEnumerable<CurveFilterSectionItemKeyEntity>
                                                                       preselectFilterSectionItemKeys)
        {
            // The shared helper builds the entity for this section type and injection; the
            // preselected keys are set on it afterwards.
            var entity = CreateDefaultCurveFilterSectionEntity(CurveFilterSectionType.ControlTypeFilterSection, injectionTypeAndIndex);
            entity.PreselectedFilterSectionItemKeys = preselectFilterSectionItemKeys;
            return entity;
        }

        #endregion

        #region FilterCurves

        /// <summary>
        /// Called with one curve and the injection slot this section tracks. The returned key
        /// decides which section item the curve falls under.
        /// </summary>
        protected override CurveFilterSectionItemKey GetInjectionDependentFilterItemKey(ICurveModel curve,
                                                                                        InjectionTypeAndIndexModel
                                                                                            injectionTypeAndIndex)
        {
            // This check comes first, so GetInjectionModel is only reached for curves that have
            // this injection.
            if (!curve.Injections.HasInjectionModel(injectionTypeAndIndex))
            {
                return CurveFilterSectionItemEnumKey.CreateMissingInjectionKey(ControlDataModelType.None);
            }

            var controlType = curve.Injections.GetInjectionModel(injectionTypeAndIndex).ControlTypeFromTypePatternOrNull();
            // The control type is null when the injection's type pattern gives none. Such a curve
            // gets the same key as a curve with no injection at all.
            if (controlType == null)
            {
                return CurveFilterSectionItemEnumKey.CreateMissingInjectionKey(ControlDataModelType.None);
            }

            return new CurveFilterSectionItemEnumKey(controlType.Value);
        }

        #endregion
    }
}
