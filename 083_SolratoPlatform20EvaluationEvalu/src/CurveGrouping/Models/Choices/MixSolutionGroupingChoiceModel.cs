/*
 * Groups curves by the mix solution of the injection that the base class resolves, and builds a
 * default entity for the mix solution choice type.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices
{
    public class MixSolutionGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        public MixSolutionGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections, IGroupingModelCallback groupingModelCallback)
            : base(entity, assignableInjections, groupingModelCallback)
        {
        }

        /// <summary>
        /// Creates the persisted entity for the mix solution choice with the caller's inclusion
        /// flag and injection grouping type.
        /// </summary>
        public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
        {
            return new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.MixSolutionGroupingChoice, injectionGroupingType);
        }

        public override string GetGroupingKey(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new ArgumentNullException("curve");
            }

            // MixSolution is used directly as text, so no culture formatting applies, and null or
            // empty values are left to the base conversion.
            return ConvertEmptyStrings(GetInjectionModel(curve).MixSolution);
        }
    }
}
