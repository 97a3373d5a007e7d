/*
 * Groups curves by ligand name, asking the curve's ligand model for the name that matches this
 * choice's injection type and index. It does not use the injection model lookup that most other
 * injection choices use. It builds a default entity for the ligand choice type.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices
{
    public class LigandGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        public LigandGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections, IGroupingModelCallback groupingModelCallback)
            : base(entity, assignableInjections, groupingModelCallback)
        {
        }

        /// <summary>
        /// Creates the persisted entity for the ligand choice with the caller's inclusion flag and
        /// injection grouping type.
        /// </summary>
        public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
        {
            return new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.LigandGroupingChoice, injectionGroupingType);
        }

        public override string GetGroupingKey(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new ArgumentNullException("curve");
            }

            // InjectionTypeAndIndex comes from the base class, so two ligand choices set to
            // different injections can give different keys for the same curve.
            return ConvertEmptyStrings(curve.LigandModel.LigandName(InjectionTypeAndIndex));
        }
    }
}
