/*
 * Provides the injection-based filter section that groups curves by the molecular weight taken
 * from an injection's type pattern, along with a small preselect condition. The section takes its
 * display name from the enum display names and its default entity from the shared helper. It
 * builds a float key for each curve and leaves item handling to InjectionCurveFilterSectionModel.
 * MoreThanOneItemPreselectCondition answers the preselect question by returning the flag it is
 * given.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using DestExp = System.Linq.Expressions.Expression<System.Func<Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.CurveFilterSectionItemFloatKey, object>>;
using SourceExp = System.Linq.Expressions.Expression<System.Func<Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.CurveFilterSectionItemFloatKey, object>>;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections
{
    public class MolecularWeightFilterSectionModel : InjectionCurveFilterSectionModel
    {
        public MolecularWeightFilterSectionModel(CurveFilterSectionEntity entity, IEnumerable<ICurveModel> curves)
            : base(entity, curves)
        {
            var name = EnumDisplayNames.ToDisplayName(InjectVariableType.MolecularWeight);
            DisplayName = CreateDisplayName(name);
        }

        #region Creation

        public static CurveFilterSectionEntity CreateDefaultEntity(InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            return CreateDefaultCurveFilterSectionEntity(CurveFilterSectionType.MolecularWeightFilterSection, injectionTypeAndIndex);
        }

        #endregion

        #region FilterCurves

        /// <summary>
        /// Curves without the tracked injection get the float missing-injection key. All other
        /// curves get a float key that holds the injection's molecular weight.
        /// </summary>
        protected override CurveFilterSectionItemKey GetInjectionDependentFilterItemKey(ICurveModel curve, InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            if (!curve.Injections.HasInjectionModel(injectionTypeAndIndex))
            {
                return CurveFilterSectionItemFloatKey.CreateMissingInjectionKey();
            }

            var injection = curve.Injections.GetInjectionModel(injectionTypeAndIndex);
            // Because of the null-conditional, a null injection model produces a key built from
            // null rather than the missing-injection key.
            return new CurveFilterSectionItemFloatKey(injection?.MolecularWeightFromTypePattern());
        }

        #endregion
    }

    /// <summary>
    /// Implements IPreselectCondition so that the condition holds exactly when the caller reports
    /// more than one item; with a single item it returns false.
    /// </summary>
    internal class MoreThanOneItemPreselectCondition : IPreselectCondition
    {
        public bool IsConditionFulfilled(bool isMoreThanOneItem)
        {
            return isMoreThanOneItem;
        }
    }
}
