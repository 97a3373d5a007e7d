/*
 * Groups curves by the value of one user-defined variable on their injection, chosen by the
 * UserDefinedVariableKey stored in a specialized entity. The key text comes from the numerical
 * value when the variable is numeric and from its text value otherwise.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices
{
    public class UserDefinedVariableGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        public UserDefinedVariableGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections,
            IGroupingModelCallback groupingModelCallback) : base(entity, assignableInjections, groupingModelCallback)
        {
        }

        /// <summary>
        /// Hides the base Entity behind a cast to the specialized entity type. Reading it fails
        /// with an InvalidCastException if the constructor received a plain
        /// InjectionGroupingChoiceEntity.
        /// </summary>
        protected new UserDefinedVariableGroupingChoiceEntity Entity => (UserDefinedVariableGroupingChoiceEntity) base.Entity;

        public string UserDefinedVariableKey => Entity.UserDefinedVariableKey;

        public static UserDefinedVariableGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType,
            string userDefinedVariableKey)
        {
            return new UserDefinedVariableGroupingChoiceEntity(isIncluded, GroupingChoiceType.UserDefinedVariableGroupingChoice, injectionGroupingType,
                userDefinedVariableKey);
        }

        public override string GetGroupingKey(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new System.ArgumentNullException(nameof(curve));
            }

            var udv = GetInjectionModel(curve).UserDefinedVariable(UserDefinedVariableKey);
            // A missing variable becomes an empty string before ConvertEmptyStrings, so all curves
            // lacking the variable get the same key.
            return ConvertEmptyStrings(udv != null ? udv.IsNumericalValue ? udv.NumericalValue.ToString() : udv.TextValue : string.Empty);
        }
    }
}
