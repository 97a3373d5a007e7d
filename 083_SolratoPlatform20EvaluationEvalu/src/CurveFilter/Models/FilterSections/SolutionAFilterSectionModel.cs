/*
 * Provides the injection-based filter section that groups curves by the solution on the A side of
 * a dual injection. The display name wrapper and item handling come from
 * InjectionCurveFilterSectionModel; this class adds a default entity and a string key for each
 * curve. Curves that lack the tracked injection get the string missing-injection key. An injection
 * that is not an IInjectionModelDual gets a key built from null.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using DestExp =
    System.Linq.Expressions.Expression
    <System.Func<Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.CurveFilterSectionItemStringKey, object>>;
using SourceExp = System.Linq.Expressions.Expression<System.Func<Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.CurveFilterSectionItemStringKey, object>>;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections
{
    public class SolutionAFilterSectionModel : InjectionCurveFilterSectionModel
    {
        public SolutionAFilterSectionModel(CurveFilterSectionEntity entity, IEnumerable<ICurveModel> curves)
            : base(entity, curves)
        {
            var name = EnumDisplayNames.ToDisplayName(InjectVariableType.SolutionA);
            DisplayName = CreateDisplayName(name);
        }

        #region Creation

        public static CurveFilterSectionEntity CreateDefaultEntity(InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            // The entity is built directly from the section type and the injection's entity. The
            // molecular weight and control type sections go through the shared helper instead.
            return new CurveFilterSectionEntity(CurveFilterSectionType.SolutionAFilterSection, false, injectionTypeAndIndex.Entity);
        }

        #endregion

        #region FilterCurves

        protected override CurveFilterSectionItemKey GetInjectionDependentFilterItemKey(ICurveModel curve, InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            if (!curve.Injections.HasInjectionModel(injectionTypeAndIndex))
            {
                return CurveFilterSectionItemStringKey.CreateMissingInjectionKey();
            }

            // The as cast yields null for an injection that is not dual. The null-conditional then
            // passes null to the key instead of throwing.
            var injection = curve.Injections.GetInjectionModel(injectionTypeAndIndex) as IInjectionModelDual;
            return new CurveFilterSectionItemStringKey(injection?.A.Solution);
        }

        #endregion
    }
}
