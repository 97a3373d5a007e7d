/*
 * Groups curves by the display name of the control type of sub-injection A. Each missing step
 * collapses to null through null-conditional operators, so a non-dual injection gives the base
 * conversion of null instead of an exception. The class reports A as its named sub-injection and
 * builds a default entity for the control type A choice type.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices
{
    public class ControlTypeAGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        public ControlTypeAGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections, IGroupingModelCallback groupingModelCallback)
            : base(entity, assignableInjections, groupingModelCallback)
        {
        }

        public override NamedSubInjectionType NamedSubInjectionType
        {
            get
            {
                return NamedSubInjectionType.A;
            }
        }

        /// <summary>
        /// Creates the persisted entity for the control type A choice with the caller's inclusion
        /// flag and injection grouping type.
        /// </summary>
        public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
        {
            return new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.ControlTypeAGroupingChoice, injectionGroupingType);
        }

        public override string GetGroupingKey(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new ArgumentNullException("curve");
            }

            // No null check follows because the next line copes with a failed cast through the
            // null-conditional operator.
            IInjectionModelDual injectionModel = GetInjectionModel(curve) as IInjectionModelDual;
            // injectionModel?.A.ControlType is null when the cast failed and otherwise holds the A
            // control type, which becomes a display name.
            return ConvertEmptyStrings(ToDisplayName(injectionModel?.A.ControlType));
        }

        /// <summary>
        /// Maps null to null, so only a real control type reaches the ToDisplayName extension.
        /// </summary>
        private static string ToDisplayName(ControlDataModelType? controlType)
        {
            return controlType?.ToDisplayName();
        }
    }
}
