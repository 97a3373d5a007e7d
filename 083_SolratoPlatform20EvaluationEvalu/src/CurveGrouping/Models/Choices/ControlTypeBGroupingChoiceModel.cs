/*
 * Groups curves by the display name of the control type of sub-injection B. A non-dual injection,
 * or a missing control type, reaches the base conversion as null instead of throwing. The class
 * reports B as its named sub-injection and builds a default entity for the control type B choice
 * type.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices
{
    public class ControlTypeBGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        public ControlTypeBGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections, IGroupingModelCallback groupingModelCallback)
            : base(entity, assignableInjections, groupingModelCallback)
        {
        }

        public override NamedSubInjectionType NamedSubInjectionType
        {
            get
            {
                return NamedSubInjectionType.B;
            }
        }

        /// <summary>
        /// Creates the persisted entity for the control type B choice with the caller's inclusion
        /// flag and injection grouping type.
        /// </summary>
        public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
        {
            return new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.ControlTypeBGroupingChoice, injectionGroupingType);
        }

        public override string GetGroupingKey(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new System.ArgumentNullException("curve");
            }

            // A failed cast leaves this null, which the null-conditional access on the next line
            // turns into a null control type.
            IInjectionModelDual injectionModel = GetInjectionModel(curve) as IInjectionModelDual;
            // The chain gives null when there is no dual model; otherwise the B control type is
            // turned into its display name before conversion.
            return ConvertEmptyStrings(ToDisplayName(injectionModel?.B.ControlType));
        }

        /// <summary>
        /// Passes null through unchanged, so only a present control type is turned into a display
        /// name.
        /// </summary>
        private static string ToDisplayName(ControlDataModelType? controlType)
        {
            return controlType?.ToDisplayName();
        }
    }
}
